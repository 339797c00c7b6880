/*
 * Runs the per-frame dialog that appears when a field quest is lost, a floor is cleared or the
 * quest is cleared, and offers to spend a crystal to continue or retry. The caller sets Mode with
 * SetMode and then calls MainLoop every frame. MainLoop does one step per call and returns -1
 * until the dialog ends; then it returns Result once and resets itself to the opening step. Taps
 * are checked against fixed screen rectangles. Spending a crystal sends a web request, and its
 * ConnectEnd callback either advances the step or shows a popup whose yes button retries. With no
 * crystals, the shop is shown until other code clears BuyWait.
 */
using System;
using System.Collections.Generic;
using Constants;
using FieldAndBattle;
using LitJson;
using UnityEngine;

public class ContinueManager : MonoBehaviour
{
	/// <summary>
	/// MainLoop has no case for POST_DB_WAIT or POST_DB_FAIL, so the machine stays idle in those
	/// steps until ConnectEnd or PopButtonYes assigns a new step.
	/// </summary>
	private const int CONTINUE_STEP_START_OPEN = 0;
	private const int CONTINUE_STEP_CONTINUE_SELECT_SET = 10;
	private const int CONTINUE_STEP_CONTINUE_SELECT_WAIT = 11;
	private const int CONTINUE_STEP_CONTINUE_SELECT_CLOSE = 12;
	private const int CONTINUE_STEP_CONTINUE_CONFIRM_SET = 60;
	private const int CONTINUE_STEP_CONTINUE_CONFIRM_WAIT = 61;
	private const int CONTINUE_STEP_CONTINUE_CONFIRM_CLOSE = 62;
	private const int CONTINUE_STEP_POST_DB_START = 51;
	private const int CONTINUE_STEP_POST_DB_WAIT = 52;
	private const int CONTINUE_STEP_POST_DB_FAIL = 53;
	private const int CONTINUE_STEP_PAY_SELECT_SET = 20;
	private const int CONTINUE_STEP_PAY_SELECT_OPEN = 21;
	private const int CONTINUE_STEP_PAY_SELECT_WAIT = 22;
	private const int CONTINUE_STEP_BUY_SELECT_SET = 30;
	private const int CONTINUE_STEP_BUY_SELECT_WAIT = 32;
	private const int CONTINUE_STEP_BUY_WAIT = 42;
	private const int CONTINUE_STEP_END_CLOSE = -1;
	private const int CONTINUE_STEP_END_ANSWER = -2;

	/// <summary>
	/// Added to this object in Awake. It is reused both for the crystal post and for the retry that
	/// PopButtonYes sends.
	/// </summary>
	private protectWeb.PWWebConnect connect;

	private PositionData m_PositionData;

	private CommonData m_CommonData;

	private LoadedData m_LoadedData;

	/// <summary>
	/// Holds one of the CONTINUE_STEP_* values; MainLoop switches on these constants.
	/// </summary>
	private int ContinueStep;

	/// <summary>
	/// Chooses the dialog variant. 0 shows the "continue" title, 1 shows the "retry" title with
	/// floor-clear text and results, and any other value shows quest-clear text with no title.
	/// </summary>
	private int Mode;

	/// <summary>
	/// -1 means no button has been chosen yet. MainLoop returns this value only in the END_ANSWER
	/// step.
	/// </summary>
	private int Result = -1;

	private GameObject ContinueMenuObject;

	private GameObject ShopObject;

	private UISprite BaseSprite;

	private UISprite YesButtonSprite;

	private UISprite NoButtonSprite;

	private UISprite WindowTitle;

	private GameObject BuyWindow;

	private UILabel MainText;

	private UILabel YesButtonLabel;

	private UILabel NoButtonLabel;

	[HideInInspector]
	public bool BuyWait;

	private GameObject GetResultObject;

	private UILabel GetMoneyLabel;

	private UILabel OpenMoneyMassLabel;

	[HideInInspector]
	public int SumMoneyValue;

	[HideInInspector]
	public int SumOpenMass;

	private PopUPWindow popup;

	private GameObject PopUpPanel;

	private void Awake()
	{
		connect = base.gameObject.AddComponent<protectWeb.PWWebConnect>();
		Init();
	}

