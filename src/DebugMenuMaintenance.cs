/*
 * Debug page with two buttons that show and hide a popup created by PopUPManager. The created
 * window is kept in a field so the hide button can close it. Only the most recently created popup
 * is held.
 */
using UnityEngine;

public class DebugMenuMaintenance : Rensaren.DebugMenuContents {

	/**
	 *	セッタ&ゲッタ
	 */
	public override string menuName { get { return "メンテナンス画面操作"; } }
	private PopUPWindow popup;
	
	public override void Debug()
	{
		if (GUI.Button(GetOffsetRect(0.1f,0.45f,0.35f,0.2f), "メンテ表示")) {
			popup = PopUPManager.Single.CreateWindow(UIController.Instance.gameObject, gameObject, 12);
		}
		
		if (GUI.Button(GetOffsetRect(0.55f,0.45f,0.35f,0.2f), "メンテ非表示")) {
			PopUPManager.Single.ClosePopup(popup);
		}
	}
	
	
	/**
	 * @brief	開始地
	 */
	public override void OnStert()
	{

	}// OnStert()
	
	
	/**
	 * @brief	終了地
	 */
	public override void OnEnd()
	{

	}// OnEnd()


}// class DebugMenuMaintenance
