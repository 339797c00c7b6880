namespace Rensaren
{
	using UnityEngine;
	
	/// <summary>
	/// 使用する際のべースにするため作成しました
	/// </summary>
	public abstract class ZDInputBase : MonoBehaviour, ZDInputInterface
	{
		/// <summary>
		/// 初期に登録
		/// </summary>
		protected virtual void Awake ()
		{
			// Registration happens in Awake and removal in OnDestroy. A subclass that overrides
			// either must call the base method, or the manager keeps a stale entry or never calls
			// it.
			ZDInputManager.RegistIn(this);
		}

		/// <summary>
		/// 破棄 に登録解除
		/// </summary>
		protected virtual void OnDestroy()
		{
			ZDInputManager.RegistOut(this);
		}

		/// <summary>
		/// タッチ状態
		/// </summary>
		/// <param name="pos">Position.</param>
		public virtual void InputTouchStart(Vector2 pos) {}

		/// <summary>
		/// タッチ離した状態
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <param name="time">Time.</param>
		public virtual void InputTouchEnd(Vector2 pos, float time) {}

		/// <summary>
		/// タッチ移動中
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <param name="delta">Delta.</param>
		public virtual void InputTouchMove(Vector2 pos, Vector2 delta) {}

		/// <summary>
		/// タッチ中断
		/// </summary>
		/// <param name="pos">Position.</param>
		public virtual void InputTouchCancel(Vector2 pos) {}

		/// <summary>
		/// タッチカチッと離した状態
		/// </summary>
		/// <param name="pos">Position.</param>
		public virtual void InputTouchTap(Vector2 pos) {}

		/// <summary>
		/// ピンチ操作中
		/// </summary>
		/// <param name="delta">Delta.</param>
		public virtual void InputTouchPinch(float delta) {}

		/// <summary>
		/// タッチで素早い移動
		/// </summary>
		/// <param name="pos">Position.</param>
		/// <param name="vecLength">Vec length.</param>
		/// <param name="pxLength">Px length.</param>
		/// <param name="time">Time.</param>
		public virtual void InputTouchFlick(Vector2 pos, Vector2 vecLength, float pxLength, float time) {}

		/// <summary>
		/// 端末の戻るボタン相当
		/// </summary>
		public virtual void InputButtonBackMobile () {}

		/// <summary>
		/// コントローラーを接続した
		/// </summary>
		public virtual void InputCtrlConnectIn () {}

		/// <summary>
		/// コントローラー接続解除
		/// </summary>
		public virtual void InputCtrlConnectOut() {}

		/// <summary>
		/// コントローラーのボタン入力
		/// </summary>
		/// <param name="button">Button.</param>
		public virtual void InputCtrlStart(ZDInputManager.CtrlButton button) {}

		/// <summary>
		/// コントローラーのボタン離し
		/// </summary>
		/// <param name="button">Button.</param>
		/// <param name="time">Time.</param>
		public virtual void InputCtrlEnd(ZDInputManager.CtrlButton button, float time) {}

		/// <summary>
		/// コントローラーのボタン押している間の処理
		/// </summary>
		/// <param name="button">Button.</param>
		/// <param name="time">Time.</param>
		/// <param name="level">Level.</param>
		public virtual void InputCtrlNow(ZDInputManager.CtrlButton button, float time, float level) {}
	}
}
