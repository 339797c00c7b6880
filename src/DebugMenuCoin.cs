/*
 * Debug menu page where a tester edits four balances (coins, paid crystals, free crystals and
 * friend points) and sends each changed balance to the server. On every GUI pass, each balance
 * gets a text area whose contents are parsed into a cached int, plus add, subtract and reset
 * buttons that change UserData and set that balance's dirty flag. Subtraction is skipped when the
 * result would drop below zero. After all buttons are drawn, each set flag sends a one-key JSON
 * object through DebugWWWConnect.Single and is then cleared. The keys are money, crystals,
 * crystals_free and friend_points.
 */
using UnityEngine;
using LitJson;

public class DebugMenuCoin : Rensaren.DebugMenuContents {
	
	/// <summary>
	/// Immediate-mode GUI returns the edited text on each call, so the strings must live in fields
	/// to survive between passes.
	/// </summary>
	private string strCoinAmount = string.Empty;
	private string strCrystalAmount = string.Empty;
	private string strCrystalFreeAmount = string.Empty;
	
	private string strFriendPointAmount = string.Empty;
	
	/// <summary>
	/// Last amount that parsed successfully. Text that fails to parse, such as "12a", leaves the
	/// previous value in place.
	/// </summary>
	private int coinval = 0;
	private int crystalval = 0;
	private int crystalfreeval = 0;
	private int friendpointval = 0;

	/// <summary>
	/// Dirty flags are set by the buttons and consumed at the end of the same Debug pass, so each
	/// pass sends at most one request per balance.
	/// </summary>
	private bool isUpdateCoin = false;
	private bool isUpdateCrystalPayment = false;
	private bool isUpdateCrystalFree = false;
	private bool isUpdateFriendPoint = false;


