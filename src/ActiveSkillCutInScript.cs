/*
 * Spawns a skill cut-in banner as a child of this object, slides it across the screen over 26
 * frames, then destroys itself. Awake instantiates the SkillCutInObjects prefab and keeps its
 * SkillCutInObjectScript, so SetParam, which forwards the name, element and icon to that child,
 * only works after Awake has run. Update counts frames in EffectTime and picks a motion for each
 * frame range.
 */
using UnityEngine;

public class ActiveSkillCutInScript : MonoBehaviour {
	
	private int EffectTime = 0;
	private float DefaultY = 0;
	
	SkillCutInObjectScript CutInScript;
	
	private void Awake () {
		
		GameObject SkillCutInObjectsPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/SkillCutInObjects") as GameObject;
		if(SkillCutInObjectsPrefab == null)
		{
			Debug.Log("SkillCutInObjects is null");
		}
		GameObject item = Instantiate(SkillCutInObjectsPrefab) as GameObject;
		item.name = "SkillCutInObjects";
		item.transform.parent = this.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		CutInScript = item.GetComponent<SkillCutInObjectScript>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Frames 0 to 5 set x to cos(EffectTime*18°)*450, so x is 450 at frame 0, about 364 at
		// frame 2 and 0 at frame 5; this replaces whatever x SetParam gave.
		if(EffectTime <= 5)//移動の発生
		{
			transform.localPosition = new Vector3(
					Mathf.Cos(EffectTime*18/180f*Mathf.PI)*450, 
					transform.localPosition.y,
					transform.localPosition.z);
		}else if(5 < EffectTime && EffectTime <= 20){
			// Frames 6 to 20 drift left 2 per frame, 30 in total.
			transform.localPosition = new Vector3(transform.localPosition.x-2, 
											transform.localPosition.y, 
											transform.localPosition.z);
		}else if(20 < EffectTime && EffectTime <= 25){
			// Frames 21 to 25 jump left 128 per frame, 640 in total, which moves the banner off to
			// the left.
			transform.localPosition = new Vector3(transform.localPosition.x-128, 
											transform.localPosition.y, 
											transform.localPosition.z);
		}else if(EffectTime > 25){
			
			// At frame 26 the whole object, with the cut-in child, is destroyed, so SetParam must
			// not be called after that.
			Destroy(gameObject);
		}
		EffectTime += 1;
	}
	
	public void SetParam(float newPosX, float newPosY, string newName, int newElement, string IconName)
	{
		DefaultY = newPosY;
		// Only y and z set here last; the first Update replaces x with the cosine slide.
		transform.localPosition = new Vector3(newPosX, newPosY, 0);
		CutInScript.SetParam(newName, newElement, IconName);
	}
}
