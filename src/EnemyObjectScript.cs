/*
 * Drives one enemy's on-screen display: the body sprite, HP bar and its base, the action countdown
 * label, a next marker, a drop sprite and three death lights. Awake looks up and stores the
 * children, SetDefault resets them and moves the enemy off-screen, and SetSpriteName sets up
 * sprites, sizes and depths for a size class. For the action and damage moves, the caller starts
 * them with SetActionMove or SetDamageMove and then calls ActionMoving or DamageMoving once per
 * frame. MoveStartEnemy and DeadMove instead take a frame value as an argument.
 */
using UnityEngine;

public class EnemyObjectScript : MonoBehaviour 
{
	private UISprite HPGaugeSprite;
	private UISprite HPGaugeBaseSprite;
	private UISprite EnemySpriteScript;
	private UISprite DropSpriteScript;
	private UILabel NumberScript;
	private UISprite DeadLightInSprite;
	private UISprite DeadLightOutSprite;
	private UISprite DeadLightOutLSprite;
	
	private GameObject EnemySpriteObject;
	private GameObject DropSpriteObject;
	private GameObject NumberSpriteObject;
	private GameObject NextSpriteObject;
	private GameObject HPGaugeSpriteObject;
	private GameObject HPGaugeBaseSpriteObject;
	private GameObject HPGaugeObjects;
	private GameObject DeadLightsObject;
	/// <summary>
	/// Frames left in the current action or damage move; both moves share it, so starting one
	/// overwrites the other.
	/// </summary>
	private int EffectTime;
	private int IsDrop;
	
	/// <summary>
	/// Either 960 or -960, chosen in SetDefault; MoveStartEnemy slides the body in from this side.
	/// </summary>
	private float StartEffectPos;
	
