/*
 * On Awake, creates the InputMobile singleton once, places it under this object's parent and turns
 * off multi-touch, and creates and initializes the user party if none exists. InitOnryObject adds
 * a named, positioned GameObject with component T under the same parent that survives scene loads.
 */
using UnityEngine;

//========================================
//	共通オブジェクトの初期化
//========================================
public class CommonObjectInitializer : MonoBehaviour {


    private void Awake() {

		Debug.Log("CommonObjectInitializer");

		//====================
		//	InputMobile初期化
		//====================
		if( InputMobile.single == null ) {
			Debug.Log("CommonObjectInitializer Awake(1)");
			InputMobile.Initialize();
			InputMobile.single.transform.parent = transform.parent;
			Input.multiTouchEnabled = false;
		}

		// パーティなければ新規作成
		if(!UserData.GetCreatedParty()){
			Debug.Log("CommonObjectInitializer Awake(2)");
			UserData.CreateParty();
			UserData.Initialize();
		}
    }


    public void InitOnryObject<T>(string objname, Vector3 pos) where T : Component {
        GameObject obj = new GameObject();
        obj.AddComponent<T>();
        obj.name = objname;
        obj.transform.position= pos;
        obj.transform.parent = transform.parent;
        DontDestroyOnLoad(obj);
    }

}
