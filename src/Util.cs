/*
 * Static helpers for UI work: instantiating under a parent with matching layers, batch tween
 * control, relative time text, weighted random picks and circle positions.
 */
using System;
using UnityEngine;

public class Util : MonoBehaviour {
	//------
	// Tween設定
	//------
	/// <summary>
	/// Tween表示時間
	/// </summary>
	public static float TwnDurationInOut		= 0.3f;
	public static float TwnDurationMenuInOut	= 0.2f;
	public static float TwnDurationMenuBtnInOut	= 0.15f;

	/// <summary>
	/// オブジェクト生成
	/// </summary>
	/// <param name="prefab">プレハブ</param>
	/// <param name="parent">親</param>
	/// <param name="pos">表示位置</param>
	/// <returns>生成したオブジェクト</returns>
	public static GameObject MakeInstantiate(GameObject prefab, GameObject parent, Vector3 pos) {
		// Spawned at the origin, then parented, so scale and pos apply in parent space; with a
		// null parent, pos is a world position and layers stay as in the prefab.
		GameObject go = Instantiate( prefab, Vector3.zero, Quaternion.identity ) as GameObject;
		go.transform.parent	= (parent == null) ? null : parent.transform;
		go.transform.localScale	= Vector3.one;
		// 位置設定
		go.transform.localPosition = pos;
		if( parent == null ) { return go; }
		//タグ、レイヤー判定
		go.layer				= parent.layer;


		// SetLayer recurses, so every descendant gets the parent's layer, not only the direct
		// children.
		for( int i = 0; i < go.transform.GetChildCount(); i++ ) {
			// レイヤー
			SetLayer(go.transform.GetChild(i).gameObject, parent.layer);
		}
		return go;
	}

	/// <summary>
	/// レイヤーをセットアップする
	/// </summary>
	/// <param name="go">セットアップ対象</param>
	/// <param name="layer">レイヤー</param>
	public static void SetLayer(GameObject go, int layer) {
		// Depth-first: sets this object's layer, then each child's subtree.
		go.layer = layer;
		Transform childs = go.transform;
		for( int i = 0, max = childs.GetChildCount(); i < max; i++) {
			Transform tr = childs.GetChild(i);
			SetLayer(tr.gameObject, layer);
		}
	}

	/// <summary>
	/// 文字配列から、一致するindexを返す
	/// </summary>
	/// <param name="strList">文字配列</param>
	/// <param name="str">文字列</param>
	/// <returns>一致したindex</returns>
	public static int GetStrListIndex(string[] strList, string str) {
		// Returns the first matching index; if nothing matches the result stays 0, the same as a
		// match at index 0.
		int index = 0;
		for( int i = 0; i < strList.Length; i++ ) {
			if( strList[i].Equals(str) ) {
				index = i;
				break;
			}
		}
		return index;
	}

	//
	// Tween関係
	//

	/// <summary>
	/// Tweenの有効/無効を設定
	/// </summary>
	/// <param name="list">Tween配列</param>
	/// <param name="flg">有効/無効</param>
	public static void TweenEnable(UITweener[] list, bool flg) {
		foreach( UITweener obj in list ) {
			obj.enabled = flg;
		}
	}

	/// <summary>
	/// Tweenの時間設定
	/// </summary>
	/// <param name="list">Tween配列</param>
	/// <param name="time">設定時間</param>
	public static void TweenSetDuration(UITweener[] list, float time) {
		foreach( UITweener obj in list ) {
			obj.duration = time;
		}
	}