	/// <summary>
	/// GameObject.Find returns only active objects. Every lookup here and in GenerateEffectObject
	/// must therefore run before ContinueMenuObjects and the shop are deactivated at the end.
	/// </summary>
	private void Init()
	{
		ContinueMenuObject = GameObject.Find("ContinueMenuObjects");
		m_LoadedData = GameObject.Find("_LoadedData").GetComponent<LoadedData>();
		ShopObject = GameObject.Find("MenuShopBuyCrystal");
		ShopObject.transform.localPosition = new Vector3(240f, -360f, 0f);
		MenuShopBuyCrystalManager shop = ShopObject.GetComponent<MenuShopBuyCrystalManager>();
		shop.SetMyCardButton();
		m_PositionData = GameObject.Find("_PositionData").GetComponent<PositionData>();
		m_CommonData = GameObject.Find("_CommonData").GetComponent<CommonData>();
		GenerateEffectObject();
		ContinueMenuObject.SetActive(false);
		if (null != ShopObject)
		{
			ShopObject.SetActive(false);
		}
	}

	/// <summary>
	/// Finds each dialog widget and gives it a fixed draw depth: base sprites at 5000-5003, labels
	/// at 5500-5507 above them, and the buy window at 9002 above everything. Each layout coordinate
	/// is converted by PositionData.ConversionPosition into a local position.
	/// </summary>
	public void GenerateEffectObject()
	{
		PopUpPanel = GameObject.Find("PopUpPanelObject");
		GameObject baseSpriteObj = GameObject.Find("ContinueMenuObjects/ContinueWindowBaseSprite");
		BaseSprite = baseSpriteObj.GetComponent<UISprite>();
		BaseSprite.depth = 5000;
		float baseX = 0f;
		float baseY = 132f;
		m_PositionData.ConversionPosition(ref baseX, ref baseY);
		baseSpriteObj.transform.localPosition = new Vector3(baseX, baseY, 0f);
		GameObject titleObj = GameObject.Find("ContinueMenuObjects/ContinueTitle");
		WindowTitle = titleObj.GetComponent<UISprite>();
		WindowTitle.depth = 5003;
		float titleX = 0f;
		float titleY = 132f;
		m_PositionData.ConversionPosition(ref titleX, ref titleY);
		WindowTitle.transform.localPosition = new Vector3(titleX, titleY, 0f);
		GameObject yesButtonObj = GameObject.Find("ContinueMenuObjects/ContinueYesButtonSprite");
		YesButtonSprite = yesButtonObj.GetComponent<UISprite>();
		YesButtonSprite.depth = 5001;
		// The Yes button's corner (270, 386) and the No button's corner (30, 386) match the
		// lower-left bounds tested in JudgeTouchButton. Moving a button here also means changing
		// those bounds.
		float yesButtonX = 270f;
		float yesButtonY = 386f;
		m_PositionData.ConversionPosition(ref yesButtonX, ref yesButtonY);
		yesButtonObj.transform.localPosition = new Vector3(yesButtonX, yesButtonY, 0f);
		YesButtonLabel = yesButtonObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		YesButtonLabel.depth = 5501;
		GameObject noButtonObj = GameObject.Find("ContinueMenuObjects/ContinueNoButtonSprite");
		NoButtonSprite = noButtonObj.GetComponent<UISprite>();
		NoButtonSprite.depth = 5002;
		float noButtonX = 30f;
		float noButtonY = 386f;
		m_PositionData.ConversionPosition(ref noButtonX, ref noButtonY);
		noButtonObj.transform.localPosition = new Vector3(noButtonX, noButtonY, 0f);
		NoButtonLabel = noButtonObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		NoButtonLabel.depth = 5502;
		GameObject mainTextObj = GameObject.Find("ContinueMenuObjects/ContinueMainText");
		MainText = mainTextObj.GetComponent<UILabel>();
		MainText.color = ColorDefine.WHITE;
		MainText.depth = 5500;
		MainText.text = string.Empty;
		float mainTextX = 240f;
		float mainTextY = 232f;
		m_PositionData.ConversionPosition(ref mainTextX, ref mainTextY);
		mainTextObj.transform.localPosition = new Vector3(mainTextX, mainTextY, 0f);
		GameObject moneyTitleObj = GameObject.Find("ContinueMenuObjects/GetResult/GetMoenyTitle");
		UILabel moneyTitleLabel = moneyTitleObj.GetComponent<UILabel>();
		moneyTitleLabel.depth = 5504;
		moneyTitleLabel.text = Localization.Localize("FieldQuestContinue_GetMoneyTitle");
		float moneyTitleX = 408f;
		float moneyTitleY = 498f;
		m_PositionData.ConversionPosition(ref moneyTitleX, ref moneyTitleY);
		moneyTitleObj.transform.localPosition = new Vector3(moneyTitleX, moneyTitleY, 0f);
		GameObject moneyLabelObj = GameObject.Find("ContinueMenuObjects/GetResult/GetMoneyLabel");
		if (null == moneyLabelObj)
		{
			Debug.Log("GetMoneyLabel is NotFound");
		}
		GetMoneyLabel = moneyLabelObj.GetComponent<UILabel>();
		GetMoneyLabel.depth = 5503;
		float moneyLabelX = 408f;
		float moneyLabelY = 528f;
		m_PositionData.ConversionPosition(ref moneyLabelX, ref moneyLabelY);
		moneyLabelObj.transform.localPosition = new Vector3(moneyLabelX, moneyLabelY, 0f);
		GameObject coinSpriteObj = GameObject.Find("ContinueMenuObjects/GetResult/GetCoinSprite");
		UISprite coinSprite = coinSpriteObj.GetComponent<UISprite>();
		coinSprite.depth = 5507;
		float coinX = 20f;
		float coinY = 490f;
		m_PositionData.ConversionPosition(ref coinX, ref coinY);
		coinSpriteObj.transform.localPosition = new Vector3(coinX, coinY, 0f);
		GameObject massTitleObj = GameObject.Find("ContinueMenuObjects/GetResult/OpenMoneyMassTitle");
		UILabel massTitleLabel = massTitleObj.GetComponent<UILabel>();
		massTitleLabel.depth = 5506;
		massTitleLabel.text = Localization.Localize("FieldQuestContinue_GetMoneyTitle");
		float massTitleX = 166f;
		float massTitleY = 498f;
		m_PositionData.ConversionPosition(ref massTitleX, ref massTitleY);
		massTitleObj.transform.localPosition = new Vector3(massTitleX, massTitleY, 0f);
		GameObject massLabelObj = GameObject.Find("ContinueMenuObjects/GetResult/OpenMoneyMassLabel");
		OpenMoneyMassLabel = massLabelObj.GetComponent<UILabel>();
		OpenMoneyMassLabel.depth = 5505;
		float massLabelX = 166f;
		float massLabelY = 528f;
		m_PositionData.ConversionPosition(ref massLabelX, ref massLabelY);
		massLabelObj.transform.localPosition = new Vector3(massLabelX, massLabelY, 0f);
		// GetResult is found and hidden only after its children have been looked up, because Find
		// cannot reach children of an inactive object.
		GetResultObject = GameObject.Find("ContinueMenuObjects/GetResult");
		GetResultObject.SetActive(false);
		BuyWindow = GameObject.Find("ContinueMenuObjects/BuyWindowBack");
		BuyWindow.GetComponent<UISprite>().depth = 9002;
		BuyWindow.SetActive(false);
	}

