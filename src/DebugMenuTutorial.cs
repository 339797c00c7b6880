/*
 * Debug page that either resets tutorial progress or marks the early tutorial steps finished up to
 * the battle tutorial. After either action, isCtrl hides both buttons and shows a restart notice
 * for as long as this instance lives.
 */
using UnityEngine;
using LitJson;

public class DebugMenuTutorial : Rensaren.DebugMenuContents {

	private bool isCtrl = false;
	
	/**
	 * @brief	セッタ&ゲッタ
	 */
	public override string menuName { get { return "Eto-Tutorial Setting"; } }
	
	
	/**
	 * @brief	開始地
	 */
	public override void OnStert()
	{
	}//OnStert()
	
	
	/**
	 * @brief	終了地
	 */
	public override void OnEnd()
	{

	}//OnEnd()

	
	/**
	 * @brief	UI 
	 */
	public override void Debug()
	{
		// isCtrl is never cleared in this class, so each action can be used once per instance.
		if( !isCtrl) {
			if (GUI.Button(GetOffsetRect(0.1f,0.2f,0.8f,0.05f), "チュートリアルリセット")) {
				Tutorial.instance.ResetData();
				isCtrl = true;
			}
			
			if (GUI.Button(GetOffsetRect(0.1f,0.3f,0.8f,0.05f), "バトルのチュートリアルまでカット")) {
				// パーティ編成情報を作成
				if(!Tutorial.instance.IsTutorialEndPartnerSelect()) {
					MenuPartnerSelectManager.CreateFirstParty(0);
					Tutorial.instance.TutorialEnd_Selected("t_PartnerSelect");
				}
				Tutorial.instance.TutorialEnd_Selected("t_Battle");
				
				isCtrl = true;
			}
		}
		
		if( isCtrl ) {
			// The notice occupies the first button's rectangle.
			GUI.Box(GetOffsetRect(0.1f,0.2f,0.8f,0.05f),"ゲームを再起動してください!!");
		}
		

	}
	


}// class DebugMenuTutorial