	/// <summary>
	/// Tweenの値を設定
	/// </summary>
	/// <param name="list">Tween配列</param>
	/// <param name="forward">変動方向</param>
	public static void TweenSetCurrentValue(UITweener[] list, bool forward) {
		foreach( UITweener obj in list ) {
			// 型によって処理代える
			string type = obj.GetType().ToString();
			switch(type) {
			case "TweenAlpha":
				// forward puts the value at from, ready to play forward; otherwise at to.
				if( forward ) {
					((TweenAlpha)obj).value	= ((TweenAlpha)obj).from;
				} else {
					((TweenAlpha)obj).value	= ((TweenAlpha)obj).to;
				}
				break;
			case "TweenScale":
				if( forward ) {
					((TweenScale)obj).value	= ((TweenScale)obj).from;
				} else {
					((TweenScale)obj).value	= ((TweenScale)obj).to;
				}
				break;
			case "TweenPosition":
				if( forward ) {
					((TweenPosition)obj).value	= ((TweenPosition)obj).from;
				} else {
					((TweenPosition)obj).value	= ((TweenPosition)obj).to;
				}
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Tweenの再生
	/// </summary>
	/// <param name="list">Tween配列</param>
	/// <param name="forward">変動方向</param>
	public static void TweenPlay(UITweener[] list, bool forward) {
		foreach( UITweener obj in list ) {
			// 有効に
			obj.enabled		= true;
			// Factor 0 starts a forward play and 1 a reverse one.
			obj.tweenFactor	= (forward) ? 0.0f : 1.0f;
			// 再生
			obj.Play(forward);
			obj.ResetToBeginning();
		}
	}

	/// <summary>
	/// Tweenの状態を返す
	/// </summary>
	/// <param name="list">Tween配列</param>
	/// <returns>true:再生中</returns>
	public static bool TweenIsPlay(UITweener[] list) {
		// An enabled tween counts as playing; null entries are skipped and an empty array gives
		// false.
		foreach( UITweener obj in list ) {
			if( obj != null
				&& obj.enabled ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// DataTimeをいい感じに（%日前、%時間前、%分前）で文字列を返してくれる君
	/// </summary>
	/// <param name="ago">経過日数</param>
	/// <returns>経過時間</returns>
	public static string TimeAgoToString(DateTime now, DateTime ago) {
		TimeSpan elapsetime = now - ago;
		// The casts truncate, so 1 day 23 hours shows as 1 day and 5 hours 59 minutes as 5 hours;
		// under a minute shows as 1 minute.
		int elapsedDay		= (int)elapsetime.TotalDays;
		int elapsedHr		= (int)elapsetime.TotalHours;
		int elapsedMin		= (int)elapsetime.TotalMinutes;
		string str			= string.Empty;
		if( elapsedDay > 0 ) {
			str	= Localization.Localize("TimeDayAgo");
			str	= str.Replace("$1", elapsedDay.ToString());
		} else if( elapsedHr > 0 ) {
			str	= Localization.Localize("TimeHourAgo");
			str	= str.Replace("$1", elapsedHr.ToString());
		} else {
			if( elapsedMin == 0 ) {
				elapsedMin	= 1;
			}
			str	= Localization.Localize("TimeMinuteAgo");
			str	= str.Replace("$1", elapsedMin.ToString());
		}
		return str;
	}

	/// <summary>
	/// オブジェクトの子を破棄
	/// </summary>
	/// <param name="obj">破棄対象</param>
	public static void DestroyAllChild(GameObject obj) {
		// Walks backwards and unparents each child first, because Destroy only takes effect at the
		// end of the frame, while unparenting drops the child from childCount right away.
		for( int i = obj.transform.childCount - 1; i >= 0; i-- ) {
			Transform tr = obj.transform.GetChild(i);
			tr.parent = null;
			Destroy(tr.gameObject);
		}
	}

	/// <summary>
	/// 配列の数値から、ランダムな配列番号を返す
	/// </summary>
	/// <param name="list">数値配列</param>
	/// <returns>0:no hit</returns>
	public static int GetRandomPer(int[] list) {
		// Weighted pick: with {10, 30, 60} the total is 100 and hit falls in 0 to 99. Subtracting
		// gives 90, 60, 0, so 90 to 99 returns 0, 60 to 89 returns 1 and 0 to 59 returns 2. An
		// empty array returns 0.
		int totalper = 0;
		for( int i = 0; i < list.Length; i++ ) {
			totalper += list[i];
		}
		int hit			= UnityEngine.Random.Range( 0, totalper );
		for( int i = 0; i < list.Length; i++ ) {
			totalper -= list[i];
			if( totalper <= hit ) {
				return i;
			}
		}

		return 0;
	}


	/// <summary>
	/// 角度等から位置を計算
	/// </summary>
	/// <param name="r"></param>
	/// <param name="rot"></param>
	/// <param name="x"></param>
	/// <param name="y"></param>
	public static void CalCirclePos(float r, float rot, ref float x, ref float y) {
		// rot is in degrees, counterclockwise from the +x axis; r 2 with rot 90 gives x about 0
		// and y 2.
		x = r * Mathf.Cos( Mathf.Deg2Rad * rot );
		y = r * Mathf.Sin( Mathf.Deg2Rad * rot );
	}
}
