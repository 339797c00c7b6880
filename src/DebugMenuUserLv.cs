/*
 * Debug page that adds entered experience to the user and uploads the resulting level, exp and max
 * stamina. Debug parses the text into userExp with a success flag. The button calls
 * DebugUserLvChange, which applies the exp locally and posts the values read afterwards.
 */
using UnityEngine;
using LitJson;

public class DebugMenuUserLv : Rensaren.DebugMenuContents {
	
	private string strUserExp = string.Empty;
	private int userExp = 0;
	
	/// <summary>
	/// Holds the result of the last non-empty parse. It starts false, so pressing the button before
	/// entering a number shows the input error.
	/// </summary>
	private bool	isConvertLv = false;
	private bool	isClickedUserLv = false;
	
	private string	resultstr = "_";
	
	
	/**
	 *	セッタ&ゲッタ
	 */
	public override string menuName { get { return "ETO_DebugMenu(User Lv Change)"; } }
	
	
	public override void Debug()
	{
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.fontSize = 24;
		labelStyle.normal.textColor = Color.white;
		
		strUserExp = GUI.TextArea(GetOffsetRect(0.35f,0.09f,0.4f,0.05f), strUserExp);
		if (strUserExp != string.Empty) {
			isConvertLv = int.TryParse(strUserExp, out userExp); 
		}
		GUI.Label (GetOffsetRect (0.125f,0.1f,0.5f,0.125f), "Add Exp : ", labelStyle);	
		
		GUI.Label(GetOffsetRect(0.125f,0.2f,0.5f,0.125f), resultstr, labelStyle);
		
		isClickedUserLv = GUI.Button(GetOffsetRect(0.4f,0.4f,0.3f,0.05f), "User Lv Change");
		if (isClickedUserLv == true)
		{
			DebugUserLvChange();
			isClickedUserLv = false;
		}
			

	}
	
	/**
	 * @brief	開始地
	 */
	public override void OnStert()
	{
		base.OnStert ();
		
	}// OnStert()
	
	
	/**
	 * @brief	終了地
	 */
	public override void OnEnd()
	{
		base.OnEnd ();
		

	}// OnEnd()
	
	
	
	private void DebugUserLvChange() {
		if (isConvertLv == false)
		{
			resultstr = "入力内容に誤りがあります。";
			return;
		}
		
		resultstr = "レベル調整を行います。";
		int DontCare;


		// All three out results share one variable and are discarded.
		UserData.AddExp(userExp, out DontCare, out DontCare, out DontCare);
		
		JsonData jsonstr = new JsonData();;
		// Read after AddExp so the upload reflects the new state, for example
		// {"lv":..,"exp":..,"max_stamina":..}.
		jsonstr["lv"] = UserData.Level;
		jsonstr["exp"] = UserData.Exp;
		jsonstr["max_stamina"] = UserData.MaxStamina;

		string postParam = jsonstr.ToJson();
		DebugWWWConnect.Single.WriteLog ("jsonstr : " + postParam);
		
		DebugWWWConnect.Single.DebugConnectUserLvelUp(Constants.URLs.user_status_update_url, postParam);

	}
	
	

}// class DebugMenuUserLv
