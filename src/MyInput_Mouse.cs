/*
 * Tracks the left mouse button once per frame in static fields, so any script can ask whether it
 * is held, where a press started, where it was released, how long it lasted in frames and seconds,
 * and the drag length and angle. Awake keeps the first instance as the single updater and destroys
 * later copies, because each Update would otherwise advance the shared counters again. Queries
 * read whatever the latest Update wrote, so the data of a finished press stays readable after
 * release.
 */
using UnityEngine;

/// <summary>
/// マウスを使った処理の基礎部分
/// </summary>
public class MyInput_Mouse : MonoBehaviour
{
	private static long flame = 0;
	private static long prevFlame = 0;
	private static float time = 0;
	private static float prevTime;
	private static bool nowInput = false;
	private static bool prevInput = false;
	private static float posX = 0;	//最終入力位置
	private static float posY = 0;	//最終入力位置

	private static float startPosX;	//操作開始位置
	private static float startPosY;	//操作開始位置
	private static float endPosX;	//操作終了位置
	private static float endPosY;	//操作終了位置

	// 自身のインスタンスを返す
	private static MyInput_Mouse single;

	public static Vector3 inpotPos { get{ return GetNowPosition (); } }			//入力位置プロパティ(外部から入力位置を見るならこれを使用する)
	public static float inputTime { get { return time; } }						//今回入力していた時間
	public static bool isInput{ get{return nowInput;} }							//今回入力しているか

	void Awake()
	{
		if(single == null)
			single = this;
		else
			Destroy(this);
	}
	
	void Update()
	{
		// Saved before this frame's poll so the checks below can tell a press start (now true,
		// before false) from a release (now false, before true).
		prevInput = nowInput;

		if(Input.GetMouseButton(0))
		{
			posX = Input.mousePosition.x;
			posY = Input.mousePosition.y;

			flame ++;
			time += Time.deltaTime;
			nowInput = true;
		}
		else
		{
			// On the release frame the count and duration are copied to prevFlame and prevTime
			// before being zeroed, so the finished press can still be reported.
			if(prevInput)
			{
				prevFlame = flame;
				prevTime = time;
			}
			flame = 0;
			time = 0;
			nowInput = false;
		}

		// The start position is the cursor on the first held frame, the same frame on which flame
		// is 1 and GetFlickHereStart is true.
		if(nowInput && !prevInput)
		{
			startPosX = Input.mousePosition.x;
			startPosY = Input.mousePosition.y;
		}
		// The end position is read on the first frame the button is up, so it is the cursor after
		// release, not the last held posX and posY.
		if(!nowInput && prevInput)
		{
			endPosX = Input.mousePosition.x;
			endPosY = Input.mousePosition.y;
		}
	}

	public static bool GetFlickInFlag()		//スワイプしているか
	{
		return flame > 0;
	}

	public static bool GetFlickOutFlag()	//スワイプしていないか
	{
		return flame <= 0;
	}

	public static bool GetFlickHereStart()	//スワイプしたかどうか(一回)
	{
		return flame == 1;
	}

	public static long GetInputNowFlame()	//入力しているフレーム
	{
		// On the release frame flame is already 0, so the stored count is returned instead. For
		// example, a 30-frame press reports 30 on that frame and 0 from the next frame on.
		return (!nowInput && prevInput) ? prevFlame : flame;
	}

	public static Vector3 GetNowPosition()	//入力位置
	{
		return new Vector3(posX, posY, 0);
	}

	public static Vector3 GetStartPosition()	//操作開始位置
	{
		return new Vector3(startPosX, startPosY, 0);
	}

	public static Vector3 GetEndPosition()	//指を離した位置
	{
		return new Vector3(endPosX, endPosY, 0);
	}

	/// <summary>
	/// Returns degrees from 0 to 360, measured clockwise from screen up. The dot product with up is
	/// the cosine of a unit vector, clamped to [-1, 1] against rounding before Acos. Acos only
	/// gives 0 to 180, so a leftward x flips the sign and 360 is added. For example, (-1,0,0) gives
	/// 90, which becomes -90 and then 270.
	/// </summary>
	public static float GetMathAngleZ(Vector3 dist)	//角度(Z)計算して返す
	{
		float t = Vector3.Dot (Vector3.up, dist);
		if (t > 1.0f) t = 1.0f;
		if (t < -1.0f) t = -1.0f;

		float angle = Mathf.Acos (t) * Mathf.Rad2Deg;

		if (dist.x < 0)
			angle *= -1;

		if (angle < 0)
			angle += 360;

		return angle;
	}

	public static bool GetNowInputInfomation(ref float length, ref float angle, ref float time, Camera cam)	//今回入力情報取得
	{
		if(!GetFlickInFlag())
		{
			length = 0;
			angle = 0;
			time = 0;
			return false;
		}

		// With a camera, the length is in world units between the two screen points converted to
		// world space; without one, it is in pixels.
		if(cam != null)
			length = Vector3.Distance(cam.ScreenToWorldPoint(GetStartPosition()), cam.ScreenToWorldPoint(GetNowPosition()));
		else
			length = Vector3.Distance(GetStartPosition(), GetNowPosition());

		// A zero drag normalizes to a zero vector, which gives an angle of 90.
		angle = GetMathAngleZ(Vector3.Normalize(GetNowPosition() - GetStartPosition()));

		time = MyInput_Mouse.time;

		return true;
	}

	public static bool GetLastInputInfomation(ref float length, ref float angle, ref float time, Camera cam)	//前回入力情報
	{
		if(GetFlickInFlag())
		{
			length = 0;
			angle = 0;
			time = 0;
			return false;
		}

		if(cam != null)
			length = Vector3.Distance(cam.ScreenToWorldPoint(GetStartPosition()), cam.ScreenToWorldPoint(GetEndPosition()));
		else
			length = Vector3.Distance(GetStartPosition(), GetEndPosition());

		angle = GetMathAngleZ(Vector3.Normalize(GetEndPosition() - GetStartPosition()));

		time = prevTime;

		return true;
	}

	public static bool GetNowPosHitToRay()	//今回の位置情報上にレイがあればTrue
	{
		// Depends on Camera.main, so the scene needs a camera tagged MainCamera. The ray tests all
		// layers at unlimited distance.
		Ray ray = Camera.main.ScreenPointToRay(GetNowPosition());
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, -1))
			return true;
		return false;
	}

	public static bool GetLastPosHitToRay()	//前回の位置情報上にレイがあればTrue
	{
		Ray ray = Camera.main.ScreenPointToRay(GetEndPosition());
		RaycastHit hitInfo;
		if(Physics.Raycast(ray, out hitInfo, Mathf.Infinity, -1))
			return true;
		return false;
	}
}
