/*
 * Draws an enemy-attack damage number into a NumberObject child that already exists, then destroys
 * itself a few frames later. SetAttackDamage lays out digits the same way as DamageObjectScript
 * (units at x 0, each higher digit 28 units further left, then recentred), but it leaves the
 * number visible.
 */
using UnityEngine;

public class EnemyDamageObject : MonoBehaviour 
{
	private const float DAMAGE_NUMBERS_MARGIN = 28.0f;
	[HideInInspector]
	public GameObject m_NumberPrefab;
	[HideInInspector]
	public GameObject m_NumberObject;
	[HideInInspector]
	public int m_EffectTime;
	
	void Awake ()
	{
		m_NumberPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/NumberObject") as GameObject;
	}
	
	void Update ()
	{
		// SetEffectTime's 6 keeps the object for seven Update calls, and it is destroyed on the
		// eighth, at -1. Without that call m_EffectTime starts at 0, and the object is destroyed
		// on the second frame.
		if(m_EffectTime < 0)
		{
			Destroy(gameObject);
		}
		--m_EffectTime;
	}
	public void SetEffectTime()
	{
		m_EffectTime = 6;
	}
	public void SetAttackDamage(int newValue , int newWeak , float PositionX , float PositionY)
	{
		
		m_NumberObject = transform.FindChild("NumberObject").gameObject;
		// After this rename the child can no longer be found as NumberObject, so each instance
		// supports only one call.
		m_NumberObject.name = "DamageEnemyAttack";
		m_NumberObject.transform.parent = transform;
		m_NumberObject.transform.localPosition = new Vector3(PositionX ,PositionY,0);
		m_NumberObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		GameObject Number;
		GameObject NumberObject;
		float temp = 0.0f;
		float NumberMargin = DAMAGE_NUMBERS_MARGIN;
		
		NumberObject = m_NumberObject.transform.FindChild("NumObjects").gameObject;
		Number = m_NumberObject.transform.FindChild("NumObjects/DamageNumSprite_0").gameObject;
		int ten = newValue;
		int NumID = newValue % 10;
		ten /= 10;
		UISprite sprite = Number.GetComponent<UISprite>();
		sprite.depth = 6039;
		sprite.spriteName = "damage_" + NumID;
		for(int i=1;i<7;i++)
		{
			if(ten != 0)
			{
				int digit = ten % 10;
				ten /= 10;
				GameObject NumberClone = Instantiate(Number) as GameObject;
				NumberClone.name = "DamageNumSprite_" + i;
				NumberClone.transform.parent = NumberObject.transform;
				temp = temp - NumberMargin;
				NumberClone.transform.localPosition = new Vector3(temp,0,0);
				NumberClone.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				UISprite NumSprite = NumberClone.GetComponent<UISprite>();
				NumSprite.depth = 6039 + i;
				NumSprite.spriteName = "damage_" + digit;
			}
			else
			{
				break;
			}
		}
		NumberObject.transform.localPosition = new Vector3(temp / -2.0f ,0,0);
	}
}