	/// <summary>
	/// Example with Mode 0: a tap on the left button leads through CONFIRM_SET and CONFIRM_WAIT. A
	/// right tap there then leads through CONFIRM_CLOSE, END_CLOSE and END_ANSWER, and the call in
	/// END_ANSWER returns 0.
	/// </summary>
	public int MainLoop()
	{
		switch (ContinueStep)
		{
		case CONTINUE_STEP_START_OPEN:
			ContinueStartOpenMain();
			break;
		case CONTINUE_STEP_CONTINUE_SELECT_SET:
			ContinueSelectSetMain();
			break;
		case CONTINUE_STEP_CONTINUE_SELECT_WAIT:
			ContinueSelectWaitMain();
			break;
		case CONTINUE_STEP_BUY_SELECT_SET:
			ContinueBuySelectSetMain();
			break;
		case CONTINUE_STEP_BUY_SELECT_WAIT:
			ContinueBuySelectWaitMain();
			break;
		case CONTINUE_STEP_PAY_SELECT_SET:
			ContinuePaySelectSetMain();
			break;
		case CONTINUE_STEP_PAY_SELECT_WAIT:
			ContinuePaySelectWaitMain();
			break;
		case CONTINUE_STEP_BUY_WAIT:
			ContinueBuyWaitMain();
			break;
		case CONTINUE_STEP_END_CLOSE:
			ContinueEndCloseWaitMain();
			break;
		case CONTINUE_STEP_END_ANSWER:
			ContinueEndAnswerMain();
			// ContinueEndAnswerMain has already set the step back to START_OPEN, so the next call
			// reopens the dialog.
			return Result;
		case CONTINUE_STEP_POST_DB_START:
			ContinuePostDBStart();
			break;
		case CONTINUE_STEP_CONTINUE_CONFIRM_SET:
			ContinueConfirmSet();
			break;
		case CONTINUE_STEP_CONTINUE_CONFIRM_WAIT:
			ContinueConfirmWait();
			break;
		case CONTINUE_STEP_CONTINUE_CONFIRM_CLOSE:
			ContinueConfirmClose();
			break;
		}
		return -1;
	}

