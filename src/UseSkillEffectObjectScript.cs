/*
 * Plays a short skill effect counted in frames. Awake instantiates the cut-in prefab as a child
 * and keeps its script. SetParam sets the start position and baseline Y and passes the name,
 * element and icon to that script. Update slides the object in, lifts it, slides it left, then
 * destroys it.
 */
using UnityEngine;

public class UseSkillEffectObjectScript : MonoBehaviour {
	private int EffectTime = 0;
	private float DefaultY = 0;
	
	private SkillCutInObjectScript CutInScript;
	

	// Use this for initialization
	void Awake () {
		GameObject SkillCutInObject = Resources.Load("Prefab/FieldAndBattle/EffectObject/SkillCutInObjects") as GameObject;
		if (SkillCutInObject == null)
		{
			Debug.Log("SkillCutInObjects is null");
		}
		GameObject obj = Instantiate(SkillCutInObject) as GameObject;
		obj.name = "SkillCutInObjects";
		obj.transform.parent = gameObject.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		CutInScript = obj.GetComponent<SkillCutInObjectScript>();
	}

	// Update is called once per frame
	void Update () {
		
		// Frame trace: 0 to 2 move x 480, about 339, 0 at DefaultY - 80; 3 to 5 raise y to about
		// DefaultY - 23, then DefaultY; 10 to 14 shift x left 128 each (640 total); from 16 the
		// object is destroyed.
		if (EffectTime <= 2)
		{
			transform.localPosition = new Vector3(Mathf.Cos (EffectTime * 45 / 180f * Mathf.PI) * 480, DefaultY - 80, transform.localPosition.z);
		}
		else if (3 <= EffectTime && EffectTime <= 5)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, DefaultY - 80 + Mathf.Sin ((EffectTime - 3) * 45 / 180f * Mathf.PI) * 80, transform.localPosition.z);
		}
		else if (10 <= EffectTime && EffectTime < 15){
			transform.localPosition = new Vector3(transform.localPosition.x - (4 * 32), transform.localPosition.y, transform.localPosition.z);
		}
		else if (EffectTime > 15)
		{
			Destroy(gameObject);
		}
		EffectTime++;
	}
	
	public void SetParam(float newPosX, float newPosY, string newName, int newElement, string IconName)
	{
		DefaultY = newPosY;
		transform.localPosition = new Vector3(newPosX, newPosY, 0);
		CutInScript.SetParam(newName, newElement, IconName);
	}
}
