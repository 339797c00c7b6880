/*
 * Stateless helpers for a Unity scene. They cover screen-point raycasts that return the hit object
 * or one of its components, and 2D point-in-box tests. They also cover eased vector interpolation,
 * an in-place shuffle of an array section driven by Random_Xorshift, a ratio offset stepped by
 * Time.deltaTime, and finding a camera whose culling mask includes an object's layer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Rensaren
{
    public static class OtherEX
    {
        /// <summary>
        /// ray衝突先のGameObjectを返す。
        /// </summary>
		public static GameObject GetObjectToRay(Vector2 pos,Camera camera)
        {
			Ray ray = camera.ScreenPointToRay(pos);
			RaycastHit rayhit;
			// The ray has unlimited length and uses the default layer mask. The first collider hit
			// wins.
			if (Physics.Raycast (ray, out rayhit, float.PositiveInfinity)) {
				return rayhit.collider.gameObject;
			}
			return null;
		}

		/// <summary>
		/// ray衝突先のComponentを返す。
		/// </summary>
		public static T GetComponentToRay<T> (Vector2 pos,Camera camera) where T : UnityEngine.Component{
			Ray ray = camera.ScreenPointToRay (pos);
			RaycastHit rayhit;
			if (Physics.Raycast (ray,out rayhit,float.PositiveInfinity)) {
				// If the hit object has no T component, the result is null, the same as when
				// nothing is hit.
				return rayhit.collider.gameObject.GetComponent<T>();
			}
			return null;
		}

		/// <summary>
		/// 指定したBoxCollider内にpointがあるか
		/// </summary>
		public static bool HitToBoxPoint(Vector2 point, BoxCollider box)
		{
			if (box == null) {
				return false;
			}

			Vector2 box_pos;
			// Only localPosition and localScale are used, so point must be given in the box's
			// parent space.
			box_pos.x = box.transform.localPosition.x + box.center.x;
			box_pos.y = box.transform.localPosition.y + box.center.y;

			Rect    box_rect = new Rect();
			// The Rect fields are reused as edges, not sizes: x is left, y is top, width is right
			// and height is bottom. For example, center 0, scale 2 and size 1 give x=-1, y=1,
			// width=1, height=-1.
			box_rect.x = (box_pos.x - box.transform.localScale.x * box.size.x * 0.5f);
			box_rect.y = (box_pos.y + box.transform.localScale.y * box.size.y * 0.5f);
			box_rect.width = (box_pos.x + box.transform.localScale.x * box.size.x * 0.5f);
			box_rect.height = (box_pos.y - box.transform.localScale.y * box.size.y * 0.5f);

			return OtherEX.HitToBoxPoint(point,box_rect);
		}

		/// <summary>
		/// 指定したRect内にpointがあるか
		/// Yの画面座標は考慮されます。
		/// </summary>
		public static bool HitToBoxPoint(Vector2 point, Rect rect)
		{
			// With that edge layout, a point passes when left <= x <= right and bottom <= y <=
			// top, which treats y as growing upward. Points on an edge count as inside.
			if (point.x < rect.x)
			{
				return false;
			}
			if (point.x > rect.width)
			{
				return false;
			}
			if (point.y > rect.y)
			{
				return false;
			}
			if (point.y < rect.height)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 文字列を切り取る
		/// </summary>
		public static String RestString(String str, int count)
		{
			// The result always has count chars. A shorter str is padded with '\0', so "abc" with
			// 5 gives "abc\0\0".
			char[] c = str.ToCharArray();
			char[] cout = new char[count];

			int len = c.Length < count ? c.Length : count;
			for (int i = 0; i < len; i++)
			{
				cout[i] = c[i];
			}
			return new string(cout);
		}

		/// <summary>
		/// 小数オフセットを更新する
		/// 
		/// now/max値を取得して、offsetを移動させる。
		/// </summary>
		public static void UpdateOffset(ref float offset,int now,int max,float speed)
		{
			// Converting to float first avoids integer division: now 3 and max 4 give a target of
			// 0.75 rather than 0.
			UpdateOffset(ref offset,(float)now,(float)max,speed);
		}

		/// <summary>
		/// 小数オフセットを更新する
		/// 
		/// now/max値を取得して、offsetを移動させる。
		/// </summary>
		public static void UpdateOffset(ref float offset,float now,float max,float speed )
		{
			// speed is the ratio change per second. For example, speed 0.5 over a 0.1 s frame
			// moves offset by 0.05 toward target. A max of 0 makes the target infinite or NaN.
			float target = now / max;
			// 対象が増加する場合は、オフセットを増加させる。
			if (target > offset) {
				offset += Time.deltaTime * speed;
				MathEX.ConditionValue (ref offset, target, 0);
			}

			// 対象が減少する場合は、オフセットを減少させる。
			if (target < offset) {
				offset -= Time.deltaTime * speed;
				MathEX.ConditionValue (ref offset, 1, target);
			} 
		}

		/// <summary>
		/// 3乗でVectorのInter補間する。
		/// </summary>
		public static Vector3 Lerp3rd(Vector3 flom,Vector3 to,float t)
		{
			// t is clamped to [0,1] before easing. The blend gives flom at it=0 and to at it=1.
			if (t > 1) {
				t = 1;
			} else if (t < 0){
				t = 0;
			}

			float it = MathEX.Inter3rd (t);
			return flom * (1 - it) + to * it;
		}

		/// <summary>
		/// 2乗EaceInでVectorのInter補間する。
		/// </summary>
		public static Vector3 Lerp2rd_eaceIn(Vector3 flom,Vector3 to,float t)
		{
			// This uses the same clamping and blend as Lerp3rd, with only the easing curve
			// changed.
			if (t > 1) {
				t = 1;
			} else if (t < 0){
				t = 0;
			}

			float it = MathEX.Inter2nd_eaceIn (t);
			return flom * (1 - it) + to * it;
		}

		/// <summary>
		/// 2乗EaceOutでVectorのInter補間する。
		/// </summary>
		public static Vector3 Lerp2rd_eaceOut(Vector3 flom,Vector3 to,float t)
		{
			if (t > 1) {
				t = 1;
			} else if (t < 0){
				t = 0;
			}

			float it = MathEX.Inter2nd_eaceOut (t);
			return flom * (1 - it) + to * it;
		}

		/// <summary>
		/// パラメーターを入れ替える
		/// </summary>
		public static void SwapParameter<T>(ref T paramA,ref T paramB)
		{
			// Both values are held in temporaries before assigning, so the swap works for any T.
			T temA = paramA;
			T temB = paramB;
			paramA = temB;
			paramB = temA;
		}

		/// <summary>
		/// 配列の指定した区間をシャッフルする。
		/// startID <= endID
		/// startID > endID
		/// </summary>
		public static void ArrayShuffle<T> (T[] array, int startID, int endID)
		{
			// Equal bounds or an empty array leave the array unchanged. Reversed bounds are
			// swapped, then both are clamped into [0, Length-1]. A null array throws here.
			if (startID == endID || array.Length == 0) {
				return;
			}

			if (startID > endID) {
				SwapParameter (ref startID, ref endID);
			}

			if (startID < 0) {
				startID = 0;
			}
			if (startID >= array.Length) {
				startID = array.Length - 1;
			}
			if (endID >= array.Length) {
				endID = array.Length - 1;
			}
			if (endID < 0) {
				endID = 0;
			}

			// rand stays one past the original end, so each pick can land anywhere in the section.
			// For startID 2 and endID 4, positions 4, 3 and 2 are each swapped with a random index
			// from 2 to 4, since Rand(int,int) returns values in [min, max).
			int rand = endID + 1;

			for (; endID >= startID; --endID) {
				int newPos = Random_Xorshift.Rand (startID, rand);
				SwapParameter (ref array [newPos], ref array [endID]);
			}
		}

		/// <summary>
		/// 処理時間計測用メソッド、例として使ってください。
		/// </summary>
		public static long TimeCountFunction(Action function)
		{
			// The time is reported in whole milliseconds, so very short work reads as 0.
			System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch ();
			stopWatch.Start ();

			function ();

			stopWatch.Stop ();
			return stopWatch.ElapsedMilliseconds;
		}

		public static void GetSameLayerCamera(ref GameObject obj,ref Camera viewCamera){

			// A layer value of n maps to mask bit 1<<n. The method returns early when the given
			// camera already renders obj's layer.
			int layerBit = 1 << obj.layer;
			if (viewCamera != null && (viewCamera.cullingMask & layerBit) != 0)
			{
				return;
			}

			Camera[] cameras = Camera.allCameras;
			List<Camera> viewlist = new List<Camera>();

			for (int i = 0; i < cameras.Length; i++) {
				if (cameras[i] == null) {
					continue;
				}

				// Cameras are tested in Camera.allCameras order, and the loop stops at the first
				// one whose mask includes the layer.
				if ((cameras [i].cullingMask & layerBit) != 0) {
					viewlist.Add (cameras [i]);

					// 最初に見つけたカメラのみ登録
					viewCamera = cameras [i];
					break;
				}
			}

			// One match is assigned, and no match sets viewCamera to null. With several listed,
			// the camera nearest obj's world position wins, and the earlier one wins a tie.
			if (viewlist.Count == 1) {
				viewCamera = viewlist [0];
			} else if (viewlist.Count > 1) {
				Vector3 pos = obj.transform.position;
				int mali_k = 0;

				float dis = Vector3.Distance (pos, viewlist [0].transform.position);

				for (int i = 1; i < viewlist.Count; i++) 
				{
					float a = Vector3.Distance (pos, viewlist [i].transform.position);

					if (dis > a) {
						mali_k = i;
						dis = a;
					}
				}
				viewCamera = viewlist [mali_k];
			} else {
				viewCamera = null;
			}
		}
    }
}
