/*
 * Lists owned monsters so the player can choose an evolution base. Init clears both selections,
 * refills the list and locks paging and sorting during the tutorial. A list tap picks the base and
 * moves the owning manager to its confirm state, and the wait message opens the detail view.
 * SetMenuManager must be called before either message arrives, because both call the manager.
 */
using UnityEngine;

/// <summary>
/// Evolution画面の「進化元ベース選択」を管理するクラス
/// </summary>
public class EvolutionBaseSelectManager : MenuPageBase
{
	[SerializeField]
	private MonsterBoxListController	boxCtrl;			//候補ボックス

	[SerializeField]
	private UIPageSeekObject			pageSeekObj;		// ページめくりオブジェクト

	[SerializeField]
	private UILabel						labelHasNum;		// 所持数を表示するラベル

	[SerializeField]
	private SortBtn						sortBtn;			// ソートボタン

	[SerializeField]
	private UIScrollView				boxScrollView;		// スクロールビュー

	/// <summary>
	/// ベースにしているモンスター
	/// </summary>
	public CharacterParameter baseMonster{ get; private set; }

	/// <summary>
	/// 詳細表示用にしている候補のモンスター。タップ次第で変更できます
	/// </summary>
	public CharacterParameter detailSelectMonster{ get; set; }

	MenuMonsterEvolutionManager			manager;

	// 初期化
	void Start()
	{
		// Registers this object with the sort button so CloseSortDialog can be called when the
		// dialog closes.
		sortBtn.SetCloseMsgTarget( this.gameObject );
	}

	public override void Init ()
	{
		//ソートボタンを更新
		sortBtn.UpdateBtnLabel();

		//モンスター所持数表示を更新
		labelHasNum.text = UserData.GetMonsterList().Count + "/" + UserData.MaxMonster;

		baseMonster = null;
		detailSelectMonster = null;

		// 前にいたページを表示する。無ければ、０ページ目を表示する
		if( ! boxCtrl.UpdateList( boxCtrl.page, 20, boxScrollView, this.gameObject, true, false, false ) )
		{
			// Falls back to page 0 when the stored page can no longer be shown.
			boxCtrl.UpdateList( 0, 20, boxScrollView, this.gameObject, true, false, false );
		}

		// チュートリアル中かどうか
		if(MenuMonsterEvolutionManager.isTutorialFlag)
		{
			// ページめくりを無効にする
			pageSeekObj.SetDisable();

			// ソートボタンを無効化
			sortBtn.collider.enabled = false;
		}
		else
		{
			// ページめくりを有効にする
			pageSeekObj.SetEnable();

			// ソートボタンを有効化
			sortBtn.collider.enabled = true;
		}
	}

	public override void Close ()
	{
		boxCtrl.Close ();
		pageSeekObj.SetDisable();
	}

	/// <summary>
	/// メッセージ入口
	/// </summary>
	/// <param name="str"></param>
	public override void DiscButtonMessage(string str)
	{
		if(str.Contains("ListMonster_") == true)
		{
			//チュートリアル
			if(Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial(Tutorial.TutorialAcceptKey.t_EvolutionA))
			{
				Tutorial.instance.TutorialEnd();
			}

			CharacterParameter getParam = boxCtrl.Find(str);

			//進化のナンバーが0以上だったら、ベースとして設定できる
			if(getParam != null && getParam.evID >= 0)
			{
				baseMonster = boxCtrl.Find(str);

				manager.SetState_SelectConf();
			}
		}
	}

	/// <summary>
	/// モンスター詳細表示
	/// </summary>
	public override void DiscButtonWaitMessage (string str)
	{
		// チュートリアル中はモンスター詳細を開けなくする
		if(! MenuMonsterEvolutionManager.isTutorialFlag)
		{
			if(str.Contains("ListMonster_") == true)
			{
				detailSelectMonster = boxCtrl.Find(str);

				manager.SetState_Info();
			}
		}
	}

	/// <summary>
	/// ソートダイアログが閉じた時の処理
	/// </summary>
	/// <param name="isSort">並び順が変わったか</param>
	void CloseSortDialog (bool isSort)
	{
		// The list is reloaded from the first page only when the order actually changed.
		if( !isSort ) return;
		//ソートボタンを更新
		sortBtn.UpdateBtnLabel();
		//先頭ページから更新をかける
		boxCtrl.UpdateList( 0 );
	}

	/// <summary>
	/// 参照元のManager
	/// </summary>
	public void SetMenuManager(MenuMonsterEvolutionManager manager)
	{
		this.manager = manager;
	}
}
