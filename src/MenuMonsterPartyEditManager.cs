/*
 * Runs a party-edit screen that pairs a sideways-scrolling strip of deck windows, each with four
 * member slots and totals, with a paged box of owned monsters. Taps arrive through
 * DiscButtonMessage and drive a select mode: the first tap picks a slot or a box monster, and the
 * second swaps or places it through SetPartyParam. SetPartyParam writes both the slot icon and
 * UserData.myParty. LateUpdate works out the shown deck from the strip's position, and
 * UpdateInfomation compares current totals against the snapshot taken in Init. Pressing back posts
 * every deck to the server, and CallbackAPI then runs the stored end action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuMonsterPartyEditManager : UISubController {
	/// <summary>
	/// Width of one deck window in the strip's local units. Deck index and strip x convert through
	/// it: deck 2 sits at x = -960.
	/// </summary>
	private const float WIDTH_PARTY_WINDOW = 480f;
	public enum SELECT_MODE{
		NONE = 0,
		LEADER,
		SUB,
		MEMBER,
	}
	private enum STATE{
		MEMBER = 0,
		INFO,
		MAX
	}
	/// <summary>
	/// Totals for one deck. As a struct it is held by value in its arrays, so partyStatusInit and
	/// partyStatusNow hold separate copies per deck.
	/// </summary>
	private struct PARTY_STATUS{
		public int sumHP;
		public int sumCost;
		public int[] sumElementAttack;
		public PARTY_STATUS(bool dummy = false){
			this.sumHP = 0;
			this.sumCost = 0;
			this.sumElementAttack = new int[6];
			this.SetDefault();
		}
		private void SetDefault(){
			this.sumHP = 0;
			this.sumCost = 0;
			// A struct made with new PARTY_STATUS(), as in Awake, uses default initialisation
			// rather than the constructor above, so the array can still be null here.
			if(this.sumElementAttack == null){
				this.sumElementAttack = new int[6];
			}
			for(int i = 0;i < 6;i++){
				this.sumElementAttack[i] = 0;
			}
		}
		public void Copy(PARTY_STATUS src){
			this.sumHP = src.sumHP;
			this.sumCost = src.sumCost;
			// A fresh array is allocated rather than sharing the reference, so later SetParty
			// calls on the "now" copy leave the Init snapshot it is compared with untouched.
			this.sumElementAttack = new int[src.sumElementAttack.Length];
			for(int i = 0;i < src.sumElementAttack.Length;i++){
				this.sumElementAttack[i] = src.sumElementAttack[i];
			}
		}
		/// <summary>
		/// Sums over non-null members only. For example, members (hp 100, cost 5, element 2, atk
		/// 30) and (hp 80, cost 3, element 2, atk 20) give sumHP 180, sumCost 8 and
		/// sumElementAttack[2] = 50. An element index must be below 6.
		/// </summary>
		public void SetParty(params CharacterParameter[] party){
			this.SetDefault();
			for(int i = 0;i < party.Length;i++){
				if(party[i] != null){
					this.sumHP += party[i].hitpoint;
					this.sumCost += party[i].cost;
					// A member with an element below zero still adds HP and cost, but adds no
					// attack.
					if(party[i].element >= 0){
						this.sumElementAttack[party[i].element] += party[i].atkpoint;
					}
				}
			}
		}
	}

	[SerializeField]GameObject[] stateObject;
	[SerializeField]Transform[] partyList;
	[SerializeField]SortBtn sortBtn;
	[SerializeField]MonsterBoxListController boxCtrl;
	[SerializeField]UIPageSeekObject pageSeek;
	[SerializeField]UIScrollView boxParent;
	[SerializeField]UISprite spriteSelectMonster;
	
	[SerializeField]
	UIPanel panelPartyWindowParent;
	/// <summary>
	/// True when the strip has moved more than 1 unit since the previous LateUpdate. Only then is
	/// partyID recomputed.
	/// </summary>
	bool isDistWindowPos{
		get{
			return Mathf.Abs(prevPosX - panelPartyWindowParent.transform.localPosition.x) > 1f;
		}
	}
	
	float prevPosX;
	/// <summary>
	/// True only while the strip rests within 2 units of the current deck's snapped position; for
	/// partyID 2, |x| must be between 958 and 962. Tap handlers return early otherwise, so taps
	/// made mid-scroll are ignored.
	/// </summary>
	bool isInputPartyIcon{
		get{
			float dis = Mathf.Abs(panelPartyWindowParent.transform.localPosition.x) - partyID * WIDTH_PARTY_WINDOW;
			return Mathf.Abs(dis) <= 2f;
		}
	}
	/// <summary>
	/// Turning scrolling on or off shows or hides both arrows together. When scrolling is turned
	/// on, the arrow pointing past the first or last deck is hidden again.
	/// </summary>
	bool isMovePartyWindow{
		get{return scrollPartyWindow.enabled;}
		set{
			scrollPartyWindow.enabled = value;
			spritePartyIndexLeft.enabled = value;
			spritePartyIndexRight.enabled = value;
			if(value){
				if(partyID >= ConstGameData.MAX_DECK_COUNT - 1){
					spritePartyIndexRight.enabled = false;
				}
				else if(partyID <= 0){
					spritePartyIndexLeft.enabled = false;
				}
			}
		}
	}
	[SerializeField]UILabel labelPartyIndexView;
	[SerializeField]UISprite spritePartyIndexLeft;
	[SerializeField]UISprite spritePartyIndexRight;
	
	MonsterIconFunc[,] partyIcon = null;
	UISprite[,] partyIconSprite = null;
	UILabel[,] labelSumAtkPoint = null;
	UILabel[] labelSumHitPoint = null;
	UILabel[] labelSumCost = null;
	UICenterOnChild center = null;
	UIScrollView scrollPartyWindow = null;
	MonsterDetailInfo monsterDetailInfo = null;
	CharacterParameter detailSelectMonster = null;
	
	public string selectMonsterStringID{get; private set;}
	public SELECT_MODE selectMode{get; private set;}
	STATE st = STATE.MEMBER;
	PARTY_STATUS[] partyStatusInit = null;
	PARTY_STATUS[] partyStatusNow = null;
	
	protectWeb.PWWebConnect connect = null;
	string errorcode = string.Empty;
	string errortext = string.Empty;
	
	int _partyID = 0;
	/// <summary>
	/// The setter clamps to 0..MAX_DECK_COUNT-1 and refreshes the "n / max" label and both arrows.
	/// With 5 decks, setting 7 stores 4, shows "5 / 5" and hides the right arrow.
	/// </summary>
	public int partyID{
		get{return _partyID;}
		private set{
			_partyID = value;
			if(_partyID < 0){
				_partyID = 0;
			}
			if(_partyID >= ConstGameData.MAX_DECK_COUNT){
				_partyID = ConstGameData.MAX_DECK_COUNT - 1;
			}
			
			labelPartyIndexView.text = (_partyID+1).ToString() + " / " + ConstGameData.MAX_DECK_COUNT.ToString();
			
			spritePartyIndexLeft.enabled = _partyID > 0;
			spritePartyIndexRight.enabled = _partyID < ConstGameData.MAX_DECK_COUNT-1;
		}
	}

	protected override bool isTutorial{
		get{
			return Tutorial.instance.IsCurrentTutorial("t_PartyEditA") ||
				Tutorial.instance.IsCurrentTutorial("t_PartyEditB");
		}
	}

	/// <summary>
	/// Lays out the per-deck arrays indexed [member, party], with 4 members and 6 element labels
	/// per deck. Children are found by fixed paths under each partyList entry, so partyList needs
	/// MAX_DECK_COUNT entries with that layout. Setting partyID here already uses the label and
	/// arrow sprites.
	/// </summary>
	protected override void Awake() {
		this.partyStatusInit = new PARTY_STATUS[ConstGameData.MAX_DECK_COUNT];
		this.partyStatusNow = new PARTY_STATUS[ConstGameData.MAX_DECK_COUNT];
		for(int i = 0;i < ConstGameData.MAX_DECK_COUNT;i++){
			this.partyStatusInit[i] = new PARTY_STATUS();
			this.partyStatusNow[i] = new PARTY_STATUS();
		}
		if(this.connect == null){
			this.connect = this.gameObject.AddComponent<protectWeb.PWWebConnect>();
		}
		
		this.partyIcon = new MonsterIconFunc[4,ConstGameData.MAX_DECK_COUNT];
		this.partyIconSprite = new UISprite[4,ConstGameData.MAX_DECK_COUNT];
		this.labelSumAtkPoint = new UILabel[6,ConstGameData.MAX_DECK_COUNT];
		this.labelSumHitPoint = new UILabel[ConstGameData.MAX_DECK_COUNT];
		this.labelSumCost = new UILabel[ConstGameData.MAX_DECK_COUNT];
		for(int party = 0;party < ConstGameData.MAX_DECK_COUNT;party++){
			for(int member = 0;member < 4;member++){
				this.partyIcon[member,party] = this.partyList[party].FindChild("WindowParty/MonsterInfoList/" + member.ToString()).GetComponent<MonsterIconFunc>();
				this.partyIconSprite[member,party] = this.partyIcon[member,party].transform.FindChild("Icon/Background").GetComponent<UISprite>();
			}
			Transform transTotal = this.partyList[party].FindChild("WindowTotal");
			for(int i = 0;i < 6;i++){
				this.labelSumAtkPoint[i,party] = transTotal.FindChild("LabelNumElement_" + i).GetComponent<UILabel>();
			}
			this.labelSumHitPoint[party] = transTotal.FindChild("LabelTotalHpNum").GetComponent<UILabel>();
			this.labelSumCost[party] = transTotal.FindChild("LabelCostNum").GetComponent<UILabel>();
		}
		
		this.selectMonsterStringID = null;
		this.selectMode = SELECT_MODE.NONE;
		this.partyID = 0;
		this.scrollPartyWindow = panelPartyWindowParent.GetComponent<UIScrollView>();
		this.center = panelPartyWindowParent.GetComponentInChildren<UICenterOnChild>();
		this.pageSeek.pageSeekEvent = new Action(this.PageSeekEvent);
		this.sortBtn.SetCloseMsgTarget(this.gameObject);
	}
	
	/// <summary>
	/// Strip x of -1000 gives 1000 / 480 ≈ 2.08, which rounds to deck 2. The box is rebuilt only
	/// when the rounded index actually changes. prevPosX is stored every frame, so movement is
	/// measured frame to frame.
	/// </summary>
	void LateUpdate(){
		if(this.isDistWindowPos){
			int tmp = this.partyID;
			float posx = -this.panelPartyWindowParent.transform.localPosition.x;
			this.partyID = Mathf.RoundToInt(posx / WIDTH_PARTY_WINDOW);
			if(this.partyID != tmp){
				this.UpdateMonsterBox(false);
			}
		}
		this.prevPosX = this.panelPartyWindowParent.transform.localPosition.x;
	}
	
	/// <summary>
	/// Takes the Init snapshot of each deck's totals and copies it into the "now" totals. It then
	/// fills every slot icon through SetPartyParam, which also writes each value back into
	/// UserData.myParty. Finally it places the strip on the saved deck and resets the select mode.
	/// </summary>
	public override void Init(){
		UserData.FixCost();
		
		if(this.monsterDetailInfo != null){
			this.monsterDetailInfo = this.monsterDetailInfo.DestroyDetailInfo();
		}
		this.monsterDetailInfo = null;
		
		for(int i = 0;i < ConstGameData.MAX_DECK_COUNT;i++){
			// The deck's member array is passed directly as the params array.
			this.partyStatusInit[i].SetParty(UserData.myParty.deckList[i]);
			this.partyStatusNow[i].Copy(this.partyStatusInit[i]);
		}
		
		for(int party = 0;party < ConstGameData.MAX_DECK_COUNT;party++){
			for(int member = 0;member < 4;member++){
				// A deck shorter than four members gets empty slots for the rest.
				if(member < UserData.myParty.deckList[party].Length){
					this.SetPartyParam(UserData.myParty.deckList[party][member],member,party);
				}
				else{
					this.SetPartyParam(null,member,party);
				}
				// During the tutorial, slots 0–2 are locked and grayed, leaving only the fourth
				// slot tappable.
				if(this.isTutorial == true && member < 3){
					this.partyIcon[member,party].collider.enabled = false;
					this.partyIcon[member,party].SetGrayOut(true);
				}
				else{
					this.partyIcon[member,party].collider.enabled = true;
					this.partyIcon[member,party].SetGrayOut(false);
				}
			}
		}
		this.transform.localPosition = Vector3.zero;
		
		if(this.isTutorial == true){
			UserData.myParty.deckIndex = 0;
		}
		this.partyID = UserData.myParty.deckIndex;
		Vector3 partyWindowPos = this.panelPartyWindowParent.transform.localPosition;
		// For deck 2, x becomes -960 and clipOffset.x becomes 960, so the panel shows that deck
		// without scrolling there first.
		partyWindowPos.x = partyID * -WIDTH_PARTY_WINDOW;
		this.panelPartyWindowParent.transform.localPosition = partyWindowPos;
		this.panelPartyWindowParent.clipOffset = Vector2.right * -partyWindowPos.x;
		this.center.CenterOn(this.partyList[this.partyID]);
		this.SetTutorialDisableButton(this.isTutorial);
		
		this.UpdateMonsterBox(true);
		
		this.SetState(STATE.MEMBER);
		this.UpdateInfomation();
		this.selectMode = MenuMonsterPartyEditManager.SELECT_MODE.NONE;
		this.SetSelectMode(MenuMonsterPartyEditManager.SELECT_MODE.NONE);
		
		GameObject footerobj = GameObject.Find("Footer");
		if(footerobj){
			footerobj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuMonsterPE_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}
	}
	public override void Close(){
		if(this.monsterDetailInfo != null){
			this.monsterDetailInfo = this.monsterDetailInfo.DestroyDetailInfo();
		}
		this.boxCtrl.Close();
	}
	
	/// <summary>
	/// A member with a sprite name is shown as given. An empty leader slot in any deck other than
	/// the first falls back to deck 0's leader. Anything else hides the icon by scaling it to zero.
	/// A null value is replaced with new CharacterParameter(-1,1) before it goes to ChangeMonster,
	/// so UserData always receives an object. A non-null member without a sprite name is still
	/// passed through unchanged.
	/// </summary>
	void SetPartyParam(CharacterParameter value,int memberID,int partyID){
		if(value != null && !string.IsNullOrEmpty(value.spriteName)){
			this.partyIcon[memberID,partyID].Param = value;
			this.partyIconSprite[memberID,partyID].transform.localScale = Vector3.one;
		}
		else if(memberID == 0 && partyID != 0){
			value = UserData.myParty.deckList[0][0];
			this.partyIcon[memberID,partyID].Param = value;
			this.partyIconSprite[memberID,partyID].transform.localScale = Vector3.one;
		}
		else{
			this.partyIcon[memberID,partyID].Param = null;
			this.partyIconSprite[memberID,partyID].transform.localScale = Vector3.zero;
		}
		if(value == null){
			value = new CharacterParameter(-1,1);
		}
		UserData.myParty.ChangeMonster(value,memberID,partyID);
	}
	/// <summary>
	/// The slot icons hold the working state of every deck, so members are read back from them.
	/// </summary>
	CharacterParameter GetPartyParam(int memberID,int partyID){
		return this.partyIcon[memberID,partyID].Param;
	}
	CharacterParameter[] GetPartyParam(int partyID){
		CharacterParameter[] output = new CharacterParameter[4];
		for(int member = 0;member < 4;member++){
			output[member] = this.partyIcon[member,partyID].Param;
		}
		return output;
	}
	public int GetPartyCost(int partyID){
		int output = 0;
		for(int member = 0;member < 4;member++){
			if(this.partyIcon[member,partyID].Param != null){
				output += this.partyIcon[member,partyID].Param.cost;
			}
		}
		return output;
	}
	/// <summary>
	/// Cost of the deck if pushMonster replaced slot pushMemberID; that slot's current member is
	/// not counted. Slots costing 5, 3, 4 and empty, with a cost-6 monster pushed into slot 1, give
	/// 5 + 6 + 4 = 15. A null pushMonster gives the cost with that slot emptied.
	/// </summary>
	public int GetPartyCost(CharacterParameter pushMonster,int pushMemberID,int partyID){
		int output = 0;
		for(int member = 0;member < 4;member++){
			if(member == pushMemberID){
				if(pushMonster != null){
					output += pushMonster.cost;
				}
			}
			else if(this.partyIcon[member,partyID].Param != null){
				output += this.partyIcon[member,partyID].Param.cost;
			}
		}
		return output;
	}
	
	/// <summary>
	/// Page seeking is allowed only in MEMBER outside the tutorial. this.st is compared before it
	/// is reassigned, so the box is rebuilt only when coming back from INFO. INFO builds the detail
	/// window for detailSelectMonster.
	/// </summary>
	void SetState(STATE st){
		for(int i = 0;i < (int)STATE.MAX;i++){
			this.stateObject[i].SetActive(i == (int)st);
		}
		if(st == STATE.MEMBER && this.isTutorial == false){
			this.pageSeek.SetEnable();
		}
		else{
			this.pageSeek.SetDisable();
		}
		
		switch (st) {
		case MenuMonsterPartyEditManager.STATE.MEMBER:
			if(this.st != st){
				this.UpdateMonsterBox(false);
			}
			break;
		case MenuMonsterPartyEditManager.STATE.INFO:
			this.monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(this.stateObject[(int)STATE.INFO],this.gameObject,0,this.detailSelectMonster,false);
			break;
		}
		
		this.st = st;
	}
	/// <summary>
	/// Scrolling is allowed only in NONE, and never during the tutorial. Every call rebuilds the
	/// box and moves or hides the highlight sprite over the selected icon.
	/// </summary>
	void SetSelectMode(SELECT_MODE mode,string selectIndex = null){
		this.isMovePartyWindow = (mode == SELECT_MODE.NONE);
		if(this.isMovePartyWindow && this.isTutorial){
			this.isMovePartyWindow = false;
		}
		switch(mode){
		case SELECT_MODE.NONE:
			this.selectMonsterStringID = null;
			// Totals refresh only when leaving another mode, because swaps and placements run just
			// before SetSelectMode(NONE).
			if(this.selectMode != mode){
				this.UpdateInfomation();
			}
			break;
		case SELECT_MODE.MEMBER:
			this.selectMonsterStringID = selectIndex;
			MonsterIconFunc select = boxCtrl.FindIcon(this.selectMonsterStringID);
			spriteSelectMonster.transform.position = select.transform.position;
			break;
		case SELECT_MODE.LEADER:
		case SELECT_MODE.SUB:
			this.selectMonsterStringID = selectIndex;
			// In LEADER and SUB the selection string is the slot number "0"–"3"; in MEMBER it is a
			// box key.
			int index = int.Parse(this.selectMonsterStringID);
			this.spriteSelectMonster.transform.position = this.partyIcon[index,this.partyID].transform.position;
			break;
		}
		
		// Grays each slot where placing the selected box monster would push the deck past
		// UserData.Cost.
		if(mode == SELECT_MODE.MEMBER){
			CharacterParameter selectParam = this.boxCtrl.Find(this.selectMonsterStringID);
			for(int member = 0;member < 4;member++){
				this.partyIcon[member,this.partyID].SetGrayOut(this.GetPartyCost(selectParam,member,this.partyID) > UserData.Cost);
			}
		}
		else if(this.isTutorial == false){
			for(int member = 0;member < 4;member++){
				this.partyIcon[member,this.partyID].SetGrayOut(false);
			}
		}
		
		this.selectMode = mode;
		this.UpdateMonsterBox(false);
		this.spriteSelectMonster.enabled = (this.selectMode != SELECT_MODE.NONE);
	}
	void UpdateMonsterBox(bool isPageZero = false){
		Debug.Log("Box Update");
		// Goes back to page 0 when isPageZero is set, otherwise stays on the box's current page.
		// Every slot icon then refreshes its sort strings.
		this.boxCtrl.UpdateList(isPageZero ? 0 : this.boxCtrl.page, 15, this.boxParent, this.gameObject, false, false, true);
		for(int party = 0;party < ConstGameData.MAX_DECK_COUNT;party++){
			for(int member = 0;member < 4;member++){
				this.partyIcon[member,party].InitSortStrList();
			}
		}
	}
	/// <summary>
	/// The cost label turns red when the total exceeds UserData.Cost; 42 against 40 gives
	/// "[ff4646]42[ffffff]/40". HP and each element's attack turn cyan above the Init snapshot and
	/// red below it; an initial 500 HP now at 450 gives "[ff4646]450".
	/// </summary>
	void UpdateInfomation(){
		for(int party = 0;party < ConstGameData.MAX_DECK_COUNT;party++){
			CharacterParameter[] cpary = this.GetPartyParam(party);
			this.partyStatusNow[party].SetParty(this.GetPartyParam(party));
			
			for(int member = 0;member < 4;member++){
				if(cpary[member] != null){
					this.partyIcon[member,party].IsViewFavoriteIcon(cpary[member].favorite);
				}
				else{
					this.partyIcon[member,party].IsViewFavoriteIcon(false);
				}
			}
			
			string costStr = string.Empty;
			if(this.partyStatusNow[party].sumCost > UserData.Cost){
				costStr += "[ff4646]";
			}
			costStr = costStr + this.partyStatusNow[party].sumCost + "[ffffff]/" + UserData.Cost;
			this.labelSumCost[party].text = costStr;
      
			// hp
			string hpStr = string.Empty;
			if(this.partyStatusNow[party].sumHP > this.partyStatusInit[party].sumHP){
				hpStr += "[46ffff]";
			}
			else if(this.partyStatusNow[party].sumHP < this.partyStatusInit[party].sumHP){
				hpStr += "[ff4646]";
			}
			hpStr += this.partyStatusNow[party].sumHP;
			this.labelSumHitPoint[party].text = hpStr;
      
			for(int type = 0;type < 6;type++){
				string atkStr = string.Empty;
				if(this.partyStatusNow[party].sumElementAttack[type] > this.partyStatusInit[party].sumElementAttack[type]){
					atkStr += "[46ffff]";
				}
				else if(this.partyStatusNow[party].sumElementAttack[type] < this.partyStatusInit[party].sumElementAttack[type]){
					atkStr += "[ff4646]";
				}
				atkStr += this.partyStatusNow[party].sumElementAttack[type];
				this.labelSumAtkPoint[type,party].text = atkStr;
			}
		}
	}

	/// <summary>
	/// "0"–"3" are slot taps and the named buttons are handled directly. Any other string is
	/// treated as a box icon key.
	/// </summary>
	void DiscButtonMessage(string str){
		switch (str) {
		case "BtnBack":
			// In INFO, back only destroys the detail window. In MEMBER it saves through the API,
			// and EndAPI closes the menu once the save succeeds.
			if(this.st == STATE.INFO){
				this.monsterDetailInfo = this.monsterDetailInfo.DestroyDetailInfo();
			}
			else if(this.st == STATE.MEMBER){
				this.ConnectPartyAPI(new Action(this.EndAPI));
			}
			break;
		case "BtnMemberClear":
			this.TapIconFlomEmpty();
			break;
		case "0":
		case "1":
		case "2":
		case "3":
			this.TapIconFlomParty(str);
			break;
		case "PartyIndexLeft":
			this.TapPartyIndexArrow(this.partyID - 1);
			break;
		case "PartyIndexRight":
			this.TapPartyIndexArrow(this.partyID + 1);
			break;
		default:
			this.TapIconFlomMosterBox(str);
			break;
		}
	}
	/// <summary>
	/// Only centres the strip on the target deck; partyID then follows the strip in LateUpdate.
	/// </summary>
	void TapPartyIndexArrow(int index){
		if(!this.isMovePartyWindow){
			return;
		}
		if(index == this.partyID || index < 0 || index >= ConstGameData.MAX_DECK_COUNT){
			return;
		}
		this.center.CenterOn(this.partyList[index]);
	}
	/// <summary>
	/// In MEMBER it cancels the selection. In SUB it empties the selected slot, while the index
	/// check keeps slot 0 filled. In LEADER or NONE it does nothing.
	/// </summary>
	void TapIconFlomEmpty(){
		if(!this.isInputPartyIcon){
			return;
		}
		if(this.selectMode == SELECT_MODE.MEMBER){
			this.SetSelectMode(SELECT_MODE.NONE);
		}
		else if(this.selectMode == SELECT_MODE.SUB){
			int index = int.Parse(this.selectMonsterStringID);
			if(index != 0){
				this.SetPartyParam(null,index,this.partyID);
			}
			this.SetSelectMode(SELECT_MODE.NONE,null);
		}
	}
	void TapIconFlomParty(string strIndex){
		if(!this.isInputPartyIcon){
			return;
		}
		int index = int.Parse(strIndex);
		switch (selectMode) {
		case SELECT_MODE.NONE:
			// The tutorial step ends on this tap, and the tapped slot is locked.
			if(this.isTutorial){
				Tutorial.instance.TutorialEnd();
				this.partyIcon[index,this.partyID].collider.enabled = false;
			}
			this.SetSelectMode((index == 0 ? SELECT_MODE.LEADER : SELECT_MODE.SUB),strIndex);
			break;
		case SELECT_MODE.LEADER:
			// With the leader selected, tapping another filled slot swaps the two members, tapping
			// the leader again cancels, and tapping an empty slot is ignored with the selection
			// kept.
			CharacterParameter cparam = this.GetPartyParam(index,this.partyID);
			if(cparam != null){
				int selectIndex = int.Parse(this.selectMonsterStringID);
				if(selectIndex == 0 && selectIndex != index){
					CharacterParameter swap = this.GetPartyParam(selectIndex,this.partyID);
					this.SetPartyParam(cparam,selectIndex,this.partyID);
					this.SetPartyParam(swap,index,this.partyID);
					this.SetSelectMode(SELECT_MODE.NONE,null);
				}
				else{
					this.SetSelectMode(SELECT_MODE.NONE);
				}
			}
			break;
		case SELECT_MODE.SUB:
			// With a sub slot selected, tapping another slot swaps them, except when an empty sub
			// would move into slot 0. Swaps inside one deck leave its cost unchanged, so no cost
			// check is made.
			int sIndex = int.Parse(this.selectMonsterStringID);
			if(sIndex != index){
				CharacterParameter sparam = this.GetPartyParam(sIndex,this.partyID);
				if(index == 0 && sparam == null){
					break;
				}
				this.SetPartyParam(this.GetPartyParam(index,this.partyID),sIndex,this.partyID);
				this.SetPartyParam(sparam,index,this.partyID);
				this.SetSelectMode(SELECT_MODE.NONE,null);
			}
			else{
				this.SetSelectMode(SELECT_MODE.NONE,null);
			}
			break;
		case SELECT_MODE.MEMBER:
			MonsterIconFunc boxIcon = this.boxCtrl.FindIcon(this.selectMonsterStringID);
			// The box monster is placed only if the resulting deck cost fits UserData.Cost;
			// otherwise the tap is ignored.
			int cost = this.GetPartyCost(boxIcon.Param,index,this.partyID);
			if(cost <= UserData.Cost){
				this.SetPartyParam(boxIcon.Param,index,this.partyID);
				this.SetSelectMode(SELECT_MODE.NONE,null);
			}
			break;
		default:break;
		}
	}
	void TapIconFlomMosterBox(string strIndex){
		if(!this.isInputPartyIcon){
			return;
		}
		// Boxに並ぶ各キャラに対応するMonsterIconFunc。
		MonsterIconFunc boxIcon = this.boxCtrl.FindIcon(strIndex);
		// Monsters already in the current deck can't be selected or placed from the box.
		if(UserData.myParty.GetInPartyIndex(boxIcon.Param,this.partyID) > -1){
			return;
		}
		switch (this.selectMode) {
		case SELECT_MODE.NONE:
			this.SetSelectMode(SELECT_MODE.MEMBER,strIndex);
			break;
		case SELECT_MODE.MEMBER:
			MonsterIconFunc selectIcon = this.boxCtrl.FindIcon(this.selectMonsterStringID);
			// Tapping the selected box monster again cancels, and tapping another one moves the
			// selection to it.
			if(boxIcon == selectIcon){
				this.SetSelectMode(SELECT_MODE.NONE);
			}
			else{
				this.SetSelectMode(SELECT_MODE.MEMBER,strIndex);
			}
			break;
		case SELECT_MODE.LEADER:
		case SELECT_MODE.SUB:
			int index = int.Parse(this.selectMonsterStringID);
			// Placement into the selected slot is checked against UserData.Cost, the same way as
			// in TapIconFlomParty.
			int cost = this.GetPartyCost(boxIcon.Param,index,this.partyID);
			if(cost <= UserData.Cost){
				this.SetPartyParam(boxIcon.Param,index,this.partyID);
				this.SetSelectMode(SELECT_MODE.NONE,null);
				if(this.isTutorial){
					Tutorial.instance.TutorialEnd();
				}
			}
			break;
		default:break;
		}
	}
	
	/// <summary>
	/// A numeric name refers to a party slot, and any other name is looked up in the box. The
	/// detail view opens only outside the tutorial and only for a found member.
	/// </summary>
	void DiscButtonWaitMessage(string other){
		if(!this.isInputPartyIcon){
			return;
		}
		if(!this.isTutorial){
			int index = 0;
			if(int.TryParse(other,out index)){
				this.detailSelectMonster = this.partyIcon[index,this.partyID].Param;
			}
			else{
				this.detailSelectMonster = this.boxCtrl.Find(other);
			}
			
			if(this.detailSelectMonster != null){
				this.SetState(STATE.INFO);
			}
		}
	}
	/// <summary>
	/// Returns to MEMBER, then refreshes the totals and the box.
	/// </summary>
	void ClosedMonsterDetailInfo(){
		this.SetState(STATE.MEMBER);
		this.UpdateInfomation();
		this.UpdateMonsterBox(false);
	}
	
	/// <summary>
	/// Nothing happens when isSort is false. After a sort the box is rebuilt, and any box selection
	/// is dropped.
	/// </summary>
	void CloseSortDialog(bool isSort){
		if(isSort){
			this.sortBtn.UpdateBtnLabel();
			this.UpdateMonsterBox();
			if(this.selectMode == SELECT_MODE.MEMBER){
				this.SetSelectMode(SELECT_MODE.NONE);
			}
		}
	}
	/// <summary>
	/// A page change drops any box selection and refreshes the sort strings on every slot icon.
	/// </summary>
	void PageSeekEvent(){
		if(this.selectMode == SELECT_MODE.MEMBER){
			this.SetSelectMode(SELECT_MODE.NONE);
		}
		for(int party = 0;party < ConstGameData.MAX_DECK_COUNT;party++){
			for(int member = 0;member < 4;member++){
				this.partyIcon[member,party].InitSortStrList();
			}
		}
	}
	
	bool inAPIConnect = false;
	Action apiEndEvent = null;
	/// <summary>
	/// Stores the current deck as deckIndex, so Init reopens on it. Sends the user id, an
	/// update_data JSON object with deck1–deck5 built from deckList[0..4] and leader_monster built
	/// from monsters[0], and the token if one is set. inAPIConnect is cleared again only by a
	/// successful callback.
	/// </summary>
	public void ConnectPartyAPI(Action endEvent){
		if(this.connect == null){
			this.connect = this.gameObject.AddComponent<protectWeb.PWWebConnect>();
		}
		this.apiEndEvent = endEvent;
		UserData.myParty.deckIndex = this.partyID;
		this.inAPIConnect = true;
		this.connect.Init(Constants.URLs.API.monster_edit_url);
		this.connect.AddCallBack(new protectWeb.PWEventDelegate(this,"CallbackAPI"));
		this.connect.AddForm("user_id",UserData.UserID.ToString());
		
		LitJson.JsonData setdata = new LitJson.JsonData();
        setdata["use_deck"] = UserData.myParty.post_use_deck;
		setdata["deck1"] = UserData.CreateCharacterListString(UserData.myParty.deckList[0]);
		setdata["deck2"] = UserData.CreateCharacterListString(UserData.myParty.deckList[1]);
		setdata["deck3"] = UserData.CreateCharacterListString(UserData.myParty.deckList[2]);
		setdata["deck4"] = UserData.CreateCharacterListString(UserData.myParty.deckList[3]);
		setdata["deck5"] = UserData.CreateCharacterListString(UserData.myParty.deckList[4]);
		setdata["leader_monster"] = UserData.CreateCharacterListString(UserData.myParty.monsters[0]);
		
		this.connect.AddForm("update_data",setdata.ToJson());
		if(!string.IsNullOrEmpty(SaveUser.Token))
			this.connect.AddForm("token",SaveUser.Token);
		this.connect.Check();
		this.connect.Connect();
	}	
	/// <summary>
	/// Only a transport success with error_code "0" applies the returned user status, then runs the
	/// end action once and clears it. Every failure shows a popup through ErrorCodeCheck and
	/// returns early, which leaves inAPIConnect set and apiEndEvent kept. Transport errors use code
	/// -1.
	/// </summary>
	void CallbackAPI(bool flg, object obj){
	  if(flg == true){
	    using(WWW wwwres = obj as WWW) {
			  if(string.IsNullOrEmpty(wwwres.error)){
			    Debug.Log(wwwres.text);
			    Dictionary<string,object> resDic = LitJsonMapper.ToDictionary(wwwres.text);
			
			    this.errorcode = resDic.GetSafeValue("error_code").ToString();
			    this.errortext = resDic.GetSafeValue("error_text").ToString();
			    
			    if(this.errorcode != "0"){
			    	ErrorCodeCheck.instance.DrawPopUp(int.Parse(this.errorcode),ref this.connect);
			    	return;
			    }
			
			    List<Dictionary<string,object>> loginData = resDic["user_status"] as List<Dictionary<string, object>>;
				UserData.SetUserDataWithDictonary(loginData[0],false);
			}else{
				ErrorCodeCheck.instance.DrawPopUp(-1,ref this.connect);
				return;
			}
	  	}
	  }else{
			ErrorCodeCheck.instance.DrawPopUp(-1,ref this.connect);
			return;
	  }
	  this.inAPIConnect = false;
		if(this.apiEndEvent != null){
			this.apiEndEvent();
			this.apiEndEvent = null;
		}
	}
	
	//飛び先UIメニュー
	void EndAPI(){
		// End action for the back button, so the menu closes only after a successful save.
		UIController.Instance.CloseMenu();
	}
}
