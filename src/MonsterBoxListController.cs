/*
 * Keeps a fixed pool of 25 monster icons in a grid and shows one page of the user's monster list
 * in them, under whichever scroll view the caller passes. Awake creates the grid, the icons and a
 * hidden placeholder, remembers the starting parent and hides the object. UpdateList reparents,
 * pages and binds the icons, storing its arguments so UpdateList(int) can change pages with the
 * same settings; Close puts the object back under its starting parent. Multi-selection lives in
 * listSelectId as indexes into the whole user list, so it survives paging when isToggle is set.
 * Which icons are grayed out or tappable depends on the currently open menu and the active
 * tutorial step.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

public class MonsterBoxListController : MonoBehaviour
{
	/// <summary>
	/// Size of the icon pool; UpdateList clamps the page size to this value.
	/// </summary>
	public const int LIST_MAX_COUNT = 25;

	public int page { get; private set; }
	public int pageMax { get; private set; }
	public int listCount { get; private set; }

    private const int DEFAULT_TOGGLE_SELECT_MAX = 10;
	private int _toggleSelectMax = DEFAULT_TOGGLE_SELECT_MAX;
    private int convert_toggleSelectMax;
	/// <summary>
	/// Stored through AntiCheatConvert as a value plus a companion field, and decrypted from both
	/// on each read. Assign only through this setter, as Awake does, so the two fields stay
	/// consistent.
	/// </summary>
	public int toggleSelectMax
	{
		get
		{
            return AntiCheatConvert.ConvertIntDecryption(_toggleSelectMax, convert_toggleSelectMax);
		}
		set
		{
			_toggleSelectMax = value;
            AntiCheatConvert.ConvertIntEncryption(ref _toggleSelectMax, out convert_toggleSelectMax);
		}
	}

	public int toggleSelectCount { get { return listSelectId.Count; } }
	/// <summary>
	/// Maps selected indexes back to the current user list and skips any now out of range. Returns
	/// null, not an empty list, when nothing valid is selected.
	/// </summary>
	public List<CharacterParameter> toggleSelectParameter
	{
		get
		{
			var userList = UserData.GetMonsterList();
			if (listSelectId == null || userList == null)
			{
				return null;
			}

			List<CharacterParameter> list = null;
			for (int i = 0; i < listSelectId.Count; i++)
			{
				var index = listSelectId[i];
				if (index < 0 || index >= userList.Count) continue;
				if (list == null) list = new List<CharacterParameter>();
				list.Add(userList[index]);
			}
			return list;
		}
	}

	private List<MonsterIconFunc> monsterIcons;
	[SerializeField]
	private Object monsterIconPrefab;
	private Transform initParent;
	private UIGrid grid;
	private MonsterIconHide mih;
	private UIScrollView parent;
	private GameObject msgTarget;
	/// <summary>
	/// Placeholder that takes one grid slot when UpdateList is called with isEmpty.
	/// </summary>
	private GameObject objEmpty;

	private bool isPrice;
    private bool isToggle;
    private bool isEmpty;
    /// <summary>
    /// Absolute indexes (page * listCount + slot) into UserData.GetMonsterList(), kept in selection
    /// order. An icon's check number is its position here plus one.
    /// </summary>
    private List<int> listSelectId;

	private void OnEnable()
	{
		// Re-applies gray-out and tutorial gating to the visible slots each time the list is shown
		// again.
		for (int i = 0; i < listCount; i++)
		{
			CheckMonsterState(monsterIcons[i]);
		}

        TutorialCheck();
	}

	public bool ToggleCheck( bool value, MonsterIconFunc icon )
	{
		var index = monsterIcons.IndexOf(icon);
		if (index >= 0)
		{
			// Converts the slot to an absolute index; for example, slot 3 on page 2 with listCount
			// 25 becomes 53.
			var idBase = page * listCount;
			index += idBase;
			var id = listSelectId.IndexOf(index);

			if (value)
            {
                // A selection is added only while the count is under toggleSelectMax and the index
                // is not already present; the icon's number is the new count.
                if (listSelectId.Count < toggleSelectMax && id < 0)
                {
                    listSelectId.Add(index);
                    icon.IsViewCheckIcon(true, listSelectId.Count);
                    return true;
                }
			}
            else
            {
                if (id >= 0)
                {
                    listSelectId.Remove(index);
                    // Removing a selection shifts later ones down, so every visible icon is
                    // renumbered. For example, with [5, 9, 12], removing 9 changes 12's number
                    // from 3 to 2.
                    for (int i = 0; i < listCount; i++)
                    {
                        var listIndex = i + idBase;
                        listIndex = listSelectId.IndexOf(listIndex);
                        monsterIcons[i].IsViewCheckIcon(listIndex >= 0, listIndex + 1);
                    }
                    return true;
                }
			}
		}
		// False means nothing changed: the icon is not in the pool, the limit was reached, or the
		// state already matched.
		return false;
	}
	
	public void ToggleClear()
	{
		// Only the visible slots have their check icons hidden; icons on other pages are redrawn
		// by the next UpdateList.
		listSelectId.Clear();
        for (int i = 0; i < listCount; i++)
        {
            monsterIcons[i].IsViewCheckIcon(false, 0);
        }
	}

    public bool IsToggleList(MonsterIconFunc icon)
    {
		var index = monsterIcons.IndexOf(icon);
		if (index >= 0)
        {
			// Uses the same absolute-index rule as ToggleCheck.
			index += page * listCount;
			index = listSelectId.IndexOf(index);
			return index >= 0;
		}

        return false;
    }

	public bool UpdateList(int page, int listCount, UIScrollView parent, GameObject msgTarget, bool isPrice = false, bool isToggle = false, bool isEmpty = false )
	{
		// Without a target scroll view, nothing is changed.
		if (parent == null)
		{
			return false;
		}

		if (!gameObject.activeSelf) gameObject.SetActive(true);

		if (transform.parent != parent)
		{
			// 親とレイヤーを変更
			transform.parent = parent.transform;

			// On a layer change, every child, inactive ones included, takes the new parent's
			// layer.
			if( gameObject.layer != parent.gameObject.layer )
			{
				var children = GetComponentsInChildren<Transform>( true );
				for( int i = 0; i < children.Length; i++ )
				{
					children[i].gameObject.layer = parent.gameObject.layer;
				}
			}
			var pos = Vector3.zero;
			// Shifts the grid left by half a row; for example, with 85-wide cells and 5 per line,
			// x = 42.5 - 212.5 = -170.
			pos.x = grid.cellWidth * 0.5f - grid.cellWidth * grid.maxPerLine * 0.5f;
			transform.localPosition = pos;
		}

		var userList = UserData.GetMonsterList();

		if (userList == null) return false;

		// With isEmpty, one slot goes to the placeholder; the page size is then clamped to 1..25.
		if (isEmpty) listCount--;
		if (listCount < 1) listCount = 1;
		if (listCount > LIST_MAX_COUNT) listCount = LIST_MAX_COUNT;
		
		// Last page index by integer division; for example, 60 monsters with listCount 24 gives 59
		// / 24 = 2. With no monsters, -1 / listCount truncates to 0, so page 0 is still accepted
		// and shows no icons. A rejected page returns false after the reparenting above.
		pageMax = (userList.Count - 1) / listCount;

		// 範囲外なら終了
		if (page < 0 || page > pageMax) return false;
		// リスト数設定
		this.listCount = listCount;

		Debug.Log("listCount : " + listCount);

		var party = UserData.myParty;

		// The selection survives only when isToggle is true; any other call starts with an empty
		// selection.
		if (listSelectId == null) listSelectId = new List<int>();
		if( !isToggle ) listSelectId.Clear();
		var listIdBase = page * listCount;
        objEmpty.SetActive(isEmpty);
		// Walks the whole pool. Slots at or past listCount are cleared and hidden, slots past the
		// end of the user list are hidden, and the rest are bound to userList[page * listCount +
		// slot].
		for (int i = 0; i < LIST_MAX_COUNT; i++)
		{
			if (i >= listCount)
			{
				monsterIcons[i].Param = null;
				monsterIcons[i].gameObject.SetActive(false);
				continue;
			}

			var listId = i + listIdBase;
			if (listId < userList.Count)
			{
				monsterIcons[i].Param = userList[listId];

				// モンスター枠のタップイベント
				UIMultiEventButton event_tap = monsterIcons[i].GetComponent<UIMultiEventButton>();
				// The tap payload is the 1-based list position, and taps go to msgTarget.
				event_tap.pint_Tap = listId + 1;
				if (event_tap.eventTargetObject != msgTarget)
				{
					event_tap.eventTargetObject = msgTarget;
				}

				// 絵柄
				GameObject icon = monsterIcons[i].gameObject;
				MonsterSprite.ChangeIconSprite(ref icon, userList[listId], new Vector2(1.0f, 1.0f), false );

				// ブックマークのタップを殺す
				UIToggle toggle = icon.GetComponent<UIToggle>();
				if (toggle != null) toggle.enabled = false;

				UILabel label = icon.GetComponentInChildren<UILabel>();
				// The icon's label is shown only in price mode.
				if(label != null) label.enabled = isPrice;

				UISprite favorite = icon.transform.FindChild( "Favorite" ).GetComponent<UISprite>();
                favorite.enabled = userList[listId].favorite;


				// ドラック操作防止
				UIDragScrollView sv = icon.GetComponent<UIDragScrollView>();
				sv.scrollView = parent;
				// パーティチェック
				monsterIcons[i].SetCheckMark(party);
				// ソート文字列を初期化
				monsterIcons[i].InitSortStrList();
				// チェックマーク
                var index = listSelectId.IndexOf(listId);
                // Check marks show only in toggle mode, numbered by selection order.
                monsterIcons[i].IsViewCheckIcon( isToggle ? index >= 0 : false, index+1);

                monsterIcons[i].gameObject.SetActive(true);

				// Gray-out runs after binding because it reads the new Param.
				CheckMonsterState(monsterIcons[i]);
			}
			else
			{
				monsterIcons[i].gameObject.SetActive(false);
			}
		}

        TutorialCheck();

		// Scroll position and grid layout are reset after the set of active icons changes.
		parent.ResetPosition();

		grid.Reposition();

		if (mih != null)
		{
			mih.Init();
		}

		// Arguments are stored only on success, so UpdateList(int) replays the last successful
		// call.
		this.page = page;
		this.isPrice = isPrice;
        this.isToggle = isToggle;
		this.parent = parent;
		this.msgTarget = msgTarget;
        this.isEmpty = isEmpty;

		return true;
	}

	public bool UpdateList(int page)
	{
		// Adds back the slot the full overload removes for the placeholder; for example, a stored
		// 24 with isEmpty is passed as 25 and becomes 24 again.
		return UpdateList(page, isEmpty ? listCount + 1 : listCount, parent, msgTarget, isPrice, isToggle, isEmpty);
	}

	public void Close()
	{
		// Returns to the starting parent only if that parent is active in the hierarchy; otherwise
		// the object stays where it is, but it is hidden either way.
		if ((initParent != null) && (initParent.gameObject.activeInHierarchy == true))
		{
			transform.parent = initParent;
		}

		gameObject.SetActive(false);
	}

    /// <summary>
    /// アイコンからオブジェクトの名前を探り、パラメーターを返す
    /// </summary>
    /// <param name="objectName">オブジェクトネーム</param>
    /// <returns>パラメーター</returns>
    public CharacterParameter Find( string objectName )
    {
        if ( string.IsNullOrEmpty( objectName ) == false)
        {
            // Drops the 12-character "ListMonster_" prefix that CreateList gives icons; for
            // example, "ListMonster_07" becomes slot 7. A name shorter than 12 characters makes
            // Substring throw, and a non-numeric rest makes int.Parse throw.
            string subName = objectName.Substring(12);
            int id = int.Parse(subName);

            return monsterIcons[ id ].Param;
        }
        return null;
    }
    /// <summary>
	/// アイコンからオブジェクトの名前を探り、モンスターアイコンを返す
    /// </summary>
    /// <param name="objectName">オブジェクトネーム</param>
    /// <returns>パラメーター</returns>
    public MonsterIconFunc FindIcon(string objectName)
    {
        if (string.IsNullOrEmpty(objectName) == false)
        {
            // Same name parsing as Find, but returns the icon itself.
            string subName = objectName.Substring(12);
            int id = int.Parse(subName);

            return monsterIcons[id];
        }
        return null;
    }

	private void Awake()
	{
		// The grid must exist before CreateList, which parents icons to it and copies its layer.
		InitGrid();
		mih = GetComponent<MonsterIconHide>();

		listSelectId = new List<int>();
		// Goes through the setter so the encrypted pair is initialized.
		toggleSelectMax = DEFAULT_TOGGLE_SELECT_MAX;

		listCount = LIST_MAX_COUNT;
		CreateList();

		initParent = transform.parent;
		// The starting parent is recorded before hiding; the object stays inactive until
		// UpdateList activates it.
		gameObject.SetActive(false);
	}

	private void InitGrid()
	{
		grid = GetComponent<UIGrid>();
		if (grid == null)
		{
			// A grid added here uses five 85×80 cells per row and skips inactive children, so
			// hidden icons leave no gaps. An existing grid keeps its own settings.
			grid = gameObject.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Horizontal;
			grid.maxPerLine = 5;
			grid.cellWidth = 85;
			grid.cellHeight = 80;
			grid.animateSmoothly = false;
			grid.sorted = false;
			grid.hideInactive = true;
			grid.keepWithinPanel = false;
		}
	}

	private void CreateList()
	{
		if (monsterIcons == null)
		{
			monsterIcons = new List<MonsterIconFunc>();
		}
		else
		{
			monsterIcons.Clear();
		}

		// Created under the grid and left inactive until UpdateList turns it on with isEmpty.
		objEmpty = new GameObject( "_Empty" );
		objEmpty.transform.parent = grid.transform;
		objEmpty.transform.localScale = Vector3.one;
		objEmpty.layer = grid.gameObject.layer;
		objEmpty.SetActive(false);

		for (int i = 0; i < LIST_MAX_COUNT; i++ )
		{
			GameObject obj = Instantiate(monsterIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			// Names end in a two-digit slot number that Find and FindIcon parse back.
			obj.name = "ListMonster_" + i.ToString( "D2" );
			obj.transform.parent = grid.transform;
			obj.transform.localScale = Vector3.one;
			
			// 子オブジェクトのレイヤー情報を置き換える
			var children = obj.GetComponentsInChildren<Transform>( true );
			for( int j = 0; j < children.Length; j++ )
			{
				children[j].gameObject.layer = grid.gameObject.layer;
			}
			
			UIDragScrollView dsv = obj.GetComponent<UIDragScrollView>();
			// An icon lacking a drag component gets one here, because UpdateList sets its scroll
			// view without a null check.
			if (dsv == null)
			{
				dsv = obj.AddComponent<UIDragScrollView>();
			}
				
			monsterIcons.Add(obj.GetComponent<MonsterIconFunc>());
		}

		grid.Reposition();
	}

	/// <summary>
	/// 状態をチェックして再設定する
	/// </summary>
	/// <param name="icon"></param>
	private void CheckMonsterState( MonsterIconFunc icon )
	{
		// Icons without data are hidden, but the menu checks below still run.
		if( icon.Param == null ) icon.gameObject.SetActive( false );
		
		if (UIController.Instance.CurrentStringID == "MenuMonsterPartyEdit")
		{
			// パーティ編集
			var ctrl = UIController.Instance.currentSubCtrl as MenuMonsterPartyEditManager;
			if (ctrl != null)
			{
				// Grayed when the monster is already in a party. In LEADER or SUB mode it is also
				// grayed when adding it would push the party cost over UserData.Cost, with
				// selectMonsterStringID parsed as the member count.
				bool isParty = UserData.myParty.GetInPartyIndex(icon.Param, ctrl.partyID) > -1;	// どこかのパーティに入ってる

				if (!isParty)
				{
					// リーダー・サブなら判定を深める
					switch (ctrl.selectMode)
					{
						case MenuMonsterPartyEditManager.SELECT_MODE.LEADER:
						case MenuMonsterPartyEditManager.SELECT_MODE.SUB:
							int memberCount = int.Parse(ctrl.selectMonsterStringID);
							isParty |= ctrl.GetPartyCost(icon.Param, memberCount, ctrl.partyID) > UserData.Cost;	// コストオーバー
							break;
					}
				}
				icon.SetGrayOut(isParty);
			}
		}
		else if (UIController.Instance.CurrentStringID == "MenuMonsterBuildUp")
		{
			// 強化
			var ctrl = UIController.Instance.currentSubCtrl as MenuMonsterBuildUpManager;
			// While materials are being chosen, the base monster, favorites and party members are
			// grayed; otherwise, monsters already at levelMax are grayed.
			if (ctrl != null)
			{
				// 強化素材選んだ？
				if (ctrl.isMaterialSelect)
				{
					// 一応かぶらないように
					if (icon.Param != null)
					{
						bool isNoSelect = icon.Param == ctrl.baseMonster;	// スクロールでリストが飛ぶから必要だそうです
						isNoSelect	|= icon.Param.favorite;						// お気に入り
						isNoSelect	|= icon.isPartyMember;						// パーティメンバー
						icon.SetGrayOut(isNoSelect);
					}
				}
				else
				{
					// 最大レベルにしない
					if (icon.Param != null) icon.SetGrayOut(icon.Param.level >= icon.Param.levelMax);
				}
			}
		}
        else if (UIController.Instance.CurrentStringID == "MenuMonsterEvolution")
        {
            if (icon.Param != null)
            {
                // Monsters with evID -1 are grayed in the evolution menu.
                icon.SetGrayOut(icon.Param.evID == -1);
            }
        }
        else if (UIController.Instance.CurrentStringID == "MenuMonsterBox")
        {
            var ctrl = UIController.Instance.currentSubCtrl as MenuMonsterBoxManager;
            // During bundle sale, favorites and party members are grayed; otherwise, gray-out is
            // cleared.
            if (ctrl != null)
            {
                // 選択して送る
                if (ctrl.isBundleSale)
                {
                    if (icon.Param != null)
                    {
                        bool isOk = icon.Param.favorite;
                        isOk |= icon.isPartyMember;
                        icon.SetGrayOut(isOk);
                    }
                }
                else
                {
                    if (icon.Param != null) icon.SetGrayOut(false);
                }
            }
        }
    }

    /// <summary>
    /// Tutorial steps leave at most one slot tappable by turning colliders off and graying the
    /// rest. Outside those steps, colliders are switched back on, and gray-out is left as
    /// CheckMonsterState set it.
    /// </summary>
    private void TutorialCheck()
    {
        // チュートリアル
        if (UIController.Instance.CurrentStringID == "MenuMonsterPartyEdit")
        {
            // パーティ編集
            if (Tutorial.instance.IsCurrentTutorial("t_PartyEditA"))
            {
                for (int i = 0; i < listCount; i++)
                {
                    monsterIcons[i].collider.enabled = false;
                    monsterIcons[i].SetGrayOut(true);
                }
            }
            else if (Tutorial.instance.IsCurrentTutorial("t_PartyEditB"))
            {
                for (int i = 0; i < listCount; i++)
                {
                    // Compares the slot index with the last index of the whole list; for example,
                    // with 4 monsters only slot 3 stays tappable.
                    bool isEnabled = i == UserData.GetMonsterList().Count - 1;
                    monsterIcons[i].collider.enabled = isEnabled;
                    monsterIcons[i].SetGrayOut(!isEnabled);
                }
            }
            else
            {
                for (int i = 0; i < listCount; i++)
                {
                    monsterIcons[i].collider.enabled = true;
                }
            }
        }
        else if (UIController.Instance.CurrentStringID == "MenuMonsterBuildUp")
        {
            Debug.Log("MenuTuto : " + MenuMonsterBuildUpManager.isTutorial_Material);
            // チュートリアル
            if (MenuMonsterBuildUpManager.isTutorial_Base)
            {
                Debug.Log("tutorial base");
                for (int i = 0; i < listCount; i++)
                {
                    // The base-selection tutorial step allows only the first slot.
                    bool isEnabled = i == 0;
                    monsterIcons[i].collider.enabled = isEnabled;
                    monsterIcons[i].SetGrayOut(!isEnabled);
                }
            }
            else if (MenuMonsterBuildUpManager.isTutorial_Material)
            {
                Debug.Log("tutorial material");
                for (int i = 0; i < listCount; i++)
                {
                    bool isEnabled = i == UserData.GetMonsterList().Count - 1;
                    monsterIcons[i].collider.enabled = isEnabled;
                    monsterIcons[i].SetGrayOut(!isEnabled);
                }
            }
            else
            {
                for (int i = 0; i < listCount; i++)
                {
                    monsterIcons[i].collider.enabled = true;
                }
            }
        }
        else if (UIController.Instance.CurrentStringID == "MenuMonsterEvolution")
        {
            if (MenuMonsterEvolutionManager.isTutorialFlag)
            {
                for (int i = 0; i < listCount; i++)
                {
                    bool isEnabled = i == 0;
                    monsterIcons[i].collider.enabled = isEnabled;
                    monsterIcons[i].SetGrayOut(!isEnabled);
                }
            }
            else
            {
                for (int i = 0; i < listCount; i++)
                {
                    monsterIcons[i].collider.enabled = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < listCount; i++)
            {
                monsterIcons[i].collider.enabled = true;
            }
        }
    }
}