	private void ContinueStartOpenMain()
	{
		ContinueMenuObject.SetActive(true);
		Result = -1;
		ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_SET;
	}

	/// <summary>
	/// Runs again whenever a sub-screen goes back to selection, and restores the texts and button
	/// colour those sub-screens changed.
	/// </summary>
	private void ContinueSelectSetMain()
	{
		if (Mode == 0)
		{
			WindowTitle.gameObject.SetActive(true);
			WindowTitle.spriteName = "continue";
			MainText.text = Localization.Localize("FieldQuestContinue_MainText");
			YesButtonLabel.text = Localization.Localize("Btn_Yes");
			NoButtonLabel.text = Localization.Localize("Btn_No");
			NoButtonSprite.spriteName = "button_red";
			GetResultObject.SetActive(false);
		}
		else if (Mode == 1)
		{
			WindowTitle.gameObject.SetActive(true);
			WindowTitle.spriteName = "retry";
			MainText.text = Localization.Localize("FieldFloorClear_MainText");
			YesButtonLabel.text = Localization.Localize("ClearButton_GoNextText");
			NoButtonLabel.text = Localization.Localize("ClearButton_RetryText");
			NoButtonSprite.spriteName = "button_blue";
			SetGetResultText();
		}
		else
		{
			WindowTitle.gameObject.SetActive(false);
			MainText.text = Localization.Localize("FieldQuestClear_MainText");
			YesButtonLabel.text = Localization.Localize("ClearButton_ClearText");
			NoButtonLabel.text = Localization.Localize("ClearButton_RetryText");
			NoButtonSprite.spriteName = "button_blue";
			SetGetResultText();
		}
		Result = -1;
		ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_WAIT;
	}

	/// <summary>
	/// In modes 1 and 2 the buttons are swapped so Result means the same thing in every mode: 1
	/// spends a crystal and 0 ends the dialog. Example in mode 1: a right tap (go next) gives 1,
	/// which is swapped to 0, so the step goes to END_CLOSE. A left tap (retry) gives 0, which is
	/// swapped to 1, so the crystal flow starts. A result of -1 leaves the step unchanged.
	/// </summary>
	private void ContinueSelectWaitMain()
	{
		Result = JudgeTouchButton();
		if ((Mode == 1 || Mode == 2) && Result == 0)
		{
			Result = 1;
		}
		else if ((Mode == 1 || Mode == 2) && Result == 1)
		{
			Result = 0;
		}
		if (Result == 0)
		{
			if (Mode == 0)
			{
				ContinueStep = CONTINUE_STEP_CONTINUE_CONFIRM_SET;
			}
			else
			{
				ContinueStep = CONTINUE_STEP_END_CLOSE;
			}
		}
		else if (Result == 1)
		{
			// Checked at tap time, so coming back from the shop re-evaluates the balance.
			if (UserData.Crystal > 0)
			{
				ContinueStep = CONTINUE_STEP_PAY_SELECT_SET;
			}
			else
			{
				ContinueStep = CONTINUE_STEP_BUY_SELECT_SET;
			}
		}
	}

