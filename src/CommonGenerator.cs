/*
 * Makes sure a single persistent "_Common" object exists: if none is found by name, it
 * instantiates the prefab from Resources and keeps it across scene loads, then destroys itself.
 */
using UnityEngine;

/// <summary>
/// 共通オブジェクト生成処理
/// </summary>
public class CommonGenerator : MonoBehaviour {

	// ゲームオブジェクト生成処理
	private void Awake() {
		string common_name = "_Common";
		if( GameObject.Find( common_name ) == null ){
			GameObject go = Resources.Load("Prefab/" + common_name) as GameObject;
			GameObject instantiate_go = Instantiate( go ) as GameObject;
			instantiate_go.name = common_name;
			Object.DontDestroyOnLoad( instantiate_go );	
		}	

		Destroy( gameObject );
	}
}
