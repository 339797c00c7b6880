/*
 * Base component for sprite objects that turns Unity's mouse callbacks on its collider into four
 * overridable touch events: start, ongoing, release inside, and exit while held. It needs a
 * SpriteRenderer on the same GameObject and removes itself in Init when none is found. isInput
 * gates the sequence so that only one of end or over closes each touch. timeInput accumulates the
 * held seconds passed to the handlers.
 */
namespace Rensaren
{
	using UnityEngine;
	
	/// <summary>
	/// Unity2Dおいて等倍モードでのサイズを取ってくれます(画像サイズ×スケールをポインタが入る区域に適用)
	/// 汎用的に使えるタッチ処理も詰め込み方針
	/// </summary>
	public class Unity2DHelper : MonoBehaviour
	{
		public SpriteRenderer spriteRenderer {
			get;
			private set;
		}
		public Sprite sprite {
			get{ return spriteRenderer.sprite;}
		}
		public Vector2 scale {
			get{ return transform.localScale;}
			// z is forced to 1 so that setting a 2D scale never flattens the transform.
			set { Vector3 target = value; target.z = 1f; transform.localScale = target;}
		}
		
		protected bool isInit = false;

		// ■タッチ処理で使うもの
		protected bool isInput;
		protected float timeInput = 0f;
		/// <summary>
		/// -1 marks that OnMouseOver has not yet run for the current touch.
		/// </summary>
		protected int flameTouch = -1;

		/// <summary>
		/// 起動時処理
		/// </summary>
		protected virtual void Awake()
		{
			Init();
		}
		
		/// <summary>
		/// マウスがクリックされた時
		/// </summary>
		protected void OnMouseDown(){
			isInput = true;
			ObjTouchStart();
			timeInput = 0f;
			flameTouch = -1;
		}
		/// <summary>
		/// マウスが離された時
		/// </summary>
		protected void OnMouseUpAsButton(){
			if(! isInput) return;
			isInput = false;
			ObjTouchEnd(timeInput);
			timeInput = 0f;
			flameTouch = -1;
		}
		/// <summary>
		/// マウスがクリックされた時→離された時のフラグ
		/// </summary>
		protected void OnMouseOver(){
			if(! isInput) return;
			// The first OnMouseOver after the press raises flameTouch to 0 and is skipped, so time
			// starts counting on the next frame. The release frame is skipped as well.
			flameTouch ++;
			if(flameTouch != 0){
				if(! Input.GetMouseButtonUp(0)){
					timeInput += Time.deltaTime;
					ObjTouchNow(timeInput);
				}
			}
		}
		/// <summary>
		/// マウスがクリックされ続けたままスプライト範囲外に出たとき
		/// </summary>
		protected void OnMouseExit(){
			if(! isInput) return;
			isInput = false;
			// Adds the exiting frame's time before reporting, which the release path in
			// OnMouseUpAsButton does not do.
			timeInput += Time.deltaTime;
			ObjTouchOver(timeInput);
			timeInput = 0f;
			flameTouch = -1;
		}
		
		/// <summary>
		/// 初期化処理
		/// </summary>
		public virtual void Init()
		{
			if(isInit) return;
			
			spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			
			if(spriteRenderer == null) {
				Destroy(this);
				return;
			}
			
			isInit = true;
		}
		
		/// <summary>
		/// ■タッチ処理で使うもの
		/// オーバーライド先で入力した処理(タッチ開始)
		/// </summary>
		protected virtual void ObjTouchStart(){
			Debug.Log("touch-start!");
		}
		/// <summary>
		/// オーバーライド先で入力した処理(タッチ後、一定フレーム)
		/// </summary>
		protected virtual void ObjTouchNow(float time){
			Debug.Log("touching! - time : " + time);
		}
		/// <summary>
		/// オーバーライド先で入力した処理(タッチ後、終了(スプライトから出ていない))
		/// </summary>
		protected virtual void ObjTouchEnd(float time){
			Debug.Log("touch-end! - time : " + time);
		}
		/// <summary>
		/// オーバーライド先で入力した処理(タッチ後、終了(スプライトから出ている))
		/// </summary>
		protected virtual void ObjTouchOver(float time){
			Debug.Log("touch-over - time : " + time);
		}
	}
}