	private void ContinuePaySelectSetMain()
	{
		MainText.text = Localization.Localize("FieldRetry_MainText");
		YesButtonLabel.text = Localization.Localize("Btn_Yes");
		NoButtonLabel.text = Localization.Localize("Btn_No");
		NoButtonSprite.spriteName = "button_red";
		GetResultObject.SetActive(false);
		ContinueStep = CONTINUE_STEP_PAY_SELECT_WAIT;
	}

	/// <summary>
	/// The right button increments ContinueNum before the request is sent and then starts the
	/// crystal post. The left button goes back to the selection screen.
	/// </summary>
	private void ContinuePaySelectWaitMain()
	{
		int num = JudgeTouchButton();
		if (num == 1)
		{
			m_CommonData.ContinueNum++;
			ContinueStep = CONTINUE_STEP_POST_DB_START;
		}
		else if (num == 0)
		{
			ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_SET;
		}
	}

	private void ContinueBuySelectSetMain()
	{
		MainText.text = Localization.Localize("FieldQuestContinue_BuyText");
		YesButtonLabel.text = Localization.Localize("Btn_Buy");
		NoButtonLabel.text = Localization.Localize("Btn_No");
		NoButtonSprite.spriteName = "button_red";
		GetResultObject.SetActive(false);
		ContinueStep = CONTINUE_STEP_BUY_SELECT_WAIT;
	}

	/// <summary>
	/// The right button opens the shop and the buy window and then waits on BuyWait. The left
	/// button resets Result and goes back to selection.
	/// </summary>
	private void ContinueBuySelectWaitMain()
	{
		int num = JudgeTouchButton();
		if (num == 1)
		{
			BuyWait = true;
			ShopObject.SetActive(true);
			ContinueStep = CONTINUE_STEP_BUY_WAIT;
			BuyWindow.SetActive(true);
		}
		else if (num == 0)
		{
			Result = -1;
			ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_SET;
		}
	}

	private void ContinueBuyWaitMain()
	{
		if (!BuyWait)
		{
			BuyWindow.SetActive(false);
			ShopObject.SetActive(false);
			ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_SET;
		}
	}

	private void ContinueEndCloseWaitMain()
	{
		ContinueMenuObject.SetActive(false);
		ContinueStep = CONTINUE_STEP_END_ANSWER;
	}

	private void ContinueEndAnswerMain()
	{
		ContinueStep = CONTINUE_STEP_START_OPEN;
	}

	/// <summary>
	/// Only the main text changes here. The buttons keep the Yes/No labels set by the mode-0
	/// selection screen.
	/// </summary>
	private void ContinueConfirmSet()
	{
		MainText.text = Localization.Localize("BattleResult_GetItemLose");
		ContinueStep = CONTINUE_STEP_CONTINUE_CONFIRM_WAIT;
	}

	/// <summary>
	/// Result is forced to 0 after the check, so a confirmed right tap makes MainLoop return 0 (end
	/// without continuing). While no tap arrives, Result is still overwritten to 0 each frame.
	/// </summary>
	private void ContinueConfirmWait()
	{
		Result = JudgeTouchButton();
		if (Result == 1)
		{
			ContinueStep = CONTINUE_STEP_CONTINUE_CONFIRM_CLOSE;
		}
		else if (Result == 0)
		{
			ContinueStep = CONTINUE_STEP_CONTINUE_SELECT_SET;
		}
		Result = 0;
	}

	/// <summary>
	/// Hides the menu early. END_CLOSE then hides it again and moves on to END_ANSWER.
	/// </summary>
	private void ContinueConfirmClose()
	{
		ContinueMenuObject.SetActive(false);
		ContinueStep = CONTINUE_STEP_END_CLOSE;
	}

