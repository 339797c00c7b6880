/*
 * Debug page that raises the monster box capacity and opens the user name setting menu. OnStert
 * seeds the edited value from UserData.MaxMonster. Debug edits it in a text field, capping it at
 * UserData.maximumMonster. The apply button uploads the value only when it exceeds the current
 * capacity.
 */
using UnityEngine;
using LitJson;

public class DebugMenuLimitSetting : Rensaren.DebugMenuContents
{
	private int boxNum = 0;

	/**
	 * @brief	セッタ&ゲッタ
	 */
	public override string menuName { get { return "Eto-UserState Limit Setting"; } }
	
	
	/**
	 * @brief	開始地
	 */
	public override void OnStert()
	{
		// Seeds the field so it shows the current capacity when the page opens.
		this.boxNum = UserData.MaxMonster;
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
		GUI.Label(GetOffsetRect (0.1f, 0.2f, 0.4f, 0.05f), "モンスターBox :");
		
		try {
			// int.Parse throws on empty or non-numeric text, and the catch resets the field to the
			// current capacity. Only an upper cap applies here: with maximumMonster 200, typing
			// 500 becomes 200.
			boxNum = int.Parse(GUI.TextField(GetOffsetRect (0.5f, 0.2f, 0.2f, 0.05f), boxNum.ToString()));
			if (boxNum > UserData.maximumMonster) boxNum = UserData.maximumMonster;
		}
		catch {
			boxNum = UserData.MaxMonster;
		}
		if (GUI.Button(GetOffsetRect(0.7f,0.2f,0.2f,0.05f), "適用")) {
			SetLimitMonsterBox();
		}
		
		if (GUI.Button(GetOffsetRect(0.1f,0.3f,0.8f,0.05f),"ユーザ登録画面へ")){
			UIController.Instance.CallMenu( "MenuUserNameSetting", 0 ,   true,false ,  true , false);
		}
		
		
	}
	
	
	/// <summary>
	/// Only increases are applied. With MaxMonster 100, a boxNum of 120 sets 120 and posts
	/// {"max_monsters":120}, while 80 does nothing.
	/// </summary>
	private void SetLimitMonsterBox() {
		if (boxNum > UserData.MaxMonster) {
			UserData.MaxMonster = boxNum;
			
			JsonData jsonstr = new JsonData();;
			jsonstr["max_monsters"] = UserData.MaxMonster;
			
			string postParam = jsonstr.ToJson();
			
			DebugWWWConnect.Single.DebugConnectUserEtcStatusParam(Constants.URLs.user_status_update_url, postParam);
		}
	}
	
	

}// class DebugMenuLimitSetting
