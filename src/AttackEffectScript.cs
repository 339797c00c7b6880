/*
 * Plays one short battle effect on the child EffectSprite: a single attack, an all-target attack,
 * a status up or a status down. SetParam resets the state, picks sprite and atlas through
 * SetEffectSpriteName, starts an 11-frame countdown and runs the first frame at once. Update then
 * steps EffectMove each frame; EffectID chooses the motion routine, each driven by EffectTime/10.
 * When the countdown reaches 0 the sprite is hidden.
 */
using UnityEngine;

public class AttackEffectScript : MonoBehaviour
{
	UISprite EffectSprite;
	private int EffectTime;
	//0:攻撃　単体,1:攻撃　全体,2:ステータスアップ,3:ステータスダウン
	private int EffectID;
	private int Element;
	
	//エフェクトの横幅
	private float EffectWidth;
	
	private void Awake ()
	{
		// Needs a child named EffectSprite; SetDefault keeps it hidden until SetParam.
		EffectSprite = base.transform.FindChild("EffectSprite").GetComponent<UISprite>();
		SetDefault();
	}
	private void SetDefault ()
	{
		EffectTime = 0;
		EffectID = 0;
		Element = 0;
		EffectSprite.gameObject.SetActive(false);
		EffectSprite.alpha = 1.0f;
		EffectSprite.transform.localScale = Vector3.one;
		EffectSprite.transform.localPosition = Vector3.zero;
		EffectSprite.depth = 9002;
		
		EffectWidth = 0.0f;
	}
	
	private void Update ()
	{
		EffectMove();
	}
	
	private void EffectMove ()
	{
		// The countdown drops before the motion runs, so routines see 10 down to 0 and hide the
		// sprite at 0. IDs outside 0 to 3 only count down.
		if (EffectTime > 0) {
			EffectTime--;
			
			switch (EffectID) {
			case 0:
				AttackOneMove();
				break;
			case 1:
				AttackAllMove();
				break;
			case 2:
				UPDOWNMove();
				break;
			case 3:
				UPDOWNMove();
				break;
			}
		}
		
	}
	//攻撃単体のエフェクト
	private void AttackOneMove ()
	{
		if (EffectTime == 0) {
			EffectSprite.gameObject.SetActive(false);
		} else {
			// Scale is cos(90°*EffectTime/10): 0 at 10, about 0.71 at 5, about 0.99 at 1, so the
			// sprite grows to full size.
			EffectSprite.transform.localScale = Vector3.one * Mathf.Cos(90.0f * (EffectTime/10.0f)/180f*Mathf.PI);
			
			// The last two visible frames fade to alpha 0.5, then 0.25.
			if (EffectTime < 3) {
				EffectSprite.alpha = EffectTime/4.0f;
			}
		}
	}//private void AttackOneMove ()
	//攻撃全体のエフェクト
	private void AttackAllMove ()
	{
		if (EffectTime == 0) {
			EffectSprite.gameObject.SetActive(false);
		} else {
			//距離
			float MoveDistance = (EffectWidth+480.0f)*(EffectTime/10.0f);
			// x = -(w+480)/2 + (w+480)*t/10; with width 120, t=10 gives 300, t=5 gives 0, t=1
			// gives -240, so it sweeps right to left.
			EffectSprite.transform.localPosition = new Vector3(-(EffectWidth+480.0f)/2.0f+MoveDistance, 0, 0);
		}
	}
	//ステータスアップとダウンのエフェクト
	private void UPDOWNMove ()
	{
		if (EffectTime == 0) {
			EffectSprite.gameObject.SetActive(false);
		} else {
			//アルファの番地
			float AlphaNumber = 180.0f*(EffectTime/10.0f);
			// Alpha is sin(180°*t/10): 0 at 10, 1 at 5, then back down, so the aura fades in and
			// then out.
			EffectSprite.alpha = Mathf.Sin(AlphaNumber/180f*Mathf.PI);
			
		}
	}
	
	
	public void SetParam (int newEffectID, int newElement)
	{
		SetDefault();
		// Set to 11 because EffectMove below brings it to 10, so the first frame shows at once.
		EffectTime = 11;
		EffectID = newEffectID;
		Element = newElement;
		SetEffectSpriteName();
		EffectSprite.gameObject.SetActive(true);
		EffectMove();
	}
	
	/// <summary>
	/// PARAMによって変わる画像を貼るメソッド
	/// </summary>
	private void SetEffectSpriteName ()
	{
		switch (EffectID) {
		case 0:
			EffectSprite.spriteName = "attack_single_";              //攻撃のエフェクト
			break;
		case 1:
			EffectSprite.spriteName = "attack_all_";
			break;
		case 2:
			EffectSprite.spriteName = "status_up_aura";
			break;
		case 3:
			EffectSprite.spriteName = "status_down_aura";
			break;
		}
		// Attack IDs add the element number to the name, e.g. element 2 gives "attack_single_2";
		// aura names stay fixed and use another atlas.
		if (EffectID <= 1) {
			EffectSprite.atlas = FieldAndBattle.AtlasData.Single.GetInFrontAtlas();
			EffectSprite.spriteName += Element;
		} else {
			EffectSprite.atlas = FieldAndBattle.AtlasData.Single.GetTransparentColorAtlas();
		}
		
		
		// The size comes from the atlas entry; AttackAllMove uses this width to set how far the
		// sprite travels.
		int addWidth = EffectSprite.atlas.GetSprite(EffectSprite.spriteName).width;
		int addHeight = EffectSprite.atlas.GetSprite(EffectSprite.spriteName).height;
		//横幅の代入
		EffectWidth = addWidth;
		EffectSprite.width = addWidth;
		EffectSprite.height = addHeight;
	}
}
