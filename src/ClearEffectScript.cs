/*
 * Plays a stage-clear effect from a countdown the caller passes in, going from 90 down to 0. The
 * parts are a stamp that shrinks in, CLEAR text that pops in, an overlay sprite that fades, two
 * rotating lines and a particle emitter sweeping sideways. MoveClearEffect hands the same Time to
 * each part's routine, and each routine acts only inside its own START and END window from the
 * constants below, so the windows overlap. Awake caches the children by name, StartClearEffect
 * hides them all, and the object deactivates itself at 0.
 */
using UnityEngine;

public class ClearEffectScript : MonoBehaviour
{
	GameObject ClearParticleObject;
	UISprite ClearStringSprite;
	//「CLEAR」のスプライト
	UISprite ClearStringAddSprite;
	//「CLEAR2」のスプライト
	UISprite ClearStampSprite;
	//クリアのスタンプのスプライト
	UISprite ClearLineBeforeSprite;
	//クリアの線の前スプライト
	UISprite ClearLineAfterSprite;
	//クリアの線の後スプライト
	ParticleSystem ClearParticleSystem;
	const int PARTICLE_MOVE_START = 66;
	const int PARTICLE_MOVE_END = 30;
	const int STAMP_MOVE_START = 90;
	const int STAMP_MOVE_END = 84;
	const int STRING_APPEAR_START = 84;
	const int STRING_APPEAR_END = 81;
	const int STRING_ADD_FADEOUT_START = 81;
	const int STRING_ADD_FADEOUT_END = 72;
	const int LINE_BEFORE_MOVE_START = 87;
	const int LINE_BEFORE_MOVE_END = 57;
	const int LINE_BEFORE_FADEOUT_START = 80;
	const int LINE_BEFORE_FADEOUT_END = 57;
	const int LINE_AFTER_MOVE_START = 81;
	const int LINE_AFTER_MOVE_END = 51;
	const int LINE_AFTER_FADEOUT_START = 74;
	const int LINE_AFTER_FADEOUT_END = 51;
	
	private void Awake ()
	{
		Debug.Log(" ClearEffectScript Awake()");
		ClearParticleObject = base.transform.FindChild("particle_clear").gameObject;
		ClearStringSprite = base.transform.FindChild("ClearStringSprite").gameObject.GetComponent<UISprite>();
		ClearStringAddSprite = base.transform.FindChild("ClearStringAddSprite").gameObject.GetComponent<UISprite>();
		ClearStampSprite = base.transform.FindChild("ClearStampSprite").gameObject.GetComponent<UISprite>();
		ClearLineBeforeSprite = base.transform.FindChild("ClearLineBeforeSprite").gameObject.GetComponent<UISprite>();
		ClearLineAfterSprite = base.transform.FindChild("ClearLineAfterSprite").gameObject.GetComponent<UISprite>();
		
		ClearParticleSystem = ClearParticleObject.GetComponent<ParticleSystem>();
		
		// Higher depth draws on top, so the lines cover the text and the text covers the stamp.
		ClearStampSprite.depth = 9002;
		ClearStringSprite.depth = 9003;
		ClearStringAddSprite.depth = 9004;
		ClearLineBeforeSprite.depth = 9006;
		ClearLineAfterSprite.depth = 9005;
	}
	
	public void SetDefault ()
	{
		ClearParticleObject.SetActive(false);
		ClearStringSprite.gameObject.SetActive(false);
		ClearStringAddSprite.gameObject.SetActive(false);
		ClearStampSprite.gameObject.SetActive(false);
		ClearLineBeforeSprite.gameObject.SetActive(false);
		ClearLineAfterSprite.gameObject.SetActive(false);
		// Only the before-line alpha is zeroed here; MoveAfterLine sets the after-line alpha to 1
		// while Time is above 74.
		ClearLineBeforeSprite.alpha = 0;
	}
	
	public void StartClearEffect ()
	{
		SetDefault();
	}
	//クリア演出終了
	public void EndClearEffect ()
	{
		gameObject.SetActive(false);
	}
	
