/*
 * Fills a monster detail panel from a CharacterParameter: icon, name, helper name, ID, level, HP,
 * attack, rarity, sale price and leader-skill colour. Awake finds every label by a fixed child
 * path and stores it in an array indexed by the ST enum, so the prefab must contain all those
 * paths. Start routes clicks on the select and info buttons to this object, and DiscButtonMessage
 * passes their string on to the object given in the last SetMonsterParam call.
 * TweenScaleResetToPlay replays the panel's scale animation from its start.
 */
using UnityEngine;

public class Monsterbrief : MonoBehaviour {

	private enum ST {
		NAME=0,
		HELPER,
		HELPER_NAME,
		ID,
		LV,
		HP,
		ATK,
		RARE,
		BUTTON_SEL,
		BUTTON_INFO,
		LEADER_SKILL,
		PRICE,
		MAX
	}

	/// <summary>
	/// Indexed by ST; MAX gives the array length and has no label of its own.
	/// </summary>
	UILabel[]		labelStatus;
    
    GameObject mstTargetObj = null;

    TweenScale tScale = null;

    UILabel label_sale;

	// Use this for initialization
	void Awake () {
		// 表示部品取得
		labelStatus = new UILabel[ (int)ST.MAX ];

        // Each FindChild result is used directly, so any missing path throws here.
        labelStatus[(int)ST.NAME]			= this.transform.FindChild("Base/Name/MonsterName").GetComponent<UILabel>();
        labelStatus[(int)ST.HELPER]			= this.transform.FindChild("Base/Name/HelperMonsterName").GetComponent<UILabel>();
        labelStatus[(int)ST.HELPER_NAME]	= this.transform.FindChild("Base/Name/HelperName").GetComponent<UILabel>();
        labelStatus[(int)ST.ID]				= this.transform.FindChild("Base/Name/MonsterId").GetComponent<UILabel>();

        labelStatus[(int)ST.LV]				= this.transform.FindChild("Base/Status/0_Lv/LabelLv").GetComponent<UILabel>();
        labelStatus[(int)ST.HP]				= this.transform.FindChild("Base/Status/1_Hp/LabelHp").GetComponent<UILabel>();
        labelStatus[(int)ST.ATK]			= this.transform.FindChild("Base/Status/2_Atk/LabelAtk").GetComponent<UILabel>();

        labelStatus[(int)ST.RARE]			= this.transform.FindChild("Base/LabelStar").GetComponent<UILabel>();

        labelStatus[(int)ST.BUTTON_SEL]		= this.transform.FindChild("BtnSel/Label").GetComponent<UILabel>();
        labelStatus[(int)ST.BUTTON_INFO]	= this.transform.FindChild("BtnInfo/Label").GetComponent<UILabel>();

        labelStatus[(int)ST.LEADER_SKILL]	= this.transform.FindChild("Base/Status/LeaderSkill/Label").GetComponent<UILabel>();
        labelStatus[(int)ST.PRICE]			= this.transform.FindChild("Base/LabelPrice").GetComponent<UILabel>();
        label_sale                          = this.transform.FindChild("Base/salelabel").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
        // Found on this object or its children; if there is none, TweenScaleResetToPlay does
        // nothing.
        this.tScale = base.gameObject.GetComponentInChildren<TweenScale>();
        UIButtonArgDelivery uiButtonArgDelivery =
            this.transform.FindChild("BtnSel").GetComponentInChildren<UIButtonArgDelivery>();
        uiButtonArgDelivery.targetObject = this.gameObject;
        uiButtonArgDelivery =
            this.transform.FindChild("BtnInfo").GetComponentInChildren<UIButtonArgDelivery>();
        uiButtonArgDelivery.targetObject = this.gameObject;
	}

	public void SetSelBtnStr(string str)
	{
		labelStatus[(int)ST.BUTTON_SEL].text = str;
	}