	private void Awake()
	{
		EnemySpriteObject = transform.FindChild("EnemySprite").gameObject;
		EnemySpriteScript = EnemySpriteObject.GetComponent<UISprite>();
		HPGaugeObjects = transform.FindChild("HPGaugeObjects").gameObject;
		HPGaugeSpriteObject = transform.FindChild("HPGaugeObjects/HPGaugeSprite").gameObject;
		HPGaugeSprite = HPGaugeSpriteObject.GetComponent<UISprite>();
		HPGaugeBaseSpriteObject = transform.FindChild("HPGaugeObjects/HPGaugeBaseSprite").gameObject;
		HPGaugeBaseSprite = HPGaugeBaseSpriteObject.GetComponent<UISprite>();
		// Moves the body far off-screen until SetDefault gives it a start position.
		EnemySpriteObject.transform.localPosition = new Vector3(-5000.0f,0.0f,0.0f);
		DropSpriteObject = transform.FindChild("DropSprite").gameObject;
		DropSpriteScript = DropSpriteObject.GetComponent<UISprite>();
		DropSpriteObject.SetActive(false);
		NumberSpriteObject = transform.FindChild("NumberLabelObject").gameObject;
		NumberScript = NumberSpriteObject.transform.FindChild("NumberLabel").gameObject.GetComponent<UILabel>();
		NumberSpriteObject.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		NextSpriteObject = transform.FindChild("NextSprite").gameObject;
		UISprite sprite = NextSpriteObject.GetComponent<UISprite>();
		NextSpriteObject.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		
		DeadLightsObject = transform.FindChild("DeadLights").gameObject;
		DeadLightInSprite = transform.FindChild("DeadLights/DeadLightInSprite").gameObject.GetComponent<UISprite>();
		DeadLightOutSprite = transform.FindChild("DeadLights/DeadLightOutSprite").gameObject.GetComponent<UISprite>();
		DeadLightOutLSprite = transform.FindChild("DeadLights/DeadLightOutLSprite").gameObject.GetComponent<UISprite>();
		DeadLightsObject.SetActive(false);
	}
	public void SetDefault()
	{
		// Random.Range with int arguments excludes the maximum, so Temp is 0 or 1 and each side
		// has equal odds.
		int Temp = Random.Range(0,2);
		if(Temp == 0)
		{
			StartEffectPos = 960.0f;
		}
		else
		{
			StartEffectPos = -960.0f;
		}
		EnemySpriteObject.transform.localPosition = new Vector3(StartEffectPos,0.0f,0.0f);
		// The whole enemy stays off-screen until SetPosition places it.
		gameObject.transform.localPosition = new Vector3(-5000.0f,-5000.0f,0.0f);
		gameObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		EnemySpriteObject.SetActive(false);
		DropSpriteObject.SetActive(false);
		NumberSpriteObject.SetActive(false);
		NextSpriteObject.SetActive(false);
		HPGaugeSpriteObject.SetActive(false);
		HPGaugeBaseSpriteObject.SetActive(false);
		DeadLightsObject.SetActive(false);
		
		// Restores the alpha, scale and drop transform that DeadMove changes, so the object can be
		// reused after a death.
		EnemySpriteScript.alpha = 1.0f;
		DeadLightInSprite.alpha = 1.0f;
		DeadLightOutSprite.alpha = 1.0f;
		DeadLightOutLSprite.alpha = 1.0f;
		DeadLightInSprite.transform.localScale = Vector3.zero;
		DeadLightOutSprite.transform.localScale = Vector3.zero;
		DeadLightOutLSprite.transform.localScale = Vector3.zero;
		DropSpriteObject.transform.localScale = Vector3.one;
		DropSpriteObject.transform.localPosition = Vector3.zero;
		DropSpriteObject.transform.localEulerAngles = Vector3.zero;
	}
	public void SetPosition(float newX , float newY)
	{
		gameObject.transform.localPosition = new Vector3(newX,newY,0);
	}
	public void SetSpriteName(string newSpriteName , int Depth , int newActionRemnantTurn , int newRare , UIAtlas atlas , int sizeID)
	{
		// Only the body is shown here; the bar, number and marker wait for ActionMoving's last
		// step or DispBarAndTrunNum.
		EnemySpriteObject.SetActive(true);
		DropSpriteObject.SetActive(false);
		NumberSpriteObject.SetActive(false);
		NextSpriteObject.SetActive(false);
		HPGaugeSpriteObject.SetActive(false);
		HPGaugeBaseSpriteObject.SetActive(false);
		EnemySpriteScript.atlas = atlas;
		EnemySpriteScript.spriteName = newSpriteName;
		int Widet = EnemySpriteScript.atlas.GetSprite(newSpriteName).width;
		int Height = EnemySpriteScript.atlas.GetSprite(newSpriteName).height;
		// Size class 0 forces 96x96 whatever the atlas holds; other classes use the atlas sprite's
		// own size.
		if(sizeID == 0)
		{
			Widet = 96;
			Height = 96;
		}
		EnemySpriteScript.width = Widet;
		EnemySpriteScript.height = Height;
		
		HPGaugeObjects.transform.localPosition = new Vector3(0.0f,-14.0f,0.0f);
		
		string size = "S";
		// 0 means S, 1 means M, and any other value, negatives included, means L.
		if(sizeID == 0)
		{
			size = "S";
		}
		else if(sizeID == 1)
		{
			size = "M";
		}
		else
		{
			size = "L";
		}
		HPGaugeSprite.spriteName = "hp_bar_" + size;
		int BarWidet = HPGaugeSprite.atlas.GetSprite(HPGaugeSprite.spriteName).width;
		int BarHeight = HPGaugeSprite.atlas.GetSprite(HPGaugeSprite.spriteName).height;
		HPGaugeSprite.width = BarWidet;
		HPGaugeSprite.height = BarHeight;
		HPGaugeSprite.depth = Depth + 17;
		
		HPGaugeBaseSprite.spriteName = "hp_gauge_" + size;
		// The base sprite's size is read from the bar sprite's atlas.
		int BarBasewidet = HPGaugeSprite.atlas.GetSprite(HPGaugeBaseSprite.spriteName).width;
		int BarBaseHeight = HPGaugeSprite.atlas.GetSprite(HPGaugeBaseSprite.spriteName).height;
		HPGaugeBaseSprite.width = BarBasewidet;
		HPGaugeBaseSprite.height = BarBaseHeight;
		HPGaugeBaseSprite.depth = Depth + 16;
		
		// Depth order from back to front: drop at -5, body, next marker +10, gauge base +16, bar
		// +17, number +18, lights +20 to +22.
		DropSpriteScript.spriteName = "egg_lv" + newRare;
		DropSpriteScript.depth = Depth - 5;
		
		EnemySpriteScript.depth = Depth; 
		NumberScript.depth = Depth + 18; 
		NumberScript.text = ""+newActionRemnantTurn;
		UISprite NextScript = NextSpriteObject.GetComponent<UISprite>();
		NextScript.depth = Depth + 10;
		// The number and marker move further left with larger size classes, and the marker always
		// sits 10 units left of the number.
		if(sizeID == 0)
		{
			NumberSpriteObject.transform.localPosition = new Vector3(0,0,0);
			NextSpriteObject.transform.localPosition = new Vector3(-10,0,0);
		}
		else if(sizeID == 1)
		{
			NumberSpriteObject.transform.localPosition = new Vector3(-30,0,0);
			NextSpriteObject.transform.localPosition = new Vector3(-40,0,0);
		}
		else
		{
			NumberSpriteObject.transform.localPosition = new Vector3(-185,0,0);
			NextSpriteObject.transform.localPosition = new Vector3(-195,0,0);
		}
		
		DeadLightInSprite.depth = Depth + 20;
		DeadLightOutSprite.depth = Depth + 21;
		DeadLightOutLSprite.depth = Depth + 22;
		
		float LightPosY = 0.0f;
		
		// The death lights sit higher for larger size classes: 48, 80 or 121 units above the
		// enemy's origin.
		if(sizeID == 0)
		{
			LightPosY = 48.0f;
		}
		else if(sizeID == 1)
		{
			LightPosY = 80.0f;
		}
		else
		{
			LightPosY = 121.0f;
		}
		transform.FindChild("DeadLights").localPosition = new Vector3(0.0f,LightPosY,0.0f);
	}
	public void SetActionRemnantTurn(int newActionRemnantTurn)
	{
		// This puts the number at depth +18, above the gauge's +17, matching the +18 set in
		// SetSpriteName.
		NumberScript.depth = EnemySpriteScript.depth + 18;
		NumberScript.text = ""+newActionRemnantTurn;
	}
	
