/*
 * Friend search by player ID. Awake instantiates the FriendSearch prefab under a fixed scene path
 * and shows the player's own ID. btn_flag acts as a busy lock: a search clears it, and Update
 * polls FriendSearch each frame until the search reports it has finished. The back and request
 * buttons switch to other menus.
 */
using UnityEngine;

public class MenuFriendSearchManager : UISubController
{
	public UILabel mylabelId;
	public UILabel frlabelId;
	private string searchID;
	private GameObject prefabFriendDlg;
	private bool btn_flag = true;
		
		void Awake()
		{
			GameObject prefabFriendDlg = Resources.Load("Prefab/FriendSearch") as GameObject;//参照プレハブを取得する
			GameObject goFriendDlg     = GameObject.Instantiate(prefabFriendDlg) as GameObject;
			// Needs this exact object path in the scene. If any part of it is missing, Find
			// returns null and setting the parent fails.
			goFriendDlg.transform.parent = GameObject.Find("UI Root/UIController/MenuSystem/MenuFriendSearch/AncherTop").transform;
			goFriendDlg.name = "FriendSearch";
			
			btn_flag = true;
			if (null != mylabelId)
				mylabelId.text = UserData.GetStrPlayerID();
			
		}
		
		void Start()
		{
		}
	
	void Init()
	{
		base.gameObject.transform.FindChild("AncherTop/BtnRequest/Label").gameObject.GetComponent<UILabel>().text = Localization.Localize("Btn_Request");
		base.gameObject.transform.FindChild("AncherTop/BtnSearch/Label").gameObject.GetComponent<UILabel>().text = Localization.Localize("Btn_Search");

		btn_flag = true;
		if (null != mylabelId)
			mylabelId.text = UserData.GetStrPlayerID();

        GameObject footer = GameObject.Find("Footer");
        if ((bool)footer)
        {
            // With DontRequireReceiver, the broadcast raises no error when nothing under Footer
            // handles SetHeaderInfoStr.
            footer.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuFriendSc_HeaderInfo"),UnityEngine.SendMessageOptions.DontRequireReceiver);
        }
	}
	
	void Update()
	{
		if (btn_flag == false)
		{
			bool friend_restore_flag = FriendSearch.Single.FriendRestoreEnd();
			
			if (friend_restore_flag == true)
				btn_flag = true;
			
		}
			
	}
		
		
		void DiscButtonMessage(string str)
		{
				if (str.Equals("BtnBack"))
				{
						UIController.Instance.CallMenu("MenuFriendSearchMain", 0, true, false);	
				}
				
				if (str.Equals("BtnSearch"))
				{
						// Ignored while a search is still running. Searching needs a label to read
						// the typed friend ID from.
						if (null != frlabelId && btn_flag == true)
						{
								btn_flag = false;
								FriendSearch.Single.FriendRestoreKenSet();
								FriendSearch.Single.FriendRestoreMainGame(frlabelId.text);
						}
				}
				
				if (str.Equals("BtnRequest"))
				{
						UIController.Instance.CallMenu("MenuFriendRequest", 0, true, false);
				}
		}
}
