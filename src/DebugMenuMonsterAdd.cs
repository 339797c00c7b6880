/*
 * Debug page that adds monsters with an entered ID, level and exp, then uploads the whole owned
 * list and the picture book list. Debug parses the three fields into ints, each with a success
 * flag. It draws the add buttons only while the box has room. DebugAddMonster checks the flags,
 * adds one unit locally, serializes every owned monster and picture book entry into strings, and
 * posts them through DebugWWWConnect.
 */
using UnityEngine;
using LitJson;

public class DebugMenuMonsterAdd : Rensaren.DebugMenuContents {

	private string strMonsterID = string.Empty;
	private string strMonsterLv = string.Empty;
	private string strMonsterExp = string.Empty;
	
	private int monsterID = 0;
	private int monsterLv = 0;
	private int monsterExp = 0;
	
	/// <summary>
	/// Each flag holds the result of the last non-empty parse. They start false, so adding reports
	/// an input error until all three fields have parsed.
	/// </summary>
	private bool	isConvertID = false;
	private bool	isConvertLv = false;
	private bool	isConvertExp = false;

	private bool	isClickedMonsterAdd = false;
	
	private string	resultstr = "_";
	
	
	/**
	 *	セッタ&ゲッタ
	 */
	public override string menuName { get { return "ETO_DebugMenu(Monster Add)"; } }

	
	public override void Debug()
	{
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.fontSize = 24;
		labelStyle.normal.textColor = Color.white;
		
		strMonsterID = GUI.TextArea(GetOffsetRect(0.35f,0.09f,0.4f,0.05f), strMonsterID);
		if (strMonsterID != string.Empty) {
			// On failure, TryParse sets monsterID to 0 and the flag records the failure.
			isConvertID = int.TryParse(strMonsterID, out monsterID);
		}

		GUI.Label(GetOffsetRect(0.125f,0.1f,0.5f,0.125f),"ID : ", labelStyle);
		
		
		strMonsterLv = GUI.TextArea(GetOffsetRect(0.35f,0.14f,0.4f,0.05f), strMonsterLv);
		if (strMonsterLv != string.Empty) {
			isConvertLv = int.TryParse(strMonsterLv, out monsterLv);
		}
		GUI.Label (GetOffsetRect (0.125f,0.15f,0.5f,0.125f), "Lv : ", labelStyle);
		
		
		strMonsterExp = GUI.TextArea(GetOffsetRect(0.35f,0.19f,0.4f,0.05f), strMonsterExp);
		if (strMonsterExp != string.Empty) {
			isConvertExp = int.TryParse(strMonsterExp, out monsterExp); 
		}
		GUI.Label (GetOffsetRect (0.125f,0.2f,0.5f,0.125f), "Exp : ", labelStyle);	
		
		GUI.Label(GetOffsetRect(0.125f,0.35f,0.5f,0.125f), resultstr, labelStyle);
		
		// Buttons are drawn only while the box has room; otherwise the full-box message is shown
		// instead.
		if(UserData.GetMonsterList().Count < UserData.MaxMonster)
		{
			isClickedMonsterAdd = GUI.Button(GetOffsetRect(0.4f,0.5f,0.3f,0.05f), "Add Monster");
			if (isClickedMonsterAdd == true)
			{
				DebugAddMonster();
				isClickedMonsterAdd = false;
			}
			
			isClickedMonsterAdd = GUI.Button(GetOffsetRect(0.4f,0.6f,0.3f,0.05f), "Add Full Box");
			if (isClickedMonsterAdd == true)
			{
				// The count is taken once, before the loop. With MaxMonster 100 and 97 owned,
				// DebugAddMonster runs 3 times, and each run posts its own request with the list
				// as it stands.
				int addCnt = UserData.MaxMonster - UserData.GetMonsterList().Count;
				for(int i=0; i < addCnt; i++)
				{
					DebugAddMonster();
				}
				isClickedMonsterAdd = false;
			}
		}
		else{
			resultstr = "モンスターBOXが一杯なので、\n追加できません。";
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
	
	
	
	private void DebugAddMonster() {
		
		// All three fields must have parsed. One bad field blocks the add entirely.
		if (isConvertID == false || isConvertLv == false || isConvertExp == false)
		{
			resultstr = "パラメータに誤りがあります。";
			return;
		}
		
		resultstr = "モンスター追加を開始します。";

		
		JsonData jsonstr = new JsonData();;
		// The unit is added locally first, so the list serialized below already includes it.
		UserData.AddPossessUnits(monsterID, monsterLv, monsterExp, 1);
		
		string cpLevelAndExpParamResult = string.Empty;
		// Each monster becomes "id,level,exp,hitpoint,atkpoint;". For example, ID 5, level 10, exp
		// 300, hp 120 and atk 45 gives "5,10,300,120,45;".
		foreach (CharacterParameter cp in UserData.GetMonsterList()) {
			cpLevelAndExpParamResult += cp.monsterID.ToString();
			cpLevelAndExpParamResult += ",";
			cpLevelAndExpParamResult += cp.level.ToString ();
			cpLevelAndExpParamResult += ",";
			cpLevelAndExpParamResult += cp.exp.ToString();
			cpLevelAndExpParamResult += ",";
			cpLevelAndExpParamResult += cp.hitpoint.ToString();
			cpLevelAndExpParamResult += ",";
			cpLevelAndExpParamResult += cp.atkpoint.ToString();
			cpLevelAndExpParamResult += ";";
		}
		
		
		// IDs are comma-separated with one trailing ";", so [1,4,7] becomes "1,4,7;" and an empty
		// list becomes ";".
		string strPictureBookParam = string.Empty;
		int pbCnt = 0;
		int maxNum = UserData.myPictureBookList.Count;
		foreach (int num in UserData.myPictureBookList) {
			strPictureBookParam += num;
			pbCnt++;
			if (pbCnt < maxNum) {
				strPictureBookParam += ",";
			}
		}
		strPictureBookParam += ";";
		
		
		jsonstr["monster_list_have"] = cpLevelAndExpParamResult;
		jsonstr["monster_list_picture_books"] = strPictureBookParam;
		
		string postParam = jsonstr.ToJson();
		if (string.IsNullOrEmpty (postParam)) {
			return;
		}
		DebugWWWConnect.Single.DebugConnectMonsterAdd(Constants.URLs.user_status_update_url, postParam);
		// DebugConnectMonsterAdd only starts a coroutine, so this message appears before the
		// server has answered.
		resultstr = "モンスター追加が終了しました。";
	}
	
	

}// class DebugMenuMonsterAdd
