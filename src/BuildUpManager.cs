/*
 * Computes and shows the preview for strengthening a base monster with selected material monsters.
 * AddMaterial, RemoveMaterial and ClearMaterial change the selection through the box controller,
 * then UpdateInfo recomputes the gained experience and gold cost. It then simulates the resulting
 * level and refreshes the labels, both gauges and the build button. Init must run first, because
 * it sets the box controller that every path uses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モンスター強化
/// 強化情報管理クラス
/// </summary>
public class BuildUpManager : MonoBehaviour
{
	[SerializeField] UILabel labelNextExp;		//強化後の次のレベルまで
	[SerializeField] UILabel labelGetExp;		//取得経験値
	[SerializeField] UILabel labelLevel;		//レベル
	[SerializeField] UILabel labelUsePrice;		//消費ゴールド
	[SerializeField] UISlider sliderExpNow;		//現在の経験値ゲージ
	[SerializeField] UISlider sliderExpGet;		//取得経験値反映後のゲージ
	[SerializeField] UIButton buildButton;		//強化ボタン
	[SerializeField] MonsterIconFunc iconBaseMonster;	//ipod左上の情報を作るためのベースモンスターアイコン

	private MonsterBoxListController boxCtrl;

	/// <summary>
	/// 取得経験値
	/// </summary>
	public int get_exp{ get; private set; }

	/// <summary>
	/// 消費ゴールド
	/// </summary>
	public int use_price{ get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="param"></param>
	/// <param name="boxCtrl"></param>
	public void Init(CharacterParameter param, MonsterBoxListController boxCtrl)
	{
		iconBaseMonster.Param = param;
		this.boxCtrl = boxCtrl;

		//取得経験値クリア
		ClearMaterial();
	}

	/// <summary>
	/// 素材追加
	/// </summary>
	/// <param name="icon"></param>
	/// <returns></returns>
	public bool AddMaterial(MonsterIconFunc icon)
	{
		if( icon == null ) return false;

		//選択リストに追加
		if(boxCtrl.ToggleCheck(true, icon))
		{
			//経験値関係初期化
			UpdateInfo();
			return true;
		}
		return false;
	}

	public bool RemoveMaterial(MonsterIconFunc icon)
	{
		if( icon == null ) return false;

		if(boxCtrl.ToggleCheck(false, icon))
		{
			UpdateInfo();
			return true;
		}
		return false;
	}

	/// <summary>
	/// 素材クリア
	/// </summary>
	/// <returns></returns>
	public void ClearMaterial()
	{
		boxCtrl.ToggleClear();
		UpdateInfo();
	}

	/// <summary>
	/// 再計算
	/// </summary>
	private void UpdateInfo()
	{
		if( iconBaseMonster == null ) return;

		CharacterParameter param = iconBaseMonster.Param;
		List<CharacterParameter> select = boxCtrl.toggleSelectParameter;
		//取得経験値
		get_exp = MenuMonsterBuildUpManager.GetMaterialExp(param, select);
		int getExp = get_exp;
		//消費金額計算
		use_price = MenuMonsterBuildUpManager.GetBuildUpUseMoney(param, select == null? 0: select.Count);

		//強化後のレベルまでの数
		int nextExp = 0;
		int useExp = 0;
		int addLv = 0;

		//ラベル文字列設定

		if(param != null)
		{
			//レベルまでの経験値
			nextExp = param.GetNextLevelExp(param.level) - param.exp;
			useExp = nextExp;
			bool flag = false;

			do
			{
				if(nextExp <= getExp && getExp > 0)
				{
					addLv ++;
					getExp -= nextExp;
					nextExp = param.GetNextLevelExp(param.level + addLv);
				}
				else
				{
					flag = true;
				}

				// Clamps at the level cap and zeroes both amounts, so the labels below show 0
				// remaining.
				if(param.level + addLv >= param.levelMax)
				{
					 addLv = param.levelMax-param.level;
					getExp = 0;
					nextExp = 0;
					flag = true;
				}

			}while(! flag);

			if(addLv <= 0)
			{
				labelLevel.text = "Lv " + param.level + " / " + param.levelMax;
			}
			else
			{
				labelLevel.text = "Lv [FF0000]" + (param.level+addLv) + "[FFFFFF] / " + param.levelMax;
			}
		}

		// Zero means the cap was reached. Otherwise the remaining amount is the requirement minus
		// the surplus, for example 80 − 20 = 60.
		if(nextExp == 0)
		{
			labelNextExp.text = nextExp.ToString();
		}
		else
		{
			labelNextExp.text = (nextExp - getExp).ToString();
		}

		labelGetExp.text = get_exp.ToString();
		//消費ゴールド
		labelUsePrice.text = use_price.ToString();

		//経験値ゲージ取得
		float f = GetExpSliderValue(param);
		if(1 < f) f = 1f;
		if(f < 0) f = 0f;

		// An empty gauge is hidden rather than drawn at zero.
		if(f <= 0f)
		{
			sliderExpNow.value = f;
			sliderExpNow.gameObject.SetActive(false);
		}
		else
		{
			sliderExpNow.value = f;
			sliderExpNow.gameObject.SetActive(true);
		}

		f = 0;

		// The preview gauge is full at the cap or after any level gain. Otherwise it is (gained +
		// current) / current requirement, for example (20 + 30) / 100 = 0.5.
		if(nextExp == 0 && getExp == 0)
		{
			f = 1f;
		}
		else if(0 < getExp)
		{
			f = (float)(getExp + param.exp) / (float)(param.GetNextLevelExp(param.level));
		}
		
		if(1 < f || 0 < addLv) f = 1f;
		if(f < 0) f = 0f;

		if(f <= 0f)
		{
			sliderExpGet.value = f;
			sliderExpGet.gameObject.SetActive(false);
		}
		else
		{
			sliderExpGet.value = f;
			sliderExpGet.gameObject.SetActive(true);
		}

		//強化ボタン
		buildButton.isEnabled = (0 < (select == null? 0: select.Count)) && !(UserData.Money < use_price);
	}

	/// <summary>
	/// ゲージ描写設定
	/// </summary>
	public static float GetExpSliderValue(CharacterParameter param)
	{
		if (param == null)
		{
			return 0f;
		}

		float exp = (float)param.exp;
		float nextLevelExp = param.GetNextLevelExp(param.level);

		if (nextLevelExp == 0 || exp == 0)
		{
			return 0.0f;
		}

		return exp / nextLevelExp;
	}
}
