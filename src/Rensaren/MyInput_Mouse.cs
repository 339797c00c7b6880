/*
 * Tracks the left mouse button as a drag or flick gesture and keeps all state in statics so any
 * code can query it. The Update of a single instance must run each frame. It records the current
 * position, counts held frames and seconds, and latches the start and end positions on the press
 * and release edges. The static getters then derive state, distance, angle and duration from those
 * values. With no active instance, the statics stop updating.
 */
namespace Rensaren
{
	using UnityEngine;
	
	/// <summary>
	/// フリック検知時に位置を保存し、揮発させつつ取得
	/// </summary>
	public class MyInput_Mouse : MonoBehaviour
	{
		/// <summary>
		/// Counts consecutive held frames: it is 1 on the first pressed frame and resets to 0 on
		/// release. prevFlame and prevTime keep the totals of the last gesture.
		/// </summary>
		static long flame = 0; //フレーム毎に変更。計測に使います
		static long prevFlame;
	    static float time = 0;
	    static float prevTime = 0;
		
		//↓フリック保持
		static bool nowInput; //フリック確認用
		static bool prevInput; //フリック確認用
		static float posX;
		static float posY;
		static float startPosX;
		static float startPosY;
		static float endPosX;
		static float endPosY;
		
		//  ■反映用はメインに持たせる
		static MyInput_Mouse single;
		
		/// <summary>
		/// 現在の入力座標を取得
		/// </summary>
		public static Vector3 inpotPos
		{
			get {return GetNowPosition();}
		}
		/// <summary>
		/// 入力中の経過時間を取得
		/// </summary>
		public static float inputTime
		{
			get {return time;}
		}
		/// <summary>
		/// 入力しているか
		/// </summary>
		public static bool isInput
		{
			get {return nowInput;}
		}

		void Awake()
		{
			if(single == null) {
				single = this;
			}else{
				Destroy(this);
			}
		}
		
		void Update()
		{
			// prevInput holds the previous frame's state so the edges below can be found: pressed
			// now but not before marks a start, and the reverse marks an end.
			prevInput = nowInput;
			
			if(Input.GetMouseButton(0)){
				posX = Input.mousePosition.x;
				posY = Input.mousePosition.y;
				flame ++;
				time += Time.deltaTime;
				nowInput = true;
			}else{
				if(prevInput){
					// The totals are copied before the reset so that GetInputNowFlame and
					// GetLastInputInfomation can still report the finished gesture.
					prevFlame = flame;
					prevTime = time;
				}
				flame = 0;
				time = 0;
				nowInput = false;
			}
			
			if(nowInput && ! prevInput){
				startPosX = Input.mousePosition.x;
				startPosY = Input.mousePosition.y;
			}
			if(!nowInput && prevInput){
				// The end point is read from Input.mousePosition on the release frame, while posX
				// and posY keep the last held position.
				endPosX = Input.mousePosition.x;
				endPosY = Input.mousePosition.y;
			}
		}
		
		/// <summary>
		/// 毎フレフリック判定
		/// </summary>
		public static bool GetFlickInFlag()
		{
			return flame > 0;
		}
		/// <summary>
		/// フリックが離れた時判定(キャッシュとかに利用してくだされ)
		/// </summary>
		public static bool GetFlickOutFlag()
		{
			// True both before any press and after a release, because flame is reset to 0.
			return flame <= 0;
		}
		/// <summary>
		/// フレーム切替稼働時判定
		/// </summary>
		public static bool GetFlickHereStart()
		{
			return flame == 1;
		}
		/// <summary>
		/// フレーム数を取得
		/// </summary>
		public static long GetInputNowFlame()
		{
			// On the release frame flame is already 0, so the finished gesture's count is returned
			// instead. For example, after holding for 30 frames this returns 30 on the release
			// frame and 0 afterwards.
			return (!nowInput && prevInput) ? prevFlame : flame;
		}
		
