/*
 * Marks the root GameObject of a scene for SceneManager. On waking it starts the manager if none
 * exists, makes sure the shared _Common and _CommonPopUpWindow objects are present, and records a
 * time stamp. SceneManager polls isSceneOut during its scene-out wait, and the closeTime stamp
 * decides which parked root is destroyed first under memory pressure.
 */
using UnityEngine;

public class SceneRoot : MonoBehaviour {
    /// <summary>
    /// Starts true, so a scene-out wait ends at once unless a receiver of SceneOutMessage sets it
    /// false.
    /// </summary>
    public bool isSceneOut = true;

    //-----------
    public float GetCloseTime()
    //-----------
    {
        return this.closeTime;
    }
    private float closeTime;
	//--------------
	void Awake()
    //--------------
	{
		Debug.Log( "SceneRoot:Awake " + gameObject.name );
		// Nothing else starts the SceneManager, so the first scene root to wake makes it.
		if( SceneManager.single == null ) SceneManager.Initialize();
        // First stamp; SetWaitMode replaces it when the scene is parked.
        closeTime = Time.time;

		//commonPrefabが無い場合のみ生成します
		GameObject createCommonRoot = GameObject.Find( "_Common" );
		if( createCommonRoot == null ){
			GameObject res = Resources.Load("Prefab/_Common") as GameObject;
			GameObject obj = Instantiate(res)as GameObject; 
			// Instantiate would name the copy with a (Clone) suffix, so renaming lets the Find
			// above match it in later scenes and prevents a second copy.
			obj.name = "_Common";
        	DontDestroyOnLoad(obj);
		}
		GameObject createCommonPop = GameObject.Find( "_CommonPopUpWindow" );
		if( createCommonPop == null ){
			GameObject res = Resources.Load("Prefab/_CommonPopUpWindow") as GameObject;
			GameObject obj = Instantiate(res)as GameObject; 
			obj.name = "_CommonPopUpWindow";
	        DontDestroyOnLoad(obj);
		}
	}
	
	//-----------
	void Start (){}
	//-----------
	

	/// <summary>
	/// Sets the wait mode.
	/// AdditiveModeで読み出す場合に使う
	/// 次に使われるまで待機している
	/// </summary>
	//------------
	public void SetWaitMode()
	//------------
	{
		// Deactivation also hides the root from GameObject.Find until SceneManager reactivates it.
		gameObject.SetActive( false );
        closeTime = Time.time;
	}

	
	/// <summary>
    /// Calls the init.
	/// Scene中のObjectにInitメッセージを送り、再度初期化処理を入れたりするときにSceneManagerから呼び出す
    /// </summary>
	//-----------
	public void CallInit()
	//-----------
	{
		// Sends Init to the root and all its children; objects without an Init method are skipped
		// without error.
		gameObject.BroadcastMessage( "Init", SendMessageOptions.DontRequireReceiver );
	}
}
