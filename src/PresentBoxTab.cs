/*
 * One present row in a list or dialog. InitComponent binds the child labels, the icon and the
 * buttons once. SetPresentBoxData fills them from a PresentBox and chooses an icon by type. Button
 * messages reach DiscButtonMessage, which calls the registered accept or delete callback and then
 * reports the present to MenuHomePresentBoxManager.
 */
using System;
using UnityEngine;

public class PresentBoxTab : MonoBehaviour
{
	
	private UILabel labelName;

	private UILabel labelReason;

	private UILabel labelTime;

	private UISprite spIcon;

	private PresentBox presentBox;

	private bool m_flag = false;

	private GameObject btnDelObj;

	private GameObject btnApprovalObj;

	private Action<PresentBox> cbDelFunc;

	private Action<PresentBox> cbOkFunc;

	private int present_id;

	private bool cd_flag;

	private bool setComp;

	public void SetBtnDelCB(Action<PresentBox> func)
	{
		this.cbDelFunc = func;
	}

	public void SetBtnOkCB(Action<PresentBox> func)
	{
		this.cbOkFunc = func;
	}

	private void Awake()
	{
		this.InitComponent();
	}

	private void InitComponent()
	{
		// setComp stops a second lookup when SetPresentBoxData's callers or Awake reach this more
		// than once.
		if (this.setComp)
		{
			return;
		}
		this.setComp = true;
		this.labelName = base.transform.FindChild("LabelName").GetComponent<UILabel>();
		this.labelReason = base.transform.FindChild("LabelReason").GetComponent<UILabel>();
		this.labelTime = base.transform.FindChild("LabelTime").GetComponent<UILabel>();
		this.spIcon = base.transform.FindChild("SpIcon").GetComponent<UISprite>();
		this.btnDelObj = base.transform.FindChild("BtnDel").gameObject;
		this.btnApprovalObj = base.transform.FindChild("BtnApproval").gameObject;
		// Points each child's UIButtonArgDelivery at this row, so its button presses arrive at
		// this row's handlers.
		UIButtonArgDelivery[] componentsInChildren = base.GetComponentsInChildren<UIButtonArgDelivery>();
		foreach (UIButtonArgDelivery current in componentsInChildren)
		{
			current.targetObject = base.gameObject;
		}
	}

	public void SetPresentBoxData(bool hide = false)
	{
	}

	public void SetPresentBoxData(PresentBox data, bool hide = false)
	{
		this.presentBox = data;
		this.present_id = data.id;
		this.cd_flag = false;
		this.labelName.text = data.name;
		this.labelReason.text = data.reason;
		string temp = Util.TimeAgoToString(DateTime.Now, data.time);
		labelTime.text = temp;
		m_flag = false;
		// Types 0–2 use fixed 79x79 icons; type 3 uses a monster icon; any other type falls back
		// to an 89x79 item icon.
		if (data.type == 0)
		{
			this.spIcon.spriteName = "coin_icon";
			this.spIcon.width = 79;
			this.spIcon.height = 79;
		}
		else if (data.type == 1)
		{
			this.spIcon.spriteName = "friend_icon";
			this.spIcon.width = 79;
			this.spIcon.height = 79;
		}
		else if (data.type == 2)
		{
			this.spIcon.spriteName = "crystal_icon";
			this.spIcon.width = 79;
			this.spIcon.height = 79;
		}
		else if (data.type == 3)
		{
			// For monsters, num is the monster ID, and m_flag tells PresentUpdateMain that the
			// present is a monster.
			m_flag = true;
			CharacterParameter characterParameter = new CharacterParameter(data.num, 1);
			string iconSpriteName = characterParameter.iconSpriteName;
			this.spIcon.atlas = FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas(iconSpriteName);
			this.spIcon.spriteName = iconSpriteName;
			this.spIcon.width = 89;
			this.spIcon.height = 79;
		}
		else
		{
			this.spIcon.spriteName = "iconitem_001";
			this.spIcon.width = 89;
			this.spIcon.height = 79;
		}
		// hide removes both buttons, which PresentDlg uses to show the row read-only.
		this.btnDelObj.SetActive(!hide);
		this.btnApprovalObj.SetActive(!hide);
	}

	/// <summary>
	/// 1 accepts the present and 2 deletes it; the callback runs first, and the final true argument
	/// marks a deletion. Nothing happens when the matching callback is null.
	/// </summary>
	private void DiscButtonMessage(int other)
	{
		if (other == 1 && this.cbOkFunc != null)
		{
			this.cbOkFunc(this.presentBox);
			MenuHomePresentBoxManager.Single.PresentUpdateMain(this.present_id, m_flag, presentBox.num, false);
		}
		else if (other == 2 && this.cbDelFunc != null)
		{
			this.cbDelFunc(this.presentBox);
			MenuHomePresentBoxManager.Single.PresentUpdateMain(this.present_id, m_flag, presentBox.num, true);
		}
	}
	
	private void DiscButtonMessage(string str)
	{
	}
}
