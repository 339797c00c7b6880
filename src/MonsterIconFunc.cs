/*
 * Drives one monster icon in a list: it holds the monster's CharacterParameter, redraws the icon
 * sprite when that changes, and cycles a small label through texts tied to the current sort order.
 * Awake looks up the optional Price, Favorite, CheckIcon and Number children plus this object's
 * UIToggle and UIMultiEventButton, and most later methods skip a widget that was not found.
 * InitSortStrList builds the text list from the sort type, and Update rotates through it about
 * once per second. Other screens set party, favourite, selection and gray-out state through the
 * public methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterIconFunc : MonoBehaviour
{
	/// <summary>
	/// Setting Param only swaps the icon graphics. The rotating sort texts are rebuilt from it only
	/// by InitSortStrList, which Start and OnEnable call, so set Param before those run or call
	/// InitSortStrList afterwards.
	/// </summary>
	public CharacterParameter Param
	{
		get {return this.param;}
		set 
		{
			this.param = value;
			
			// 画像変更
			GameObject obj = this.gameObject;
			
			MonsterSprite.ChangeIconSprite(ref obj,this.param,new Vector2(1.0f,1.0f),true);
		}
	}
	public bool IsSortShow {
		set {this.isSortShow = value;} 
		get {return this.isSortShow;} 
	}
	public bool isCheck {	// 選択したか
		// Reports false when the CheckIcon child was not found; otherwise reports whether its
		// sprite is currently shown.
		get {return this.checkIcon != null ? this.checkIcon.enabled : false;}
	}
	public bool isPartyMember {	// パーティメンバーか
		// Reads the UIToggle on this object directly, so that component has to exist.
		get {return this.partyIcon.value;}
	}
	private bool isSortShow = true;
	private bool isWidgetUpdate = true;
	
	private CharacterParameter param;
	private UILabel labelStr;
	private UISprite spFavorite;	//	お気に入り
	private UIToggle partyIcon;	//　パーティ所属か
	private List<string> strShowInfoList;
	private UILabel labelStrNumber;
	private List<string> strShowNumberList;
	private UIMultiEventButton button;
	private UISprite checkIcon;	//　選択したか
	private UserData.MONSTER_LIST_SORT nowSortType;
	/// <summary>
	/// Seconds since the label last advanced; together with index it drives the rotation in Update.
	/// </summary>
	private float wait;
	private int index;
	// Use this for initialization
	void Awake()
	{
		nowSortType = UserData.SortType;
		
		strShowInfoList = new List<string>();
		strShowNumberList = new List<string>();
		
		// Each child is optional: a missing one leaves its field null, and the methods that
		// null-check it then do nothing for that widget.
		Transform tr = this.transform.FindChild("Price");
		if(tr != null)
		{
			this.labelStr = tr.GetComponent<UILabel>();
		}
		
		tr = this.transform.FindChild("Favorite");
		if(tr != null)
		{
			this.spFavorite = tr.GetComponent<UISprite>();
		}
		
		tr = this.transform.FindChild("CheckIcon");
		if(tr != null)
		{
			checkIcon = tr.GetComponent<UISprite>();
		}
		
		tr = this.transform.FindChild("Number");
		if(tr != null)
		{
			this.labelStrNumber = tr.GetComponent<UILabel>();
			// The number label starts hidden and is shown only by SetLabelNumber.
			this.labelStrNumber.enabled = false;
		}
		this.partyIcon = this.GetComponent<UIToggle>();
		if(this.partyIcon != null)
		{
			this.partyIcon.value = false;
		}
		if(this.button == null)
		{
			this.button = this.gameObject.GetComponent<UIMultiEventButton>();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		InitSortStrList();
	}
	
	void OnEnable()
	{
		this.InitSortStrList();
		// Asks the next Update to refresh all child widgets once.
		this.isWidgetUpdate = true;
	}
	void OnDestroy()
	{	
	}
	
	void Update()
	{
		// Without the Price label there is no text to rotate, and the widget refresh below is
		// skipped as well.
		if(this.labelStr == null)
		{
			return ;
		}
		if(this.IsSortShow)
		{
			if(this.strShowInfoList.Count > 0 && this.param != null)
			{
				if(this.wait >= 1.0f)
				{
					// Advances one entry per elapsed second and wraps around. With two entries,
					// such as a stat and "Lv.5", the label alternates between them.
					index = (index + 1) % this.strShowInfoList.Count;
					this.labelStr.text = this.strShowInfoList[index];
					this.wait = 0.0f;
				}
				this.wait += Time.deltaTime;
			}
		}
		
		if(this.isWidgetUpdate)
		{
			// Disabling and re-enabling each child widget in the same frame runs its disable and
			// enable handling once. This happens only on the first Update after OnEnable, because
			// the flag is cleared afterwards.
			UIWidget[] widgets = this.gameObject.GetComponentsInChildren<UIWidget>();
			for(int i = 0; i < widgets.Length; ++i)
			{
				widgets[i].enabled = !widgets[i].enabled;
				widgets[i].enabled = !widgets[i].enabled;
			}
			this.isWidgetUpdate = false;
		}
	}
	
	public void SetLabel(string str)
	{
		if(this.labelStr == null)
		{
			return ;
		}
		// Emptying the list stops Update from rotating, so this fixed text stays until
		// InitSortStrList runs again.
		this.strShowInfoList.Clear();
		this.labelStr.enabled = true;
		this.labelStr.text = str;
	}
	public void SetLabelNumber(string str)
	{
		// Needs the Number child found in Awake, because the label is used here without a null
		// check.
		this.strShowNumberList.Clear();
		this.labelStrNumber.enabled = true;
		this.labelStrNumber.text = str;
	}
	
	public void InitSortStrList()
	{
		if(this.labelStr == null)
		{
			return ;
		}
		// Resetting index and wait restarts the rotation at the first entry.
		this.strShowInfoList.Clear();
		this.index = 0;
		this.wait = 0.0f;
		
		if(this.param != null)
		{
			// Most sort types give the sorted value in colour markup followed by the level.
			// GET_TIME, LEVEL and TYPE give only the level. A sort type with no case leaves the
			// list empty, which hides the label below.
			switch(UserData.SortType)
			{
			case UserData.MONSTER_LIST_SORT.ATK : 
				strShowInfoList.Add("[00ff00]" + param.atkpoint);
				strShowInfoList.Add("Lv." + param.level);
				break;
			case UserData.MONSTER_LIST_SORT.COST : 
				strShowInfoList.Add("[00ff00]" + param.cost);
				strShowInfoList.Add("Lv." + param.level);
				break;
			case UserData.MONSTER_LIST_SORT.GET_TIME : 
				strShowInfoList.Add("Lv."+param.level);
				break;
			case UserData.MONSTER_LIST_SORT.HP : 
				strShowInfoList.Add("[00ff00]" + param.hitpoint);
				strShowInfoList.Add("Lv." + param.level);
				break;
			case UserData.MONSTER_LIST_SORT.INDEX : 
				// D4 pads the ID to four digits, so ID 7 shows as 0007.
				strShowInfoList.Add("[00ff00]" +param.monsterID.ToString("D4"));
				strShowInfoList.Add("Lv." + param.level);
				break;
			case UserData.MONSTER_LIST_SORT.LEVEL : 
				strShowInfoList.Add("Lv."+param.level);
				break;
			case UserData.MONSTER_LIST_SORT.REALITY : 
				strShowInfoList.Add("[00ff00]" + CharacterParameter.GetRankStr(param.rank));
				strShowInfoList.Add("Lv." + param.level);
				break;
			case UserData.MONSTER_LIST_SORT.TYPE : 
				strShowInfoList.Add("Lv."+param.level);
				break;
			}
		}
		if(this.IsSortShow)
		{
			if(strShowInfoList.Count > 0  && this.param != null)
			{
				this.labelStr.enabled = false;
				this.labelStr.text = strShowInfoList[0];
				this.labelStr.enabled = true;
			}
			else
			{
				// With nothing to show, or no monster set, the label stays hidden.
				this.labelStr.enabled = false;
			}
		}
	}
	
	private void SetShowNumberList()
	{
		this.strShowNumberList.Clear();
		if(this.strShowNumberList.Count > 0)
		{
			this.labelStrNumber.enabled = true;
		}
		else
		{
			this.labelStrNumber.enabled = false;
		}
	}
	
	private IEnumerator CoroutineShowNumber()
	{
		if(this.isSortShow && this.labelStrNumber != null)
		{
			if(this.param != null)
			{
				this.SetShowNumberList();
			}
			int idx = 0;
			while(this.strShowNumberList.Count > 0 && this.param != null)
			{
				string str = this.strShowNumberList[idx];
				this.labelStrNumber.text = str;
				if(this.strShowNumberList.Count == 1)
				{
					break;
				}
				idx = (idx + 1) % this.strShowNumberList.Count;
			}
		}
		yield return 0;
	}
	
	public void SetGrayOut(bool value)
	{
		 if(this.button == null)
		{
			this.button = this.gameObject.GetComponent<UIMultiEventButton>();
		}
		
		if(value)
		{
			this.button.colorNormal = Color.gray;
			// Requires at least one entry in tweenColorTarget. The normal colour, the first tween
			// target and the current tween colour are set together, so the resting colour and the
			// tween colour match.
			this.button.tweenColorTarget[0].color = Color.gray;
			this.button.SetTweenColor(Color.gray);
		}
		else
		{
			this.button.colorNormal = Color.white;
			this.button.tweenColorTarget[0].color = Color.white;
			this.button.SetTweenColor(Color.white);
		}
	}
	
	//	編成に入っているモンスターにチェック
	public void SetCheckMark(PartyUnits party)
	{
		//	パーティユニット計算
		bool ret = false;
		if(this.Param != null)
		{
		    // Scans 5 decks of 4 slots each and skips empty slots. The icon counts as a party
		    // member if any slot holds a unit with the same no; once ret is set to true it stays
		    // true.
		    for(int deckno=0; deckno < 5; deckno++)
		    {
		        for(int i = 0 ; i < 4 ; ++i)
		        {
		            if(party.deckList[deckno][i] != null)
		            {
		                if(this.Param.no == party.deckList[deckno][i].no)
		                {
		                    ret = true;
		                    break;
		                }
		            }
		        }
		    }
		}
		// partyIcon and spFavorite are used without null checks, so the icon needs both the
		// UIToggle and the Favorite child. A null Param clears both marks.
		this.partyIcon.value = ret;
		
		this.spFavorite.enabled = this.Param != null ? this.Param.favorite : false;
	}
	
	// 選択しているか
	public void IsViewCheckIcon(bool value,int viewIndex)
	{
		if(this.checkIcon != null)
		{
			this.checkIcon.enabled = value;
		}
		
		if(value)
		{
			// A viewIndex from 1 to 10 becomes a two-digit sprite name, so 3 gives "03". Outside
			// that range the check sprite keeps its previous name.
			if(viewIndex>=1 && viewIndex <= 10)
			{
				this.checkIcon.spriteName = viewIndex.ToString("D2");
			}
		}
	}
	
	public void IsViewFavoriteIcon(bool value)
	{
		if(this.spFavorite != null)
		{
			this.spFavorite.enabled = value;
		}
	}
	
	public void IsViewPartyIcon(bool value)
	{
		if(this.partyIcon != null)
		{
			this.partyIcon.value = value;
		}
	}
}