	/// <summary>
	/// Taps count only when TouchState equals 3. The right rectangle (x 270-455, y 386-434, bounds
	/// excluded) returns 1, and the left rectangle (x 30-215) returns 0. Example: (300, 400) gives
	/// 1, and (250, 400) falls in the gap and gives -1.
	/// </summary>
	private int JudgeTouchButton()
	{
		if (m_PositionData.TouchState == 3)
		{
			if (270.0 < (double)m_PositionData.TouchPositionX && (double)m_PositionData.TouchPositionX < 455.0 && 386.0 < (double)m_PositionData.TouchPositionY && (double)m_PositionData.TouchPositionY < 434.0)
			{
				SoundPlayer.PlayButtonYesSE();
				return 1;
			}
			if (30.0 < (double)m_PositionData.TouchPositionX && (double)m_PositionData.TouchPositionX < 215.0 && 386.0 < (double)m_PositionData.TouchPositionY && (double)m_PositionData.TouchPositionY < 434.0)
			{
				// During selection in modes 1 and 2, the left button means retry, so it plays the
				// yes sound instead of the no sound.
				if ((Mode == 1 || Mode == 2) && ContinueStep == CONTINUE_STEP_CONTINUE_SELECT_WAIT)
				{
					SoundPlayer.PlayButtonYesSE();
				}
				else
				{
					SoundPlayer.PlayButtonNoSE();
				}
				return 0;
			}
		}
		return -1;
	}

	/// <summary>
	/// Read at every selection step and in JudgeTouchButton, so it should be set before MainLoop
	/// opens the dialog.
	/// </summary>
	public void SetMode(int newMode)
	{
		Mode = newMode;
	}

	/// <summary>
	/// Copies the area panel for the current FloorNumber to get its MassMoneyNum. Example: with
	/// GetMoney 120 and SumMoneyValue 300, the money label reads "120/300".
	/// </summary>
	private void SetGetResultText()
	{
		AreaPanelInfo areaPanelInfo = new AreaPanelInfo();
		areaPanelInfo.SetCopyAreaPanelInfo(m_LoadedData.areaInfo.AreaPanel[m_CommonData.FloorNumber]);
		GetResultObject.SetActive(true);
		GetMoneyLabel.text = m_CommonData.GetMoney + "/" + SumMoneyValue;
		OpenMoneyMassLabel.text = SumOpenMass + "/" + areaPanelInfo.MassMoneyNum;
	}

	/// <summary>
	/// Builds the crystal-use request with use_type "2", the user id, the JSON from
	/// GetPostUpDateDataJson and, when one is saved, the token. It then waits in POST_DB_WAIT for
	/// ConnectEnd.
	/// </summary>
	private void ContinuePostDBStart()
	{
		connect.Init(URLs.API.use_crystal_url, false, false);
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEnd"));
		connect.AddForm("use_type", "2", false);
		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		connect.AddForm("update_data", GetPostUpDateDataJson(), true);
		if (!string.IsNullOrEmpty(SaveUser.Token))
		{
			connect.AddForm("token", SaveUser.Token, true);
		}
		connect.Connect();
		ContinueStep = CONTINUE_STEP_POST_DB_WAIT;
	}

	/// <summary>
	/// UserData.UseCrystal(1) lowers the local balance while the request is still being built,
	/// before the server answers. On success, ConectEnd overwrites UserData with the server's
	/// user_status.
	/// </summary>
	private string GetPostUpDateDataJson()
	{
		// Both flags are computed before the deduction, so they reflect the balance before it.
		// Free crystals are used first: with CrystalFree 2 the body is
		// {"use_crystals":0,"use_crystals_free":1}, and with CrystalFree 0 it is
		// {"use_crystals":1,"use_crystals_free":0}.
		int useCrystal = ((UserData.CrystalFree <= 0) ? 1 : 0);
		int useFreeCrystal = ((UserData.CrystalFree >= 1) ? 1 : 0);
		UserData.UseCrystal(1);
		string text = "{";
		text = text + "\"use_crystals\":" + useCrystal + ",";
		text = text + "\"use_crystals_free\":" + useFreeCrystal;
		text += "}";
		Debug.Log(text);
		return text;
	}