	public void MoveClearEffect (int Time)
	{
		MoveStamp(Time);
		MoveClearString(Time);
		MoveBeforeLine(Time);
		MoveAfterLine(Time);
		MoveParticle(Time);
		
		// EndClearEffect does the same deactivation for a caller that stops early.
		if (Time <= 0) {//クリア演出終了
			gameObject.SetActive(false);
		}
	}//public void MoveClearEffect (int Time)
	
	private void MoveStamp (int Time)
	{
		if (Time > STAMP_MOVE_END) {
			ClearStampSprite.gameObject.SetActive(true);
			// Scale is 1+sin(90°*(t-84)/6): 2 at 90, about 1.71 at 87, about 1.26 at 85, then
			// exactly 1 at 84.
			float Num = 90.0f*(Time - STAMP_MOVE_END)/((float)STAMP_MOVE_START - (float)STAMP_MOVE_END)/180*Mathf.PI;
			float Sin = Mathf.Sin(Num);
			
			ClearStampSprite.transform.localScale = new Vector3(1.0f + Sin, 1.0f + Sin, 1.0f);
		} else if (Time == STAMP_MOVE_END) {
			ClearStampSprite.transform.localScale = Vector3.one;
		}
	}//private void MoveStamp (int Time)
	
	private void MoveClearString (int Time)
	{
		// From 83 to 81 both text sprites grow with cos(90°*(t-81)/3): 0.5 at 83, about 0.87 at
		// 82, 1 at 81.
		if (Time < STRING_APPEAR_START) {
			if (Time >= STRING_ADD_FADEOUT_START) {
				ClearStringSprite.gameObject.SetActive(true);
				ClearStringAddSprite.gameObject.SetActive(true);
				float Num = 90.0f*(Time - STRING_ADD_FADEOUT_START)/((float)STRING_APPEAR_START - (float)STRING_ADD_FADEOUT_START)/180*Mathf.PI;
				float Cos = Mathf.Cos(Num);
				
				ClearStringSprite.transform.localScale = new Vector3(Cos, Cos, 1.0f);
				ClearStringAddSprite.transform.localScale = new Vector3(Cos, Cos, 1.0f);
			} else if (Time >= STRING_ADD_FADEOUT_END) {
				// From 81 to 72 the CLEAR2 layer's alpha is sin(90°*(t-72)/9): 1 at 81, about 0.64
				// at 76, 0 at 72.
				float Num = 90.0f*(Time - STRING_ADD_FADEOUT_END)/((float)STRING_ADD_FADEOUT_START - (float)STRING_ADD_FADEOUT_END)/180*Mathf.PI;
				float Sin = Mathf.Sin(Num);
				
				ClearStringAddSprite.alpha = Sin;
			}
		}
	}//private void MoveClearString (int Time)
	
	private void MoveBeforeLine (int Time)
	{
		if (Time <= LINE_BEFORE_MOVE_START) {
			if (Time >= LINE_BEFORE_MOVE_END) {
				ClearLineBeforeSprite.gameObject.SetActive(true);
				// From 87 to 57 scale is cos(90°*(t-57)/30)*1.5 and angle is 540°*(t-57)/30: at 87
				// scale 0 and 540°, at 72 about 1.06 and 270°, at 57 scale 1.5 and 0°, so the line
				// unwinds one and a half turns as it grows.
				float ScaleNum = 90.0f*(Time - LINE_BEFORE_MOVE_END)/((float)LINE_BEFORE_MOVE_START - (float)LINE_BEFORE_MOVE_END)/180*Mathf.PI;
				float Angle = 540.0f*(Time - LINE_BEFORE_MOVE_END)/((float)LINE_BEFORE_MOVE_START - (float)LINE_BEFORE_MOVE_END);
				float Scale = Mathf.Cos(ScaleNum)*1.5f;
				
				ClearLineBeforeSprite.transform.localScale = new Vector3(Scale, Scale, 1.0f);
				ClearLineBeforeSprite.transform.localEulerAngles = new Vector3(0, 0, Angle);
			}else{
				// Below 57 the line is hidden.
				ClearLineBeforeSprite.gameObject.SetActive(false);
			}
		}
		
		if (Time <= LINE_BEFORE_FADEOUT_START) {
			if (Time >= LINE_BEFORE_FADEOUT_END) {
				ClearLineBeforeSprite.gameObject.SetActive(true);
				// From 80 to 57 alpha is sin(90°*(t-57)/23), going from 1 to 0 so the line fades
				// out as it finishes growing; above 80 it stays 1.
				float AlphaNum = 90.0f*(Time - LINE_BEFORE_FADEOUT_END)/((float)LINE_BEFORE_FADEOUT_START - (float)LINE_BEFORE_FADEOUT_END)/180*Mathf.PI;
				
				ClearLineBeforeSprite.alpha = Mathf.Sin(AlphaNum)*1.0f;
			}
		} else {
			ClearLineBeforeSprite.alpha = 1.0f;
		}
	}//private void MoveBeforeLine (int Time)
	
