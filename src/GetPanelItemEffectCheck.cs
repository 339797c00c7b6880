/*
 * Buttons that each spawn the GetPanelItemEffect prefab under AllObject at (240,-360) and start it
 * with SetParam, passing 0, 1 or 2, then 100, then a particle object set in the Inspector. A
 * fourth button calls Resources.UnloadUnusedAssets.
 */
using UnityEngine;

public class GetPanelItemEffectCheck : MonoBehaviour
{
	private GameObject GetItemPrefab;

	public GameObject ParticleHPObject;
	public GameObject ParticleSPObject;
	public GameObject ParticleCoinObject;
	
	private void Awake ()
	{
		// Loaded once and reused; each click makes a new instance.
		GetItemPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/GetPanelItemEffect") as GameObject;
	}
	
	private void OnGUI ()
	{
		if (GUI.Button(new Rect(10, 20, 100, 100) , "HP演出開始")) {
			GameObject item = Instantiate(GetItemPrefab) as GameObject;
			// Parenting comes first so the scale and position below are relative to AllObject.
			item.transform.parent = GameObject.Find("AllObject").transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(240.0f, -360.0f, 0.0f);
			GetPanelItemEffectScript GetPanelItemEffect = item.GetComponent<GetPanelItemEffectScript>();
			GetPanelItemEffect.SetParam(0, 100, ParticleHPObject);
		}
		if (GUI.Button(new Rect(10, 130, 100, 100) , "SP演出開始")) {
			GameObject item = Instantiate(GetItemPrefab) as GameObject;
			item.transform.parent = GameObject.Find("AllObject").transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(240.0f, -360.0f, 0.0f);
			GetPanelItemEffectScript GetPanelItemEffect = item.GetComponent<GetPanelItemEffectScript>();
			GetPanelItemEffect.SetParam(1, 100, ParticleSPObject);
		}
		if (GUI.Button(new Rect(10, 240, 100, 100) , "MONEY演出開始")) {
			GameObject item = Instantiate(GetItemPrefab) as GameObject;
			item.transform.parent = GameObject.Find("AllObject").transform;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(240.0f, -360.0f, 0.0f);
			GetPanelItemEffectScript GetPanelItemEffect = item.GetComponent<GetPanelItemEffectScript>();
			GetPanelItemEffect.SetParam(2, 100, ParticleCoinObject);
		}
		
		if (GUI.Button(new Rect(10, 350, 100, 100) , "リソース破棄")) {
			Resources.UnloadUnusedAssets();
		}
	}
}//public class GetPanelItemEffectCheck : MonoBehaviour
