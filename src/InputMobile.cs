/*
 * Tracks touches for mobile input in one persistent singleton object and answers static queries
 * about them. Initialize builds the object and the static info list. On each Update, UpdateTouch
 * merges Input touches into info by fingerId, adds hold time, drops touches that are no longer
 * reported, resets start points when the finger count changes, and then steps the double-tap
 * timer. GetInputs, GetInputSingle, GetPinch, GetSingleTap and GetDowbleTap read info and the
 * previous touch count, while GetScreenPosition and GetWorldPosition read Input.touches directly.
 * Each query returns false while isInput is off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> スマフォ用入力処理。シングルトンにしてDontDestroy化する。 </summary>
public partial class InputMobile : MonoBehaviour {

	/// <summary> シングルトンのインスタンス </summary>
	private static InputMobile inst = null;

	/// <summary> 入力情報 </summary>
	public struct INPUTINFO {
		public Touch touch;
		/// <summary>
		/// posStart is where tracking began, or the point it was last reset to. time is the seconds
		/// accumulated since the touch was first seen. isUpdate marks that the touch was reported
		/// in the current frame.
		/// </summary>
		public Vector2 posStart;
		public float time;
		public bool isUpdate;

		public float length {
			get { return Vector2.Distance(posStart, touch.position); }
		}

		public float angle {
			get { return GetMathAngleZ(Vector3.Normalize(touch.position - posStart) ); }
		}

		public Vector2 axis {
			get { return Vector3.Normalize(touch.position - posStart); }
		}

		public override string ToString()
		{
			string str = "ID-" + touch.fingerId;
			str += ", start-" + posStart;
			str += ", now-" + touch.position;
			str += "\ntime-" + time;
			str += ", length-" + length;
			str += ", angle-" + angle;
			str += "\nstate-" + touch.phase;

			return str;
		}
	}

	/// <summary> タッチ情報管理 </summary>
	private static List<INPUTINFO> info = null;

	/// <summary>
	/// Copy of the first touch of a possible double tap. Its time is used as a countdown, and a
	/// negative value means no window is open. It starts at 0 and becomes -1 on the first update.
	/// </summary>
	private static INPUTINFO tapinfo;
	
	/// <summary> シングルトンのアクセサ </summary>
	public static InputMobile single {
		get { return inst; }
	}

	public static bool isInput {
		get { return bInput; }
		set { bInput = value; }
	}
	/// <summary>
	/// While this is false, every query returns false and UpdateTouch keeps resetting start points.
	/// Turning it back on therefore gives no length that spans the time input was off.
	/// </summary>
	private static bool bInput = true;

	/// <summary> フレーム前処理時のタッチ数 </summary>
	private static int prevCount = 0;

	/// <summary> ダブルタップの時間制限 </summary>
	private static readonly float timerimit_doubletap = 0.5f;
	/// <summary> ダブルタップの距離制限 </summary>
	private static readonly float lengthrimit_doubletap = 0.1f * Screen.height;
	/// <summary> ダブルタップを受けた状態 </summary>
	private static bool isReceDoubleTap = false;
	/// <summary> ダブルタップされた状態 </summary>
	private static bool isDoubletap = false;
	
	/// <summary> 全タッチ位置 </summary>
	public static Vector2[] positions{
		get{ 
			// A new array is built on each read and follows the order of Input.touches, not info.
			// Callers can write into it, as GetWorldPosition does.
			Vector2[] posArr = new Vector2[Input.touches.Length];
			for(int i = 0;i < posArr.Length; i ++){
				posArr[i] = Input.touches[i].position;
			}
			return posArr;
		}
	}

	/// <summary> 初期化 </summary>
	public static void Initialize() {

		Debug.Log("InputMobile Initialize()");
		GameObject obj = new GameObject("_InputMobile");
		obj.AddComponent<InputMobile>();
		obj.AddComponent<MyInput_Mouse>();
		obj.isStatic = true;
		DontDestroyOnLoad(obj);

		// info stays null until this runs, so Initialize must come before any Update or query that
		// reads it.
		info = new List<INPUTINFO>();
	}

	/// <summary> 座標取得(スクリーン) </summary>
	/// <param name="pos">positions[i]で座標の配列を取り出せる</param>
	/// <returns>入力状態</returns>
	public static bool GetScreenPosition( out Vector2[] pos ) {

		if( !InputMobile.isInput ){
			pos = null;
			return false;
		}

		if( Input.touchCount <= 0 ){
			pos = null;
			return false;
		}

		pos = positions;

		return true;
	}

	/// <summary> 座標取得(ワールド) </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <param name="pos">positions[i]で座標の配列を取り出せる</param>
	/// <returns>入力状態</returns>
	public static bool GetWorldPosition( Camera cam, out Vector2[] pos ) {

		if( !InputMobile.isInput ){
			pos = null;
			return false;
		}

		if( Input.touchCount <= 0 ){
			pos = null;
			return false;
		}

		pos = positions;

		for(int i = 0; i < pos.Length; i ++){
			pos[i] = cam.ScreenToWorldPoint(pos[i]);
		}

		return true;
	}

	/// <summary> 入力取得 </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <param name="inputs">inputs[i].方法で入力のステータスを取得する</param>
	/// <returns>入力状態</returns>
	public static bool GetInputs(Camera cam, out INPUTDATA[] inputs){

		if( !InputMobile.isInput ){
			inputs = null;
			return false;
		}

		if( info.Count <= 0 ){
			inputs = null;
			return false;
		}

		inputs = new INPUTDATA[info.Count];

		// ワールド拡張率取得
		float multi = 1.0f;
		UIRoot parentRoot = null;
		if( cam != null && cam.transform.parent != null ) {
			parentRoot = cam.transform.parent.GetComponent<UIRoot>();
		}
		if( parentRoot != null ) {
			// Results are scaled from camera world units by half the UIRoot's manualHeight. For
			// example, manualHeight 640 gives 320, so a world y of 1 becomes 320.
			multi = parentRoot.manualHeight / 2.0f;
		}

		// 入力情報を取得していく
		for(int i = 0; i < info.Count; i ++){
			INPUTINFO j = info[i];
			INPUTSTATE s;

			// Began maps to START, Moved and Stationary map to INPUTTING, and Ended, Canceled and
			// anything else map to END.
			switch(j.touch.phase){
			case TouchPhase.Began:
				s = INPUTSTATE.START;
				break;
			
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				s = INPUTSTATE.INPUTTING;
				break;
			
			default:
				s = INPUTSTATE.END;
				break;
			}

			// 片方離したけど値が持っててくれない部分をケア
			if( i == 0 && info.Count == 2 && prevCount == 1){
				s = INPUTSTATE.END;
			}

			// With a camera, positions are world points scaled by multi; without one, they are raw
			// screen pixels.
			inputs[i] = new INPUTDATA(
				cam != null? (Vector2)cam.ScreenToWorldPoint( j.touch.position ) * multi : j.touch.position,
				cam != null? (Vector2)cam.ScreenToWorldPoint( j.posStart ) * multi :  j.posStart,
				j.time,
				s
			);
		}

		return true;
	}

	/// <summary> 入力取得(単) </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <param name="input">タッチ情報</param>
	/// <returns>入力状態</returns>
	public static bool GetInputSingle(Camera cam, out INPUTDATA input){

		if( !InputMobile.isInput ){
			input = new INPUTDATA();
			return false;
		}

		// Accepts one touch, or the frame a second touch appears. On that frame the entry returned
		// is the forced END.
		if( info.Count == 1 || (info.Count == 2 && prevCount == 1)){
			INPUTDATA[] id;
			if(!GetInputs( cam, out id) ){
				input = new INPUTDATA();
				return false;
			}

			input = id[0];
			return true;
		}

		input = new INPUTDATA();
		return false;
	}

	/// <summary> 座標取得(ピンチ) </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <param name="size">ピンチの移動量(この値はカメラに依存する)</param>
	/// <param name="state">状態</param>
	/// <returns>入力状態</returns>
	public static bool GetPinch(Camera cam, float intensity, out float size, out TouchPhase state){

		size = 0;

		if( !InputMobile.isInput ){
			state = TouchPhase.Canceled;
			return false;
		}

		if( info.Count != 2 ) {
			state = TouchPhase.Canceled;
			return false;
		}

		INPUTINFO a = info[0];
		INPUTINFO b = info[1];

		Vector2 aStart = a.posStart;
		Vector2 aNow = a.touch.position;
		Vector2 bStart = b.posStart;
		Vector2 bNow = b.touch.position;

		// 片方離したけど値が持っててくれない部分をケア
		if( prevCount == 1 ){
			aStart = aNow;
		}

		float start, now;

		if( cam == null ) {
			start = Vector2.Distance(aStart, bStart );
			now = Vector2.Distance(aNow, bNow );

		} else {
			// ワールド拡張率取得
			float multi = 1.0f;
			UIRoot parentRoot = cam.transform.parent != null ? cam.transform.parent.GetComponent<UIRoot>() : null;
			if( parentRoot != null ) {
				multi = parentRoot.manualHeight / 2;
			}

			// ワールド座標へ
			Vector2 s1 = cam.ScreenToWorldPoint( aStart * multi );
			Vector2 s2 = cam.ScreenToWorldPoint( bStart * multi );
			start = Vector2.Distance(s1, s2 );

			Vector2 n1 = cam.ScreenToWorldPoint( aNow * multi );
			Vector2 n2 = cam.ScreenToWorldPoint( bNow * multi );
			now = Vector2.Distance(n1, n2 );
		}

		// 距離を見る
		size = (now - start);

		size = size * intensity;

		// ステータスはどちらかが離れた場合は終了だけど、他状態は手の良い方のをとる。
		if( a.touch.phase == TouchPhase.Ended
		   || a.touch.phase == TouchPhase.Canceled
		   || b.touch.phase == TouchPhase.Ended
		   || b.touch.phase == TouchPhase.Canceled
		) {
			state = TouchPhase.Ended;

		} else if( a.touch.phase == TouchPhase.Began || b.touch.phase == TouchPhase.Began
		) {
			state = TouchPhase.Began;

		} else {
			state = TouchPhase.Moved;
		}

		return true;
	}

	/// <summary> タップダウン情報取得 </summary>
	public static bool GetSingleTap(Camera cam ) {
		INPUTDATA data;
		return GetSingleTap(cam, out data);
	}
	public static bool GetSingleTap(Camera cam, out INPUTDATA data) {
		// True only on the frame a lone touch begins, because only then is its state START.
		return GetInputSingle(cam, out data) && data.state == INPUTSTATE.START;
	}

	/// <summary> ダブルタップ情報取得 </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <param name="pos">取得座標格納先</param>
	/// <returns>true：ダブルタップされた、false：ダブルタップされていない</returns>
	public static bool GetDowbleTap( Camera cam, out Vector2 pos ) {

		if( !InputMobile.isInput ){
			pos = Vector2.zero;
			return false;
		}

		if( !isDoubletap ) {
			pos = Vector2.zero;
			return false;
		}

		INPUTDATA data;
		if(!GetSingleTap( cam, out data )) {
			pos = Vector2.zero;
			return false;
		}

		pos = data.posNow;

		return true;
	}

	/// <summary> ダブルタップ情報取得 </summary>
	/// <param name="cam">ワールド座標へ変換する為のカメラ</param>
	/// <returns>true：ダブルタップされた、false：ダブルタップされていない</returns>
	public static bool GetDowbleTap( Camera cam ) {
		Vector2 pos;
		return GetDowbleTap( cam, out pos );
	}

	private void Awake() {

		// A second instance destroys its whole GameObject, so exactly one tracker stays alive.
		if ( inst == null ) {
			inst = this;
		} else {
			Destroy( gameObject );
		}
	}

	/// <summary> 角度を算出た値をz軸回転に変換 </summary>
	public static float GetMathAngleZ(Vector3 dist) {
		// 内積出して角度算出
		float dot = Vector3.Dot(Vector3.up, dist);
		// Rounding can push the dot product of unit vectors slightly past ±1, and Acos returns NaN
		// outside that range.
		if(dot > 1)	dot = 1;
		if(dot < -1) dot = -1;
		float angle = Mathf.Acos( dot ) * Mathf.Rad2Deg;

		// 左右どちらから
		if(dist.x < 0) angle = -angle;
		if(angle < 0) angle += 360;

		return angle;
	}

	/// <summary> フレーム更新処理 </summary>
	private void Update(){
		UpdateTouch();
	}

	/// <summary> リセット </summary>
	public static void ResetStartPos()
	{
		for(int i = 0;i < info.Count; i ++){
			INPUTINFO j = info[i];
			j.posStart = j.touch.position;
			// INPUTINFO is a struct, so the changed copy must be written back to the list.
			info[i] = j;
		}
	}

	/// <summary> タッチ情報を更新する </summary>
	private void UpdateTouch() {

		// 前フレームタッチ数の保存
		int prevPrevCount = prevCount;
		// prevCount keeps the count from before this frame's merge, and prevPrevCount keeps the
		// count from one frame earlier; the reset rules below compare them.
		prevCount = info.Count; 

		// タッチ情報を更新する
		if( Input.touchCount > 0 ) {
			for( int i = 0; i < Input.touchCount; i ++) {
				UpdateInfo( Input.GetTouch(i) );
			}
		} else {
			// 未入力の場合はクリア
			info.Clear();
		}

		// 更新されてない情報は削除
		info.RemoveAll(CheckInputRemove);
		
		// リセットチェック
		for(int i = 0;i < info.Count; i ++){
			INPUTINFO j = info[i];
			// Clearing isUpdate lets the next frame's RemoveAll drop any touch that is not
			// reported again.
			j.isUpdate = false;

			// Start points reset when the count falls from several to one, on the second frame of
			// two touches after a single touch (counts 1, 2, 2), or while input is off.
			if(info.Count == 1 && prevCount > 1	||
			   (info.Count == 2 && prevCount == 2 && prevPrevCount == 1) ||
			   !bInput)
			{
				j.posStart = j.touch.position;
			}

			info[i] = j;
		}

		// Runs after pruning, so the double-tap logic sees only the touches that are live now.
		UpdateDoubleTap();
	}

	/// <summary> タッチ情報の更新 </summary>
	private void UpdateInfo(Touch touch) {
		
		// INPUTINFOと照合
		int index = -1;
		for( int i = 0; i < info.Count; i ++ ){
			INPUTINFO buff = info[i];
			if( touch.fingerId == buff.touch.fingerId ) {
				index = i;
				break;
			}
		}

		INPUTINFO input = new INPUTINFO();
		// A new fingerId starts with time 0 and its start at the current position.
		if( index <= -1 ) {
			input.touch = touch;
			input.time = 0.0f;
			input.posStart = touch.position;
			input.isUpdate = true;

			info.Add(input);
		} else {
			input = info[index];

			input.touch = touch;
			// A known fingerId keeps its start point and adds this frame's deltaTime to its time.
			input.time += Time.deltaTime;
			input.isUpdate = true;
			info[index] = input;
		}
	}

	/// <summary> タッチ情報の更新 ダブルタップ用 </summary>
	private void UpdateDoubleTap(){

		// タッチ開始でタイマー開始
		if(info.Count == 1 && prevCount == 0 && tapinfo.time < 0){
			// The first touch after no touches, with no window open, opens a window of
			// timerimit_doubletap (0.5 s) seconds and marks that the first tap is being received.
			tapinfo = info[0];
			tapinfo.time = timerimit_doubletap;
			isReceDoubleTap = true;
		}

		// 二つ目のタッチが入ったら終了
		if( info.Count > 1 ){
			// A second finger at any point closes the window.
			tapinfo.time = -1;
		}

		// 位置チェック
		if(info.Count == 1 && tapinfo.time >= 0){
			Vector2 pos = tapinfo.posStart;
			float dis;
			INPUTINFO buf = info[0];
			dis = Vector2.Distance(pos, buf.touch.position);
			// Drifting farther than 0.1 of the screen height from the first touch's start closes
			// the window. For example, that is 108 pixels on a 1080-pixel-high screen.
			if(dis > lengthrimit_doubletap){
				tapinfo.time = -1;
			}
		}

		// 時間切れチェック
		if(tapinfo.time >= 0){
			// The countdown runs on every update, whether or not a finger is down.
			tapinfo.time -= Time.deltaTime;
			if(tapinfo.time < float.Epsilon){
				tapinfo.time = -1;
			}
		} else {
			tapinfo.time = -1;
		}

		// ダブルタップ発生
		if(!isReceDoubleTap && 
		   tapinfo.time > float.Epsilon &&
		   info.Count == 1) {
			// isReceDoubleTap is cleared when the first touch ends. So this fires when a later
			// single touch ends inside the window, close enough to the start point; the 0.5 s
			// counts from the first touch down.
			INPUTINFO i = info[0];
			if(i.touch.phase == TouchPhase.Ended){
				isDoubletap = true;
				tapinfo.time = -1;
			}
		} else {
			// isDoubletap stays true for only one update.
			isDoubletap = false;
		}

		// リセット
		if(isReceDoubleTap && tapinfo.time < 0){
			isReceDoubleTap = false;
		}
		// ダブルタップ後のダウン・アップ時にリセット
		if(isReceDoubleTap && info.Count == 1){
			INPUTINFO i = info[0];
			if(i.touch.phase == TouchPhase.Ended){
				// Releasing the first touch ends the receive state, so the next release can count
				// as the second tap.
				isReceDoubleTap = false;
			}
		}
	}

	private static bool CheckInputRemove(INPUTINFO i)
	{
		// Used with RemoveAll to drop touches that were not reported in this frame.
		return ! i.isUpdate;
	}
	
	public static string DebugPrint(){
		// Returns an empty string outside debug builds; otherwise it returns one block per tracked
		// touch.
		if(!Debug.isDebugBuild) return string.Empty;

		string str = string.Empty;
		INPUTINFO[] n = info.ToArray();

		for(int i = 0; i < n.Length; i ++){
			str += "\n" + n[i].ToString();
		}
		return str;
	}
}