	/**
	 *	セッタ&ゲッタ
	 */
	public override string menuName { get { return "ETO_DebugMenu(Money+Crystal+FriendPoint)"; } }

	
	public override void Debug()
	{
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.fontSize = 24;
		labelStyle.normal.textColor = Color.white;
		
		// An empty field keeps the cached value. Typing "150" sets coinval to 150, and "abc" keeps
		// whatever was parsed before.
		strCoinAmount = GUI.TextArea(GetOffsetRect(0.55f,0.15f,0.4f,0.05f), strCoinAmount);
		if(strCoinAmount != string.Empty) {
			int parsedCoin;
			if(int.TryParse(strCoinAmount, out parsedCoin)) {
				coinval = parsedCoin;
			}
		}
		
		GUI.Label(GetOffsetRect(0.125f,0.1f,0.5f,0.125f),"coin", labelStyle);
		if (GUI.Button(GetOffsetRect(0.125f, 0.15f, 0.4f, 0.05f), "addCoin")) {
			UserData.AddCoin(coinval);
			isUpdateCoin = true;
		}
		
		if (GUI.Button(GetOffsetRect(0.125f,0.2f,0.4f,0.05f), "subCoin")) {
			// The change only applies if it would not go below zero. With Money 100 and coinval
			// 150, 100 - 150 = -50, so nothing changes and no request is sent.
			if(UserData.Money - coinval >= 0) {
				UserData.Money -= coinval;
				isUpdateCoin = true;
			}
		}
		
		// Reset still raises the flag, so the zero is uploaded as well.
		if (GUI.Button(GetOffsetRect(0.55f,0.2f,0.4f,0.05f), "ResetCoin")) {
			UserData.Money = 0;
			isUpdateCoin = true;
		}
		
		
		strCrystalAmount = GUI.TextArea(GetOffsetRect(0.55f,0.3f,0.4f,0.05f), strCrystalAmount);
		if (strCrystalAmount != string.Empty) {
			int parsedCrystal;
			if (int.TryParse (strCrystalAmount, out parsedCrystal)) {
				crystalval = parsedCrystal;
			}
		}
		
		GUI.Label (GetOffsetRect (0.125f,0.25f,0.5f,0.125f), "Crystal(Pay)", labelStyle);
		if (GUI.Button (GetOffsetRect (0.125f, 0.3f, 0.4f, 0.05f), "addCrystalPay")) {
			UserData.AddCrystalPay(crystalval);
			isUpdateCrystalPayment = true;
		}
		
		if (GUI.Button (GetOffsetRect (0.125f, 0.35f, 0.4f, 0.05f), "subCrystalPay")) {
			if (UserData.CrystalPay - crystalval >= 0) {
				// Paid crystals are subtracted by passing the negated amount to AddCrystalPay.
				// Coins, free crystals and friend points write their properties directly.
				UserData.AddCrystalPay(-crystalval);
				isUpdateCrystalPayment = true;
			}
		}
		
		if (GUI.Button (GetOffsetRect (0.55f, 0.35f, 0.4f, 0.05f), "ResetCrystalPay")) {
			UserData.CrystalPay = 0;
			isUpdateCrystalPayment = true;
		}
		
		
		strCrystalFreeAmount = GUI.TextArea (GetOffsetRect (0.55f,0.45f,0.4f,0.05f), strCrystalFreeAmount);
		if(strCrystalFreeAmount != string.Empty) {
			int parsedCrystalFree;
			if(int.TryParse(strCrystalFreeAmount, out parsedCrystalFree)) {
				crystalfreeval = parsedCrystalFree;
			}
		}
		
		GUI.Label (GetOffsetRect (0.125f,0.4f,0.5f,0.125f),"Crystal(Free)", labelStyle);
		if (GUI.Button (GetOffsetRect (0.125f, 0.45f, 0.4f, 0.05f), "addCrystalFree")) {
			UserData.CrystalFree+=crystalfreeval;
			isUpdateCrystalFree = true;
		}
		
		if (GUI.Button (GetOffsetRect (0.125f, 0.5f, 0.4f, 0.05f), "subCrystalFree")) {
			if (UserData.CrystalFree - crystalfreeval >= 0) {
				UserData.CrystalFree-=crystalfreeval;
				isUpdateCrystalFree = true;
			}
		}
		
		if (GUI.Button (GetOffsetRect (0.55f, 0.5f, 0.4f, 0.05f), "ResetCrystalFree")) {
			UserData.CrystalFree = 0;
			isUpdateCrystalFree = true;
		}
		
		
		strFriendPointAmount = GUI.TextArea(GetOffsetRect(0.55f,0.6f,0.4f,0.05f), strFriendPointAmount);
		if(strFriendPointAmount != string.Empty) {
			int parsedFriendPoint;
			if(int.TryParse(strFriendPointAmount, out parsedFriendPoint)) {
				friendpointval = parsedFriendPoint;
			}
		}
		
		GUI.Label(GetOffsetRect(0.125f,0.55f,0.5f,0.125f),"FriendPoint", labelStyle);
		if (GUI.Button(GetOffsetRect(0.125f, 0.6f, 0.4f, 0.05f), "addFriendPoint")) {
			UserData.FriendPoint+=friendpointval;
			isUpdateFriendPoint = true;
		}
		
		if (GUI.Button(GetOffsetRect(0.125f,0.65f,0.4f,0.05f), "subFriendPoint")) {
			if(UserData.FriendPoint - friendpointval >= 0) {
				UserData.FriendPoint-=friendpointval;
				isUpdateFriendPoint = true;
			}
		}
		
		if (GUI.Button(GetOffsetRect(0.55f,0.65f,0.4f,0.05f), "ResetFriendPoint")) {
			UserData.FriendPoint = 0;
			isUpdateFriendPoint = true;
		}
		
		
		
		
		// Only the flagged balance is sent, so ResetCoin alone posts just {"money":0}. Values are
		// read after all button handling, so they reflect this pass's changes.
		if (isUpdateCoin == true) {
			JsonData jsonstr = new JsonData();
			jsonstr["money"] = UserData.Money;
			string postParam = jsonstr.ToJson();
			
			DebugWWWConnect.Single.DebugConnectUserEtcStatusParam(Constants.URLs.user_status_update_url, postParam);
			isUpdateCoin = false;
		}
		
		if (isUpdateCrystalPayment == true) {
			JsonData jsonstr = new JsonData();
			jsonstr["crystals"] = UserData.CrystalPay;
			string postParam = jsonstr.ToJson();
			
			DebugWWWConnect.Single.DebugConnectUserEtcStatusParam(Constants.URLs.user_status_update_url, postParam);
			isUpdateCrystalPayment = false;
		}
		
		if (isUpdateCrystalFree == true) {
			JsonData jsonstr = new JsonData();
			jsonstr["crystals_free"] = UserData.CrystalFree;
			string postParam = jsonstr.ToJson();
			
			DebugWWWConnect.Single.DebugConnectUserEtcStatusParam(Constants.URLs.user_status_update_url, postParam);
			isUpdateCrystalFree = false;
		}
		
		if(isUpdateFriendPoint == true) {
			JsonData jsonstr = new JsonData();
			jsonstr["friend_points"] = UserData.FriendPoint;
			string postParam = jsonstr.ToJson();
			
			DebugWWWConnect.Single.DebugConnectUserEtcStatusParam(Constants.URLs.user_status_update_url, postParam);
			isUpdateFriendPoint = false;
		}
	
	}
	
	
	/**
	 * @brief	開始地
	 */
	public override void OnStert()
	{
		// Keeps the base class's start handling.
		base.OnStert ();
		
	}// OnStert()
	
	
	/**
	 * @brief	終了地
	 */
	public override void OnEnd()
	{
		base.OnEnd ();
		

	}// OnEnd()


}// class DebugMenuCoin