		/// <summary>
		/// 操作がリアルタイムな座標取得
		/// </summary>
		public static Vector3 GetNowPosition()
		{
			return new Vector3(posX, posY, 0);
		}
		/// <summary>
		/// 最後に操作を開始した座標取得
		/// </summary>
		public static Vector3 GetStartPosition()
		{
			return new Vector3(startPosX, startPosY, 0);
		}
		/// <summary>
		/// 最後に操作を終了した座標取得
		/// </summary>
		public static Vector3 GetEndPosition()
		{
			return new Vector3(endPosX, endPosY, 0);
		}

		
		/// <summary>
		/// vector(0,1,0)から見た指定のベクトルの角度を計算
		/// </summary>
		public static float GetMathAngleZ(Vector3 dist)
		{
			// The clamp keeps Acos in range when rounding pushes the dot product past ±1. The
			// angle is measured clockwise from up in 0–360: (1,0,0) gives 90, and (-1,0,0) gives
			// -90, which becomes 270. A zero vector, as from a press without movement, gives 90.
			float cos = Vector3.Dot(Vector3.up, dist);
			if(cos > 1.0f) {
				cos = 1.0f;
			} else if(cos < -1.0f) {
				cos = -1.0f;
			}
			
			float angle = Mathf.Acos(cos) * Mathf.Rad2Deg;
			if(dist.x < 0f) angle *= -1f;
			
			if(angle < 0f) angle += 360f;
			return angle;
		}
		
		
		/// <summary>
		/// 現在、フリック操作中の場合、座標、角度、移動量を取得
		/// </summary>
		public static bool GetNowInputInfomation(ref float length, ref float angle, ref float time, Camera cam)
		{
			if(GetFlickInFlag()){
				if(cam != null){
					// With a camera, both screen points are moved to the near clip plane and
					// measured in world units; without one, the distance is in pixels.
					length = Vector3.Distance(cam.ScreenToWorldPoint(GetStartPosition() + Vector3.forward * cam.nearClipPlane), cam.ScreenToWorldPoint(GetNowPosition() + Vector3.forward * cam.nearClipPlane));
				}else{
					length = Vector3.Distance(GetStartPosition(), GetNowPosition());
				}
				angle = GetMathAngleZ(Vector3.Normalize(GetNowPosition() - GetStartPosition()));
				time = MyInput_Mouse.time;
				return true;
			}else{
				length = 0f;
				angle = 0f;
				time = 0f;
				return false;
			}
		}
		/// <summary>
		/// 最後にフリック操作をしていた場合、座標、角度、移動量を取得
		/// </summary>
		public static bool GetLastInputInfomation(ref float length, ref float angle, ref float time, Camera cam)
		{
			// Valid once the button is up. Before any gesture the stored points are all zero,
			// which gives a length of 0 and an angle of 90.
			if(!GetFlickInFlag()){
				if(cam != null){
					length = Vector3.Distance(cam.ScreenToWorldPoint(GetStartPosition() + Vector3.forward * cam.nearClipPlane), cam.ScreenToWorldPoint(GetEndPosition() + Vector3.forward * cam.nearClipPlane));
				}else{
					length = Vector3.Distance(GetStartPosition(), GetEndPosition());
				}
				angle = GetMathAngleZ(Vector3.Normalize(GetEndPosition() - GetStartPosition()));
				time = prevTime;
				return true;
			}else{
				length = 0f;
				angle = 0f;
				time = 0f;
				return false;
			}
		}
		
		
		/// <summary>
		/// ■便利。座標から正面にレイを飛ばした時に当たり判定が得られるか。
		/// </summary>
		public static bool GetNowPosHitToRay()
		{
			// Camera.main must exist. The ray is cast across all layers with no distance limit,
			// and the hit details are discarded.
			Ray ray = Camera.main.ScreenPointToRay(GetNowPosition());
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, -1)){
				return true;
			}else{
				return false;
			}
		}
		/// <summary>
		/// ■便利。反転(上に同等)
		/// </summary>
		public static bool GetLastPosHitToRay()
		{
			Ray ray = Camera.main.ScreenPointToRay(GetEndPosition());
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, float.PositiveInfinity, -1)){
				return true;
			}else{
				return false;
			}
		}
	}
}
