using UnityEngine;

/// <summary>
/// NGUIスクロールバーのスライス高さ補正クラス
/// </summary>
[RequireComponent(typeof(UISprite))]
public class NGUIScrollBarUISlicedHeightInitializer : MonoBehaviour
{
	//----------関数----------
	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake()
	{
		AdjustSprite(gameObject.GetComponent<UISprite>());
		//自身を破壊
		Destroy(this);
	}
	
	//----------public 関数----------
	/// <summary>
	/// NGUIのスライススプライトの高さを調整
	/// </summary>
	/// <param name="spSliced">スライススプライト</param>
	public static void AdjustSprite(UISprite spSliced)
	{
		// 640 x 960 (2:3)
		float TargetRatio = 1.5f;
		// Same ratio rule as the panel clip fix, so the bar and its panel grow by the same amount.
		float nowRatio = (float)Screen.height / Screen.width;
		
		//現在の比率がターゲットの比率より低ければ補正しない
		if(TargetRatio > nowRatio)
			return;
		
		//高さが2/3になったと仮定した場合の比率
		float dummyHeight = 720 * nowRatio / TargetRatio;
		
		//差分高さ
		float adjustHeight = dummyHeight - 720;
		// The fraction is dropped by the int cast, so 133.3 adds 133.
		if(adjustHeight > 0 && spSliced != null)
		{
			//差分高さが正の値なら調整
			spSliced.height += (int)adjustHeight;
		}
	}
}
