/*
 * Drives a boss-appearance effect from a countdown the caller passes in: a magic-circle sprite
 * that spins and shrinks into place, and a red screen fade that pulses. It holds no timer of its
 * own. The caller calls StartBossEffect, then calls MoveBossEffect with a falling value each
 * frame, and both sprites reset at 0. MagicSquareRotation is the only state kept between calls.
 */
using UnityEngine;

public class BossEffectObject : MonoBehaviour {
	
	UISprite MagicSquareSprite;
	//魔法陣スプライト
	UISprite FeedRedSprite;
	//背景の赤いフェード
	const int FEED_RED_START = 30;
	const int FEED_RED_END = 0;
	const int MAGICSQUARE_MOVE_START = 36;
	const int MAGICSQUARE_MOVE_END = 30;
	int MagicSquareRotation = 0;
	//魔法陣の回転具合
	
	private void Awake () {
		
		MagicSquareSprite = transform.FindChild("MagicSquareSprite").gameObject.GetComponent<UISprite>();
		FeedRedSprite = transform.FindChild("FeedRed").gameObject.GetComponent<UISprite>();
		MagicSquareSprite.depth = 9002;
		// The red fade has the higher depth, so it draws above the magic circle.
		FeedRedSprite.depth = 9003;
		
		SetDefault();
	}
	public void SetDefault () {
		MagicSquareSprite.gameObject.SetActive(false);
		FeedRedSprite.gameObject.SetActive(false);
		FeedRedSprite.alpha = 0;
		MagicSquareRotation = 0;
	}
	
	public void StartBossEffect()
	{
		SetDefault();
	}
	public void MoveBossEffect(int EffectTime)
	{
		if(EffectTime > FEED_RED_START)//最初は何もしない
		{
			FeedRedSprite.alpha = 0;
		}else if(EffectTime <= FEED_RED_END)
		{
			FeedRedSprite.alpha = 0;
			FeedRedSprite.gameObject.SetActive(false);
		}else{
			FeedRedSprite.gameObject.SetActive(true);
			// Alpha is sin(180°*t/30) for t from 29 to 1, peaking at 1 at t=15; t=25 gives sin
			// 150° = 0.5.
			float CalcNum = 180.0f*(EffectTime/((float)FEED_RED_START-(float)FEED_RED_END))/180*Mathf.PI;
			float AlphaNum = Mathf.Sin(CalcNum)*1.0f;
			
			FeedRedSprite.alpha = AlphaNum;
		}
		
		// From 36 down, the circle turns 10° per call and wraps at 360. While t is 30 to 36 its
		// scale is cos(90°*(t-30)/6): 0 at 36, about 0.87 at 32, 1 at 30, then it stays at 1.
		if(EffectTime <= MAGICSQUARE_MOVE_START)
		{
			MagicSquareRotation += 10;
			MagicSquareRotation %= 360;
			MagicSquareSprite.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, MagicSquareRotation);
			
			if(EffectTime >= MAGICSQUARE_MOVE_END)
			{
				MagicSquareSprite.gameObject.SetActive(true);
				float scaleAngle = 90*(EffectTime-MAGICSQUARE_MOVE_END)/((float)MAGICSQUARE_MOVE_START-(float)MAGICSQUARE_MOVE_END)/180*Mathf.PI;
				//Scale値
				float ScaleA = Mathf.Cos(scaleAngle);
				MagicSquareSprite.transform.localScale = new Vector3(ScaleA, ScaleA, 1.0f);
			}
		}
		// At 0 both sprites hide and rotation is zeroed, ready for another start.
		if(EffectTime <= 0)//演出終了
		{
			SetDefault();
		}
	}
}
