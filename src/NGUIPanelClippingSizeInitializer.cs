using UnityEngine;

/// <summary>
/// NGUIPanelクリッピング大きさ補正クラス
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class NGUIPanelClippingSizeInitializer : MonoBehaviour
{
	//----------関数----------
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		AdjustPanel(gameObject.GetComponent<UIPanel>());
		//自身を破壊
		Destroy(this);
	}
	
	//----------public 関数----------
	/// <summary>
	/// NGUIのパネルコンポーネントのクリッピングサイズを調整
	/// </summary>
	/// <param name="panel">パネル</param>
	public static void AdjustPanel(UIPanel panel)
	{
		// 640 x 960 (2:3)
		float TargetRatio = 1.5f;
		// Height over width, so a 640 x 960 portrait screen gives exactly 1.5.
		float nowRatio = (float)Screen.height / Screen.width;
		
		//現在の比率がターゲットの比率より低ければ補正しない
		if(TargetRatio > nowRatio)
			return;

		//高さが2/3になったと仮定した場合の比率
		float dummyHeight = 720 * nowRatio / TargetRatio;

		//差分高さ
		float adjustHeight = dummyHeight - 720;
		// Worked example: a 9:16 screen gives a ratio of about 1.78, so dummyHeight is 720 * 1.78
		// / 1.5 = 853 and the clip grows by 133.
		if(adjustHeight > 0)
		{
			//差分高さが正の値なら調整
			//上下に均等にずらす
			Vector4 clipRegion = panel.baseClipRegion;
			// Lowering the centre by half the growth keeps the top edge fixed and extends the clip
			// downward.
			clipRegion.y -= adjustHeight / 2;
			clipRegion.w += adjustHeight;
			panel.baseClipRegion = clipRegion;
		}
	}
}
