/*
 * Shows the notice for a full monster box and offers ways out of it. Init compares the owned
 * monster count with the box capacity. When capacity is already at maximumMonster, only the Max
 * buttons stay visible; otherwise only the Add buttons do. boxOverType records which set is shown.
 * Button presses arrive in DiscButtonMessage, which maps the button's index string through
 * boxOverType to the menu to open.
 */
using UnityEngine;

public class MenuMonsterBoxOverManager : UISubController
{
	public GameObject objBackButton;

	public GameObject[] objButtonListAdd;
	public UILabel[] labelButtonListAdd;

	public GameObject[] objButtonListMax;
	public UILabel[] labelButtonListMax;

	public UILabel labelInformation;

	private int boxOverType = -1;	// -1:なし, 0:マックス時, 1:追加時

	void Awake()
	{
	}

	void Start()
	{
		objBackButton.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;

		// Points every button at this object so its presses are delivered here. Each label is
		// taken from the button's children, so each label array must be at least as long as its
		// button array.
		for(int i=0; i<objButtonListAdd.Length; i++) {
			objButtonListAdd[i].GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
			labelButtonListAdd[i] = objButtonListAdd[i].GetComponentInChildren<UILabel>();
		}

		for(int i=0; i<objButtonListMax.Length; i++) {
			objButtonListMax[i].GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
			labelButtonListMax[i] = objButtonListMax[i].GetComponentInChildren<UILabel>();
		}
	}

	public override void Init()
	{
		// ボックスが満杯か確認
		if(UserData.GetMonsterList().Count >= UserData.MaxMonster) {
			// Capacity equal to maximumMonster means the box cannot grow further, so the Add set
			// is hidden, since its first button leads to MenuShopExtMonsterBox.
			if(UserData.MaxMonster == UserData.maximumMonster) {
				for(int i=0; i<objButtonListAdd.Length; i++) {
					objButtonListAdd[i].gameObject.SetActive(false);
					boxOverType = 0;	// マックス
				}

				labelButtonListMax[0].text = Localization.Localize("Btn_Strong");
				labelButtonListMax[1].text = Localization.Localize("Btn_Sale");

				labelInformation.text = Localization.Localize("MenuCapsuleToys_BoxOver2");

			} else {
				for(int i=0; i<objButtonListMax.Length; i++) {
					objButtonListMax[i].gameObject.SetActive(false);
					boxOverType = 1;	// 追加
				}

				labelButtonListAdd[0].text = Localization.Localize("Btn_MonsterBox");
				labelButtonListAdd[1].text = Localization.Localize("Btn_Strong");
				labelButtonListAdd[2].text = Localization.Localize("Btn_Sale");

				labelInformation.text = Localization.Localize("MenuCapsuleToys_BoxOver");
			}
		}
		

		// ヘッダーの更新
		GameObject obj = GameObject.Find("Footer");
		if (obj != null)
		{
			obj.BroadcastMessage("SetHeaderInfoStr", "　", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void DiscButtonMessage(string str)
	{
		if(str.Equals("BtnBack")){
			UIController.Instance.CallMenu("MenuHome");
		}
		// If the box was not full at Init, boxOverType stays -1, and only BtnBack does anything.
		if(boxOverType == 0) {
			if(str.Equals("0")){
				UIController.Instance.CallMenu("MenuMonsterBuildUp");
			}
			if(str.Equals("1")){
				UIController.Instance.CallMenu("MenuMonsterBox");
			}
		} else if(boxOverType == 1) {
			if(str.Equals("0")){
				UIController.Instance.CallMenu("MenuShopExtMonsterBox");
			}
			if(str.Equals("1")){
				UIController.Instance.CallMenu("MenuMonsterBuildUp");
			}
			if(str.Equals("2")){
				UIController.Instance.CallMenu("MenuMonsterBox");
			}
		}
	}
}
