/*
 * Sets up an evolution screen from one base monster: it shows the base and its level-1 evolved
 * form, shows each required material with how many are owned, and greys out slots and the start
 * button when stock or money falls short. Usable stock is counted over the user's whole monster
 * list, leaving out the base, favourites and party members. When the start button is pressed,
 * CreateMaterialList picks one owned monster per required ID into listMaterial before the manager
 * given through SetMenuManager starts the evolution. RemoveBoxToMaterialList or ClearMaterialList
 * later empties that list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EvolutionManager : MenuPageBase {
	// 進化前Icon
	[SerializeField]
	private MonsterIconFunc			iconBase;
	// 進化後Icon
	[SerializeField]
	private MonsterIconFunc			iconAfter;
	// 素材Icon
	[SerializeField]
	private MonsterIconFunc[]		iconMaterials;
	// 進化後HP・Atkラベル
	[SerializeField]
	private UILabel					labelAfterHP;
	[SerializeField]
	private UILabel					labelAfterAtk;
	// 進化前名称・HP・Atkラベル
	[SerializeField]
	private UILabel					labelBaseHP;
	[SerializeField]
	private UILabel					labelBaseAtk;
	[SerializeField]
	private UILabel					labelBaseName;
	// 合成費用ラベル
	[SerializeField]
	private UILabel					labelUsePrice;
	// 合成開始ボタン
	[SerializeField]
	private UIButton				buttonEvolution;

	// ポップアップビューワ
	private PopUPWindow				popUpWindow;
	// マネージャー保持
	private	MenuMonsterEvolutionManager manager;
	// 素材モンスターリスト
	public List<CharacterParameter> listMaterial{ get; private set; }
	// 進化後モンスター
	public CharacterParameter		afterMonster{ get { return iconAfter.Param; } }
	// 初期化
	public void Init(CharacterParameter baseParam) {
		// A null base returns at once and leaves every icon and label showing its previous
		// contents.
		if(baseParam == null) return;
		// 進化前モンスターパラメータ取得
		iconBase.Param = baseParam;
		// レベルを表示しつつ、VIT値の表示のみOFF
		iconBase.IsSortShow = false;
		iconBase.SetLabel("Lv."+baseParam.level);
		iconBase.SetLabelNumber(string.Empty);
		iconBase.SetCheckMark(UserData.myParty);
		// 進化前名称表示
		labelBaseName.text = baseParam.name;
		// 進化前HPとAtk表示
		labelBaseHP.text  = baseParam.hitpoint.ToString();
		labelBaseAtk.text = baseParam.atkpoint.ToString();
		// 進化後モンスターパラメータ
		iconAfter.Param = new CharacterParameter(baseParam.evID, 1);
		iconAfter.IsSortShow = false;
		iconAfter.SetLabel("Lv."+1);
		iconAfter.SetLabelNumber(string.Empty);
		// 進化後HPとAtk表示
		labelAfterHP.text  = iconAfter.Param.hitpoint.ToString();
		labelAfterAtk.text = iconAfter.Param.atkpoint.ToString();
		// 素材モンスターIconの取得・表示
		bool isEnabled = true;
		// Slots past the length of evIDs are hidden. Required IDs beyond the number of slots are
		// neither shown nor stock-checked here.
		for(int i = 0; i < iconMaterials.Length; i++) {
			if(i < baseParam.evIDs.Length) {
				iconMaterials[i].Param = new CharacterParameter(baseParam.evIDs[i], 1);
				iconMaterials[i].IsSortShow = false;
				// VIT値の表示はOFF
				iconMaterials[i].SetLabelNumber(string.Empty);
				// 素材モンスターの在庫確認
				int all, fav, party, stock;
				// 進化前・進化後は除外
				GetFindBoxCount(baseParam, baseParam.evIDs[i], out all, out fav, out party, out stock);
				// Repeated IDs need that many spare monsters: with evIDs {5,5,8}, ID 5 needs
				// someCount 2, so a stock of 1 greys both ID-5 slots.
				int someCount = GetSomeMaterialCount(baseParam.evIDs[i], baseParam.evIDs);
				if(stock < someCount) {
					iconMaterials[i].SetGrayOut(true);
					isEnabled = false;
				} else {
					iconMaterials[i].SetGrayOut(false);
				}
				// Shows every owned monster with that ID, including favourites, party members and
				// the base itself, so it can be higher than the usable stock that decides the
				// grey-out.
				iconMaterials[i].SetLabel(all.ToString());		// 在庫数でいーや

				iconMaterials[i].gameObject.SetActive(true);
			} else {
				iconMaterials[i].gameObject.SetActive(false);
			}
		}
		// 料金の計算
		long useMoney = baseParam.evMoney;
		// When user_rankID is 1 the cost is scaled by 0.7 and then truncated by the long cast. The
		// float 0.7 widened to double is slightly below 0.7, so 1000 becomes 699.
		if(SOLNERENDivination.user_rankID == 1) {
			useMoney = (long)(useMoney * (double)0.7f);
		}
		// Starting needs every shown material in stock and enough money. An unaffordable price
		// gets the red colour prefix.
		isEnabled = isEnabled && !(UserData.Money < useMoney);
		labelUsePrice.text = (UserData.Money >= useMoney ? "" : "[ff0000]") + useMoney.ToString();
		// 合成開始ボタンENABLE
		buttonEvolution.isEnabled = isEnabled;
		// The evolved icon is greyed whenever the start button is disabled.
		iconAfter.SetGrayOut(!isEnabled);
	}

	// 進化前・進化後以外で、素材モンスターのカウントを取る
	private void GetFindBoxCount(CharacterParameter baseParam, int index, out int countAll, out int countFavorite, out int countParty, out int countKeep) {
		// Each owned monster whose monsterID equals index adds to countAll. It is left out of
		// countKeep if it is the base, a favourite, or in the party. One monster can add to both
		// countFavorite and countParty.
		List<CharacterParameter> result = UserData.GetMonsterList();
		CharacterParameter[] party = UserData.myParty.monsters;
		countAll = 0;				// すべてのモンスター数
		countFavorite = 0;			// お気に入りモンスター数
		countParty = 0;				// 編成中モンスター数
		countKeep = 0;				// 素材対象になりえるモンスター在庫数
		// すべてのモンスターリストから、要素をカウント
		for(int i = 0; i < result.Count; i++) {
			if(result[i] == null) continue;
			// 素材にするモンスターと同じかどうか確認
			if(index == result[i].monsterID) {
				// すべてのIDと一致するモンスター数＋１
				countAll++;
				// 素材対象のモンスターかどうか調べる
				bool isHit = true;
				// Matching on no as well as on the reference also catches a separate copy of the
				// base monster's data.
				if(result[i] == baseParam || result[i].no == baseParam.no) {
					// 進化前モンスターと一致する場合
					isHit = false;
				}
				if(result[i].favorite) {
					// お気に入り数
					countFavorite++;
					// 素材対象から除く
					isHit = false;
				}
				if(UserData.myParty.GetInPartyIndex(result[i]) > -1) {
					// 編成中
					countParty++;
					// 素材対象から除く
					isHit = false;
				}
				if(isHit) {
					// 素材対象が見つかったらHIT数＋１
					countKeep++;
				}
			}
		}
		Debug.Log(" countAll : " + countAll );
		Debug.Log(" countFavorite : " + countFavorite );
		Debug.Log(" countParty : " + countParty );
		Debug.Log(" countKeep : " + countKeep );
	}

	/// <summary>
	/// Returns how many times index appears in evIds, e.g. 2 for index 5 in {5,5,8}.
	/// </summary>
	private int GetSomeMaterialCount(int index, int[] evIds) {
		int count = 0;
		for(int i = 0; i < evIds.Length; i++) {
			if(index == evIds[i]) count++;
		}
		return count;
	}

	// 素材モンスター在庫のボックス化（合成後に呼ぶ）
	public void RemoveBoxToMaterialList() {
		// Each picked material is removed from the user's stock before the list is emptied, so
		// this belongs after a finished evolution and ClearMaterialList after backing out.
		for(int i = 0; i < listMaterial.Count; i++) {
			UserData.RemoveStockList(listMaterial[i], true);
			listMaterial[i] = null;
		}
		listMaterial.Clear();
	}

	// 素材モンスター在庫リストのクリア（戻るボタン用）
	public void ClearMaterialList() {
		for(int i = 0; i < listMaterial.Count; i++) {
			listMaterial[i] = null;
		}
		listMaterial.Clear();
	}

	// メッセージ表示
	public override void DiscButtonMessage(string str) {
		switch(str) {
		case "BtnEvolution":		// 合成開始ボタン
			// Outside the tutorial the base must be at its max level, otherwise only the warning
			// popup appears. In the tutorial the level check is skipped.
			if(!MenuMonsterEvolutionManager.isTutorialFlag && iconBase.Param.level < iconBase.Param.levelMax) {
				// レベルが足りない
				popUpWindow = PopUPManager.Single.CreateWindow(transform.parent.gameObject, gameObject, 0, -400, string.Empty, Localization.Localize("MenuMonsterEV_NoLv"), Localization.Localize("Btn_Ok"), string.Empty, 1);
			} else {
				// まず、演出・呼び出し用素材モンスターリストを作って
				CreateMaterialList();

				// listMaterial has just been filled for both paths. The tutorial path ends the
				// tutorial and starts the tutorial evolution instead of calling ConnectAPI.
				if( MenuMonsterEvolutionManager.isTutorialFlag == true ) {
					Tutorial.instance.TutorialEnd(null);
					manager.StartEvolution_Tutorial();
				} else {
					// Evolution開始
					manager.ConnectAPI();
				}
			}
			break;
		}
	}

	private void PopButtonYes(string other) {
		// Both popup buttons only close the level warning, keeping whatever DestroyPopUP returns.
		if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
	}

	private void PopButtonNo(string other) {
		if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
	}

	// マネージャーのセット
	public void SetMenuManager(MenuMonsterEvolutionManager manager) {
		this.manager = manager;
	}

	// 素材リストの作成
	private void CreateMaterialList() {
		// 全モンスターリストから、要素に合致するものを探す
		List<CharacterParameter> result = UserData.GetMonsterList();
		CharacterParameter[] party = UserData.myParty.monsters;
		// Copies evIDs so that each entry, duplicates included, gets its own pick.
		List<int> indexList = new List<int>(iconBase.Param.evIDs);
		// 各要素１つづつのモンスターデータリスト生成
		if(listMaterial == null) listMaterial = new List<CharacterParameter>();
		else listMaterial.Clear();

		List<CharacterParameter> hitTemp = new List<CharacterParameter>();
		// すべてのモンスターリストから、要素をカウント
		for(int i = 0; i < indexList.Count; i++) {
			// Candidates are gathered afresh for each required ID.
			hitTemp.Clear();
			for(int j = 0; j < result.Count; j++) {
				if(result[j] == null) continue;
				// 素材にするモンスターと同じかどうか確認
				if(indexList[i] == result[j].monsterID) {
					// 進化前・進化後のmonsterは選ばれない
					if(result[j] == iconBase.Param || result[j].no == iconBase.Param.no) {
						continue;
					}
					// お気に入りのモンスターは選ばれない
					if(result[j].favorite) {
						continue;
					}
					// パーティ上のモンスターは選ばれない
					if(UserData.myParty.GetInPartyIndex(result[j]) > -1) {
						continue;
					}
					// 既に素材に選ばれたモンスターは追加されない
					if(listMaterial.IndexOf(result[j]) >= 0) {
						continue;
					}
					// 素材対象が見つかったら追加
					hitTemp.Add(result[j]);
				}
			}
			// An ID with no usable candidate adds nothing, so listMaterial can end up shorter than
			// evIDs.
			if(hitTemp.Count > 0) {
				// 要素に合致するモンスター群をレベルの低い順に並び替え、一番初めに見つけた基礎レベルの低いモンスターを素材に採用
				hitTemp.Sort((CharacterParameter a, CharacterParameter b) => a.level - b.level);
				listMaterial.Add(hitTemp[0]);
			}
		}
	}
}