	/// <summary>
	/// Called by connect when the request finishes. A valid reply with error_code "0" refreshes the
	/// user data from the first user_status entry and moves to END_CLOSE. MainLoop then returns the
	/// Result of 1 left over from selection.
	/// </summary>
	private void ConnectEnd(bool result, object notice)
	{
		if (ConnectEndCheck(result, notice, JsonDecode))
		{
			WWW www = notice as WWW;
			Dictionary<string, object> reply = LitJsonMapper.ToDictionary(www.text);
			string errorCodeText = reply.GetSafeValue("error_code").ToString();
			// An integer error code opens the shared error popup and marks the post as failed.
			if (errorCodeText != "0")
			{
				int errorCode = 0;
				if (int.TryParse(errorCodeText, out errorCode))
				{
					ErrorCodeCheck.instance.DrawPopUp(errorCode, ref connect, false, false, true);
					ContinueStep = CONTINUE_STEP_POST_DB_FAIL;
				}
				return;
			}
			List<Dictionary<string, object>> userStatus = reply["user_status"] as List<Dictionary<string, object>>;
			UserData.SetUserDataWithDictonary(userStatus[0], false);
			ContinueStep = CONTINUE_STEP_END_CLOSE;
		}
		else
		{
			// The step is set to FAIL first, so the popup's yes button resends the request instead
			// of rebuilding it. Any exception while reading the body leaves errorCode at 0.
			ContinueStep = CONTINUE_STEP_POST_DB_FAIL;
			int errorCode = 0;
			try
			{
				WWW www = notice as WWW;
				Dictionary<string, object> reply = LitJsonMapper.ToDictionary(www.text);
				string errorCodeText = reply.GetSafeValue("error_code").ToString();
				if (errorCodeText != "0")
				{
					int.TryParse(errorCodeText, out errorCode);
				}
			}
			catch (Exception)
			{
				errorCode = 0;
			}
			// Both branches open popup type 11, but only code 99006 adds the code to the popup
			// text.
			if (errorCode == 99006)
			{
				popup = PopUPManager.Single.CreateWindow(PopUpPanel, base.gameObject, 11, 0);
				popup.Text = popup.Text + "\n error_code : " + errorCode;
			}
			else
			{
				popup = PopUPManager.Single.CreateWindow(PopUpPanel, base.gameObject, 11, 0);
			}
		}
	}

	/// <summary>
	/// Callback from the popup's yes button. On a failed post it resends the prepared request;
	/// otherwise it goes to step 51, which builds a new request.
	/// </summary>
	public void PopButtonYes(string str)
	{
		if (ContinueStep == CONTINUE_STEP_POST_DB_FAIL)
		{
			connect.Connect();
		}
		else
		{
			ContinueStep = CONTINUE_STEP_POST_DB_START;
		}
		PopUPManager.Single.ClosePopup(popup);
	}

	private bool ConnectEndCheck(bool result, object notice, Func<string, bool> jsonDecodeAction)
	{
		if (!result || notice == null)
		{
			return false;
		}
		WWW www = notice as WWW;
		if (null != www)
		{
			Debug.Log(www.text);
			if (string.IsNullOrEmpty(www.error))
			{
				if (!jsonDecodeAction(www.text))
				{
					Debug.Log("ConnectEnd error(1)");
					return false;
				}
			}
			else
			{
				Debug.Log("ConnectEnd error(2)");
				return false;
			}
		}
		else
		{
			Debug.Log("ConnectEnd error(3)");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scans the tokens for an "error_text" key and judges only the token after it. Examples:
	/// {"error_text":""} passes, {"error_text":"x"} fails, and a reply with no such key passes.
	/// </summary>
	private bool JsonDecode(string json)
	{
		Debug.Log("ClearManager's API Return : " + json);
		JsonReader jsonReader = new JsonReader(json);
		while (jsonReader.Read())
		{
			string text = ((jsonReader.Value != null) ? jsonReader.Value.ToString() : string.Empty);
			if (text.Equals("error_text"))
			{
				jsonReader.Read();
				if (!string.IsNullOrEmpty(jsonReader.Value.ToString()))
				{
					return false;
				}
				return true;
			}
		}
		return true;
	}
}