	public void SetMonsterParam( CharacterParameter param, GameObject msgTarget, string helper_name = "" )
	{
		this.mstTargetObj = msgTarget;
		
		// エネミー画像取得
		GameObject obj = this.transform.FindChild( "Base/MonsterIcon" ).gameObject;
		
		// The icon's party toggle and its rotating label are switched off below, so the icon shows
		// only the monster picture and favourite mark.
		MonsterSprite.ChangeIconSprite( ref obj, param, new Vector2( 1.0f, 1.0f ), true );

        // Clicks on the icon also come back to this object's DiscButtonMessage.
        UIButtonArgDelivery uiButtonArgDelivery = obj.GetComponent<UIButtonArgDelivery>();
        uiButtonArgDelivery.targetObject = this.gameObject;
        
        UIToggle uiToggle = obj.GetComponent<UIToggle>();
        if (uiToggle != null)
        {
                uiToggle.enabled = false;  
        }
      
        UILabel uiLabel = obj.GetComponentInChildren<UILabel>();
        if (uiLabel != null)
        {
            uiLabel.enabled = false;
        }
        
        // param is read directly from here on, so this method needs a non-null parameter even
        // though the icon call accepts null.
        if (null != this.labelStatus[(int)ST.NAME])
		{
			// モンスター名
			this.labelStatus[(int)ST.NAME].text = param.name;
		}
		
		// モンスター名(※ヘルパー名の上に使用)
		if (null != this.labelStatus[(int)ST.HELPER])
		{
			this.labelStatus[(int)ST.HELPER].text = param.name;
		}
		
		// ヘルパー名
		if (null != this.labelStatus[(int)ST.HELPER_NAME])
		{
			this.labelStatus[(int)ST.HELPER_NAME].text = helper_name;
		}
		
		// ID
		if (null != this.labelStatus[(int)ST.ID])
		{
			this.labelStatus[(int)ST.ID].text = "ID:"+param.monsterID;
		}

		// Lv
		if (null != this.labelStatus[(int)ST.LV])
		{
			// Shows the current level over the maximum, for example "5 / 99".
			this.labelStatus[(int)ST.LV].text = param.level.ToString() + " / " + param.levelMax.ToString();
		}


		// HP
		if (null != this.labelStatus[(int)ST.HP])
		{
			this.labelStatus[(int)ST.HP].text = param.hitpoint.ToString();
		}

		// ATK
		if (null != this.labelStatus[(int)ST.ATK])
		{
			this.labelStatus[(int)ST.ATK].text = param.atkpoint.ToString();
		}

		// RARE
		if (null != this.labelStatus[(int)ST.RARE])
		{
			// rank is shown one higher, so rank 0 reads as 1.
			this.labelStatus[(int)ST.RARE].text = (param.rank+1).ToString() + "";
		}

		// PRICE
		if( null != this.labelStatus[(int)ST.PRICE] )
		{
			this.labelStatus[(int)ST.PRICE].text = param.sale.ToString();
		}
		
		// リーダースキル枠
		if( null != this.labelStatus[(int)ST.LEADER_SKILL] )
		{
			Color cc = new Color( 0xfd / 255.0f, 0x96 / 255.0f, 0x03 / 255.0f, 1.0f );	// フォント色:オレンジ
			if( param.skillLeader.Type == -1 )
			{
				// Dividing by 510 instead of 255 halves each channel, so 0xfd gives about 0.50
				// instead of 0.99. A skill Type of -1 gets this dimmer colour.
				cc = new Color( 0xfd / 510.0f, 0x96 / 510.0f, 0x03 / 510.0f, 1.0f );	// フォント色:暗いオレンジ
			}
			this.labelStatus[(int)ST.LEADER_SKILL].color = cc;
		}
    }
    private void DiscButtonMessage(string str)
    {
        if( mstTargetObj != null )
        {
            // Does nothing until SetMonsterParam has supplied a target. DontRequireReceiver keeps
            // a target without this handler from raising an error.
            mstTargetObj.SendMessage("DiscButtonMessage", str, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void TweenScaleResetToPlay()
    {
        if (this.tScale != null)
        {
            // Rewinds before playing, so the scale animation restarts even if it has already
            // finished.
            this.tScale.ResetToBeginning();
            this.tScale.PlayForward();
        }
    }
}
