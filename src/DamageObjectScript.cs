/*
 * Builds floating damage numbers for up to five enemy slots and one player slot under one parent,
 * keeps them hidden, then shows them all together after a short delay and destroys the parent.
 * AddEnemyDamage and SetPlayerDamage each make a copy of the NumberObject prefab loaded in Awake,
 * lay out one sprite per decimal digit, and hide the result. SetEffectTime must run before the
 * first Update, because m_EffectTime starts at 0 and the object would otherwise be destroyed on
 * the second frame. Update then counts the timer down and calls NumberActive when it reaches 6.
 */
using UnityEngine;

public class DamageObjectScript : MonoBehaviour 
{
	/// <summary>
	/// Horizontal spacing, in local units, between neighbouring digit sprites.
	/// </summary>
	private const float DAMAGE_NUMBERS_MARGIN = 28.0f;
	[HideInInspector]
	public GameObject m_NumberPrefab;
	/// <summary>
	/// AddEnemyDamage fills these by its Index, and SetPlayerDamage always writes slot 5, so an
	/// enemy at Index 5 would share that slot; any index outside 0-5 throws.
	/// </summary>
	private GameObject[] m_NumberObject = new GameObject[6];
	[HideInInspector]
	public int m_EffectTime;
	[HideInInspector]
	public int m_UseMember;
	
	void Awake ()
	{
		m_NumberPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/NumberObject") as GameObject;
	}
	
	void Update ()
	{
		// With SetEffectTime's 15, this fires on the tenth Update, and the destroy below comes on
		// the seventeenth, when the value has reached -1.
		if(m_EffectTime == 6)
		{
			NumberActive();
		}
		if(m_EffectTime < 0)
		{
			Destroy(gameObject);
		}
		--m_EffectTime;
	}
	
	/// <summary>
	/// The units digit goes into the prefab's existing DamageNumSprite_0 at x 0, and each higher
	/// digit is a clone placed 28 units further left at a rising depth, so at most seven digits are
	/// drawn. For 345: 5 at 0, 4 at -28, 3 at -56, so temp ends at -56 and NumObjects moves to x
	/// 28, centring the digits on the slot position. A value of 0 draws a single damage_0.
	/// </summary>
	public void AddEnemyDamage(int newValue , int newWeak , int Index , float PositionX , float PositionY)
	{
		
		m_NumberObject[Index] = Instantiate(m_NumberPrefab) as GameObject;
		m_NumberObject[Index].name = "DamageEnemy" + Index;
		m_NumberObject[Index].transform.parent = transform;
		m_NumberObject[Index].transform.localPosition = new Vector3(PositionX ,PositionY,0);
		m_NumberObject[Index].transform.localScale = Vector3.one;
		
		
		GameObject Number;
		GameObject NumberObject;
		float temp = 0.0f;
		float NumberMargin = DAMAGE_NUMBERS_MARGIN;
		
		NumberObject = m_NumberObject[Index].transform.FindChild("NumObjects").gameObject;
		Number = m_NumberObject[Index].transform.FindChild("NumObjects/DamageNumSprite_0").gameObject;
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
				GameObject NumberClone = Instantiate(Number) as GameObject;
				NumberClone.name = "DamageNumSprite_" + i;
				NumberClone.transform.parent = NumberObject.transform;
				temp = temp - NumberMargin;
				NumberClone.transform.localPosition = new Vector3(temp,0,0);
				NumberClone.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				UISprite NumSprite = NumberClone.GetComponent<UISprite>();
				NumSprite.depth = 6039 + i;
				NumSprite.spriteName = "damage_" + ten % 10;
			}
			else
			{
				break;
			}
			ten /= 10;
		}
		NumberObject.transform.localPosition = new Vector3(temp / -2.0f ,0,0);
		
		UISprite WeakSprite;
		GameObject Weak = m_NumberObject[Index].transform.FindChild("WeakStringObject/WeakString").gameObject;
		WeakSprite = Weak.GetComponent<UISprite>();
		WeakSprite.depth = 6038;
		// 200 shows the weak label, 50 the guard label and 100 hides it; any other value keeps the
		// prefab's sprite name but is still shown and resized below.
		switch(newWeak)
		{
			case 200:
				WeakSprite.spriteName = "weak";
			break;
			case 100:
				Weak.SetActive(false);
			break;
			case 50:
				WeakSprite.spriteName = "guard";
			break;
		}
		if(100 != newWeak)
		{
			// Sets the label to the atlas sprite's own pixel size, so it matches whichever sprite
			// was chosen.
			int Widet = WeakSprite.atlas.GetSprite(WeakSprite.spriteName).width;
			int Height = WeakSprite.atlas.GetSprite(WeakSprite.spriteName).height;
			WeakSprite.width = Widet;
			WeakSprite.height = Height;
			Weak.SetActive(true);
		}
		// Stays hidden until Update reaches 6 and NumberActive shows it.
		m_NumberObject[Index].SetActive(false);
	}
	/// <summary>
	/// Uses the same digit layout and centring as AddEnemyDamage, but always writes slot 5 and has
	/// no weak or guard label.
	/// </summary>
	public void SetPlayerDamage(int newValue , int newWeak , float PositionX , float PositionY)
	{
		
		m_NumberObject[5] = Instantiate(m_NumberPrefab) as GameObject;
		m_NumberObject[5].name = "DamagePlayer";
		m_NumberObject[5].transform.parent = transform;
		m_NumberObject[5].transform.localPosition = new Vector3(PositionX,PositionY,0);
		m_NumberObject[5].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		
		GameObject Number;
		GameObject NumberObject;
		float temp = 0.0f;
		float NumberMargin = DAMAGE_NUMBERS_MARGIN;
		
		NumberObject = m_NumberObject[5].transform.FindChild("NumObjects").gameObject;
		Number = m_NumberObject[5].transform.FindChild("NumObjects/DamageNumSprite_0").gameObject;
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
		m_NumberObject[5].SetActive(false);
	}
	/// <summary>
	/// The lifetime is counted in Update calls; see Update for when the numbers appear and when the
	/// object is destroyed.
	/// </summary>
	public void SetEffectTime()
	{
		m_EffectTime = 15;
		if(m_EffectTime < 6)
		{
			m_EffectTime = 5;
		}
	}
	private void NumberActive()
	{
		// Empty slots are skipped, so any mix of enemy and player numbers can be shown together.
		for(int i=0;i<m_NumberObject.Length;i++)
		{
			if(m_NumberObject[i] != null)
			{
				m_NumberObject[i].SetActive(true);
			}
		}
	}
}