	private void SetDead()
	{
		// A value of 0, or any value other than 1, leaves the drop hidden.
		if(0 == IsDrop)
		{
			return;
		}
		if(IsDrop == 1)
		{
			DropSpriteObject.SetActive(true);
		}
	}
	/// <summary>
	/// Draws one frame of the death sequence for the given selfTime, and every call hides the body
	/// and overlays. A value of 18 shows the drop if flagged and clears the outer lights. Values
	/// above 18 animate the lights, and values below 18 animate the drop.
	/// </summary>
	public void DeadMove(int selfTime)
	{
		NumberSpriteObject.SetActive(false);
		NextSpriteObject.SetActive(false);
		EnemySpriteObject.SetActive(false);
		HPGaugeSpriteObject.SetActive(false);
		HPGaugeBaseSpriteObject.SetActive(false);
		if(selfTime == 18)
		{
			SetDead();
			DeadLightOutSprite.transform.localScale = Vector3.zero;
			DeadLightOutSprite.alpha = 0.0f;
			DeadLightOutLSprite.transform.localScale = Vector3.zero;
			DeadLightOutLSprite.alpha = 0.0f;
		}
		else if(selfTime > 18)
		{
			DeadLightsObject.SetActive(true);
			// Inner light: scale is zero until 27, then cos(7.5 degrees x (selfTime - 27)), which
			// is 1 at 27 and 0 at 39. Its alpha is set only below 33, for example sin(75 degrees),
			// about 0.97, at 32.
			if(selfTime <= 39)
			{
				if(selfTime >= 27)
				{
					float PlusValueS = Mathf.Cos(90.0f * (selfTime - 27) / 12 / 180.0f * Mathf.PI);
					DeadLightInSprite.transform.localScale = new Vector3(PlusValueS,PlusValueS,1.0f);
				}
				else
				{
					DeadLightInSprite.transform.localScale = Vector3.zero;
				}
				
				if(selfTime < 33)
				{
					float PlusAlpha = Mathf.Sin(90.0f * (selfTime - 27) / 6 / 180.0f * Mathf.PI);
					DeadLightInSprite.alpha = PlusAlpha;
				}
			}
			
			// Outer light: scale is cos(6 degrees x (selfTime - 18)), about 0.99 at 19 and about
			// 0.10 at 32. Alpha is sin(90 degrees x (selfTime - 18) / 7), about 0.22 at 19, and
			// stays at 1 from 25. From 33 on the light is hidden.
			if(selfTime < 33)
			{
				float PlusValueS = Mathf.Cos(90.0f * (selfTime - 18) / 15 / 180.0f * Mathf.PI);
				DeadLightOutSprite.transform.localScale = new Vector3(PlusValueS,PlusValueS,1.0f);
				
				if(selfTime >= 25)
				{
					DeadLightOutSprite.alpha = 1.0f;
				}
				else if(selfTime < 25)
				{
					float PlusAlpha = Mathf.Sin(90.0f * (selfTime - 18) / 7 / 180.0f * Mathf.PI);
					DeadLightOutSprite.alpha = PlusAlpha;
				}
			}
			else
			{
				DeadLightOutSprite.transform.localScale = Vector3.zero;
				DeadLightOutSprite.alpha = 0.0f;
			}
			
			// The second outer light uses the same curves shifted by 6: scale 1 at 24 and about
			// 0.10 at 38, alpha 1 from 31, hidden from 39.
			if(selfTime < 39)
			{
				float PlusValueS = Mathf.Cos(90.0f * (selfTime - 24) / 15 / 180.0f * Mathf.PI);
				DeadLightOutLSprite.transform.localScale = new Vector3(PlusValueS,PlusValueS,1.0f);
				
				if(selfTime >= 31)
				{
					DeadLightOutLSprite.alpha = 1.0f;
				}
				else if(selfTime < 31)
				{
					float PlusAlpha = Mathf.Sin(90.0f * (selfTime - 24) / 7 / 180.0f * Mathf.PI);
					DeadLightOutLSprite.alpha = PlusAlpha;
				}
			}
			else
			{
				DeadLightOutLSprite.transform.localScale = Vector3.zero;
				DeadLightOutLSprite.alpha = 0.0f;
			}
		}
		else
		{
			// Squashes the drop's Y scale: lowest at 0.5 on 15 and 0.75 on 14 and 16, back to 1 on
			// 10-12, then a smaller dip to 0.8 on 8. Frames 9 and 7 or below give 1.
			if(selfTime > 9)
			{
				if(selfTime > 15)
				{
					float SyukuValue = Mathf.Sin(90.0f * (selfTime - 15) / 3 / 180.0f * Mathf.PI);
					DropSpriteObject.transform.localScale = new Vector3(1.0f,(0.5f + (SyukuValue * 0.5f)),1.0f);
				}
				else if(selfTime > 12)
				{
					float SyukuValue = Mathf.Cos(90.0f * (selfTime - 12) / 3 / 180.0f * Mathf.PI);
					DropSpriteObject.transform.localScale = new Vector3(1.0f,(0.5f + (SyukuValue * 0.5f)),1.0f);
				}
				else
				{
					DropSpriteObject.transform.localScale = Vector3.one;
				}
			}
			else if(selfTime > 8)
			{
				float SyukuValue = Mathf.Sin(90.0f * (selfTime - 8) / 1 / 180.0f * Mathf.PI);
				DropSpriteObject.transform.localScale = new Vector3(1.0f,(0.8f + (SyukuValue * 0.2f)),1.0f);
			}
			else if(selfTime > 7)
			{
				float SyukuValue = Mathf.Cos(90.0f * (selfTime - 7) / 1 / 180.0f * Mathf.PI);
				DropSpriteObject.transform.localScale = new Vector3(1.0f,(0.8f + (SyukuValue * 0.2f)),1.0f);
			}
			else
			{
				DropSpriteObject.transform.localScale = Vector3.one;
			}
			
			
			// Hop: y = 100 x sin(30 degrees x (selfTime - 9)), which is 50 at 10 and 14 and peaks
			// at 100 on 12; 9 resets y to 0. From 15 to 17 the position is left unchanged.
			if(selfTime < 15)
			{
				if(selfTime > 9)
				{
					float Value = Mathf.Sin(180.0f * (selfTime - 9) / 6 / 180.0f * Mathf.PI);
					Value = Value * 100.0f;
					DropSpriteObject.transform.localPosition = new Vector3(0.0f,Value,0.0f);
				}
				else if(selfTime == 9)
				{
					DropSpriteObject.transform.localPosition = Vector3.zero;
				}
				
			}
			// Wobble below 5: the z rotation is 15 x sin(72 degrees x selfTime), about -14.3 at 4,
			// -8.8 at 3 and 8.8 at 2; at 1 it snaps back to 0.
			if(selfTime == 1)
			{
				DropSpriteObject.transform.localEulerAngles = Vector3.zero;
			}
			else if(selfTime < 5)
			{
				float Value = Mathf.Sin(360.0f * selfTime / 5 / 180.0f * Mathf.PI);
				Value = Value * 15.0f;
				DropSpriteObject.transform.localEulerAngles = new Vector3(0.0f , 0.0f , Value);
			}
			
		}
	}
	/// <summary>
	/// Must be set before DeadMove reaches 18, which is when SetDead reads it.
	/// </summary>
	public void SetDrop(int newValue)
	{
		IsDrop = newValue;
	}
	public void SetActive(bool newValue)
	{
		gameObject.SetActive(newValue);
	}
	public void SetDamageMove()
	{
		EffectTime = 10;
	}
	public void DamageMoving()
	{
		// The body shifts to alternate sides, following a sine curve plus 2 on odd frames.
		// EffectTime 9 gives -(6 sin 18 + 2), about -3.85, 8 gives about +3.53, and 5 gives the
		// largest shift, -8. At 0 or below the body returns to the centre.
		--EffectTime;
		if(EffectTime > 0)
		{
			int Effecttime2 = 10 - EffectTime;
			float SaveTime = Effecttime2 / 10.0f * 180.0f;
			float Value = Mathf.Sin(SaveTime  / 180.0f * Mathf.PI) * 6.0f + (EffectTime % 2) * 2;
			if(EffectTime % 2 == 1)
			{
				Value *= -1.0f;
			}
			EnemySpriteObject.transform.localPosition = new Vector3(0.0f + Value,0.0f,0.0f);
		}
		else
		{
			EnemySpriteObject.transform.localPosition = Vector3.zero;
		}
		
	}
	public void SetActionMove()
	{
		EffectTime = 18;
	}
	public void ActionMoving()
	{
		float y = 0.0f;
		--EffectTime;
		// Last six frames: y = -180 + 100 sin(30 degrees x EffectTime) + 30 x (6 - EffectTime),
		// going from -180 at 6 to 10 at 3 and 20 at 1. At 0 the body is recentred and the overlays
		// are shown.
		if(EffectTime <= 6)
		{
			if(EffectTime == 0)
			{
				EnemySpriteObject.transform.localPosition = Vector3.zero;
				NumberSpriteObject.SetActive(true);
				NextSpriteObject.SetActive(true);
				HPGaugeSpriteObject.SetActive(true);
				HPGaugeBaseSpriteObject.SetActive(true);
			}
			else
			{
				int AllTime = 6;
				int ViewTime = EffectTime;
				y = -180.0f + Mathf.Sin(180 * ViewTime / AllTime / 180.0f * Mathf.PI) * 100.0f + 180.0f * (AllTime - ViewTime) / AllTime ;
				EnemySpriteObject.transform.localPosition = new Vector3(0.0f,y,0.0f);
				NumberSpriteObject.SetActive(false);
				NextSpriteObject.SetActive(false);
				HPGaugeSpriteObject.SetActive(false);
				HPGaugeBaseSpriteObject.SetActive(false);
			}
		}
		else
		{
			// First twelve frames (EffectTime 17 down to 7): y = 100 sin(15 degrees x (EffectTime
			// - 6)) - 15 x (18 - EffectTime), with exact whole-number angles. 17 gives about 10.9,
			// 12 gives 10, and 7 gives about -139, heading toward the -180 where the next phase
			// starts.
			int AllTime = 18 - 6;
			int ViewTime = EffectTime - 6;
			int Angle = 180 * ViewTime / AllTime;
			y = Mathf.Sin(Angle / 180.0f * Mathf.PI) * 100.0f - 180 * (AllTime - ViewTime) / AllTime ;
			EnemySpriteObject.transform.localPosition = new Vector3(0.0f,y,0.0f);
			NumberSpriteObject.SetActive(false);
			NextSpriteObject.SetActive(false);
			HPGaugeSpriteObject.SetActive(false);
			HPGaugeBaseSpriteObject.SetActive(false);
		}
	}
	/// <summary>
	/// NGUI fill fraction: 1 draws the whole bar and 0 draws none of it.
	/// </summary>
	public void SetHPGauge(float newValue)
	{
		HPGaugeSprite.fillAmount = newValue;
	}
	public void MoveStartEnemy(int time)
	{
		// x = StartEffectPos x (1 - cos(6 degrees x time)): time 0 gives the centre, 15 gives plus
		// or minus 960, and 5 gives about plus or minus 129, so counting time down to 0 slides the
		// body in.
		float AllTime = StartEffectPos;
		float ViewTime = 1.0f - Mathf.Cos(90.0f * (time / 15.0f) / 180.0f * Mathf.PI);
		ViewTime *= AllTime;
		EnemySpriteObject.transform.localPosition = new Vector3(ViewTime,0,0);
	}
	public void DispBarAndTrunNum()
	{
		NumberSpriteObject.SetActive(true);
		NextSpriteObject.SetActive(true);
		HPGaugeSpriteObject.SetActive(true);
		HPGaugeBaseSpriteObject.SetActive(true);
	}
}