	private void MoveAfterLine (int Time)
	{
		if (Time <= LINE_AFTER_MOVE_START) {
			if (Time >= LINE_AFTER_MOVE_END) {
				ClearLineAfterSprite.gameObject.SetActive(true);
				// Same motion as the before line, six frames later: 81 to 51, with scale 0 at 81
				// and 1.5 at 51.
				float ScaleNum = 90.0f*(Time - LINE_AFTER_MOVE_END)/((float)LINE_AFTER_MOVE_START - (float)LINE_AFTER_MOVE_END)/180*Mathf.PI;
				float Angle = 540.0f*(Time - LINE_AFTER_MOVE_END)/((float)LINE_AFTER_MOVE_START - (float)LINE_AFTER_MOVE_END);
				float Scale = Mathf.Cos(ScaleNum)*1.5f;
				
				ClearLineAfterSprite.transform.localScale = new Vector3(Scale, Scale, 1.0f);
				ClearLineAfterSprite.transform.localEulerAngles = new Vector3(0, 0, Angle);
			}else{
				ClearLineAfterSprite.gameObject.SetActive(false);
			}
		}
		
		if (Time <= LINE_AFTER_FADEOUT_START) {
			if (Time >= LINE_AFTER_FADEOUT_END) {
				ClearLineBeforeSprite.gameObject.SetActive(true);
				// Fades from 1 at 74 to 0 at 51.
				float AlphaNum = 90.0f*(Time - LINE_AFTER_FADEOUT_END)/((float)LINE_AFTER_FADEOUT_START - (float)LINE_AFTER_FADEOUT_END)/180*Mathf.PI;
				
				ClearLineAfterSprite.alpha = Mathf.Sin(AlphaNum)*1.0f;
			}
		} else {
			ClearLineAfterSprite.alpha = 1.0f;
		}
	}//private void MoveAfterLine (int Time)
	
	private void MoveParticle (int Time)
	{
		
		if (Time <= PARTICLE_MOVE_START) {
			if (Time >= PARTICLE_MOVE_END) {
				ClearParticleObject.SetActive(true);
				ClearParticleSystem.enableEmission = true;
				// From 66 to 30 x is cos(180°*(t-30)/36)*200+20: -180 at 66, 20 at 48, 220 at 30,
				// so the emitter sweeps left to right.
				float PositionNum = 180.0f*(Time - PARTICLE_MOVE_END)/((float)PARTICLE_MOVE_START - (float)PARTICLE_MOVE_END)/180*Mathf.PI;
				float PositionX = Mathf.Cos(PositionNum)*200.0f + 20.0f;
				
				ClearParticleObject.transform.localPosition = new Vector3(PositionX, ClearParticleObject.transform.localPosition.y, ClearParticleObject.transform.localPosition.z);
			}else{
				// Below 30 new emission stops but the object stays active, so particles already
				// emitted can play out.
				ClearParticleSystem.enableEmission = false;
			}
		}
	}//	private void MoveParticle (int Time)
}
