/*
 * Sets up a capsule toy play window's labels from a gacha index, a maximum play count and a
 * per-play point cost, then passes button presses to the menu manager along with the stored index.
 * InitWindow must run before DiscButtonMessage so the forwarded index matches the labels shown. It
 * also clears the character display, which InitDispChara can fill afterwards.
 */
using System;
using UnityEngine;


public class CapsuleToysPlayWindow : MonoBehaviour
{
	[SerializeField] private MenuCapsuleToysPlayManager menu;
	[SerializeField] private MenuCapsuleToysDispCharaManager dispCharaWindow;

	[SerializeField] private UILabel labelWindow;
	[SerializeField] private UILabel labelSingleButton;
	[SerializeField] private UILabel labelMultiButton;

	/// <summary>
	/// Set by InitWindow and sent with every button press; it stays 1 until InitWindow runs.
	/// </summary>
	private int ctIndex = 1;


	// 初期化
	public void InitWindow(int ctIndex, int playMaxNum, int usePoint)
	{
		this.ctIndex = ctIndex;
		// Total cost shown on the multi button for indexes other than 0 and 2, e.g. 5 plays at 30
		// points gives 150.
		int point = playMaxNum * usePoint;

		// テキスト設定
		string usePointType = string.Empty;
		// Any other index leaves the window label unchanged and usePointType empty.
		switch(ctIndex)
		{
		case 2:
			labelWindow.text = Localization.Localize("Gacha_crystal_mes");
			usePointType = Localization.Localize("Gacha_crystal_num");
			break;
		case 1:
			labelWindow.text = Localization.Localize("Gacha_friend_mes");
			usePointType = Localization.Localize("Gacha_friend_num");
			break;
		case 0:
			labelWindow.text = Localization.Localize("Gacha_tutorial_mes");
			usePointType = Localization.Localize("Gacha_crystal_num");
			break;
		}

		// Index 0 gets the single-play label even when playMaxNum is 0.
		if(playMaxNum > 0 || ctIndex == 0)
		{
			labelSingleButton.text = Localization.Localize("Btn_CapsuleToysNum").Replace("$1", "1") + string.Empty;			
			labelSingleButton.text += usePointType.Replace("$1", usePoint.ToString());
		}
		else if(ctIndex == 1)
		{
			// フレンド用ガチャかつフレンドが発見できていなければ友人紹介へ飛ばす
			labelSingleButton.text = Localization.Localize("Btn_Mission");
		}
		else
		{
			// クリスタルガチャかつ購入クリスタル回数が残っていなければ購入促進へ
			labelSingleButton.text = Localization.Localize("Btn_BuyCrystal");
		}

		if(ctIndex == 0)
		{
			// チュートリアルガチャ
			if(labelMultiButton != null)
			{
				labelMultiButton.text = string.Empty;
				labelMultiButton.transform.parent.gameObject.SetActive(false);
			}
		}
		else if(ctIndex == 2)
		{
			// Index 2 always offers 10 plays at ten times the cost, whatever playMaxNum is.
			labelMultiButton.text = Localization.Localize("Btn_CapsuleToysNum").Replace("$1", 10.ToString());
			labelMultiButton.text += usePointType.Replace("$1", (usePoint * 10).ToString());
			labelMultiButton.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			// The multi button needs at least 2 plays; 3 plays at 50 points shows 3 plays for 150.
			if(playMaxNum < 2)
			{
				// 求める数に達していなければなし
				labelMultiButton.text = string.Empty;
				labelMultiButton.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				labelMultiButton.text = Localization.Localize("Btn_CapsuleToysNum").Replace("$1", playMaxNum.ToString());
				labelMultiButton.text += usePointType.Replace("$1", point.ToString());
				labelMultiButton.transform.parent.gameObject.SetActive(true);
			}
		}

		dispCharaWindow.SetDefault(string.Empty);
	}

	public void InitDispChara(string detailString)
	{
		dispCharaWindow.SetDefault(detailString);
	}


	public void DiscButtonMessage(int index)
	{
		menu.CatchButtonMessage(ctIndex, index);
	}
}
