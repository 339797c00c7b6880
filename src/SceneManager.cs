/// <summary>
/// シーンを管理します   
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton that changes scenes in two ways. Full level loads go through
/// Application.LoadLevelAsync. Additive swaps treat each scene as a root GameObject named after the
/// scene; a hidden root waits in waitSceneList and is reactivated when its scene is requested
/// again. CurrentSceneName has to match the active root's GameObject name, because LoadSceneWait
/// finds the root by that name and LoadScene matches parked roots by it.
/// </summary>
public class SceneManager : MonoBehaviour {
	private const bool hasPro = true;	
	
	//獲得したシングルトンのインスタンスをいれる変数
	private static SceneManager inst = null;
    /// <summary>
    /// Gets the single.
    /// シングルトンインスタンス用のプロパティ
    /// </summary>
    /// <value>The single.</value>
    public static SceneManager single
    {
        // Returns null until the first SceneManager's Awake has run.
        get { return inst; }
    }
	
	// Use this for initialization
	//-----------
	public static void Initialize()
	//-----------
	{
		// A second call makes another object, and that object's Awake destroys it because inst is
		// already set.
		GameObject create = new GameObject( "_SceneManager" );
		// AddComponent runs Awake at once, so inst is set before Initialize returns.
		create.AddComponent<SceneManager>();
		create.isStatic = true;
		// DontDestroyOnLoad keeps the manager alive through the full loads started by LoadLevel
		// and LoadLevelAsync.
		DontDestroyOnLoad( create );
	}
	
	/// <summary>
    /// 現在のシーン名
    /// </summary>
	private static string CurrentSceneName = string.Empty;
	/// <summary>
    /// 前回のシーン名
    /// </summary>
	private static string OldSceneName = string.Empty;
	
	/// <summary>
    /// Awake this instance.
    /// 複数回呼び出されてもいいように基本的にシングルトンの初期化処理を入れてください
    /// </summary>
	//-----------
	private void Awake()
	//-----------
	{
		Debug.Log( "SceneManager:Awake" );
		// Only the first instance claims the singleton and sets the frame rate; any later instance
		// destroys its own GameObject.
		if( inst == null ){
			inst = this;
			Application.targetFrameRate = 30;
		
			//最初に起動されたシーンをカレントとみなす
			GameObject createParentObj = GameObject.FindWithTag( "SceneRoot" );
			// The tagged root's GameObject name becomes the current scene name; with no active
			// object tagged SceneRoot, CurrentSceneName stays empty.
			if( createParentObj != null ){
				CurrentSceneName = createParentObj.name;
			}			
		}else{
			Destroy( gameObject );
		}
		
		// The list is static and shared, so it is created once and kept across instances.
		if( waitSceneList == null ){
			waitSceneList = new List<GameObject>();
		}
	}
	
	/// <summary>
    /// 次回のシーン読み込み終了後にUpdateするシーンを事前指定しておきます
    /// </summary>
	private static int optionNum;
	/// <summary>
    /// Gets or sets the option number.
    /// シーン読み込み終了後にUpdateするシーンを事前指定しておきます
    /// </summary>
    /// <value>The option number.</value>
    public static int OptionNum {
		get {
			return optionNum;
		}
		set {
			optionNum = value;
		}
	}
	
    //-----------
    public void LoadLevel( string sceneName )
    //-----------
    {
        Debug.Log( "LoadLevel:" + sceneName );
		
        // Parked roots are dropped from the list because a non-additive load replaces the whole
        // scene.
        waitSceneList.Clear();
		
		// The scene names below are updated right after the load starts, not when it finishes.
		StartCoroutine( LoadLevelCoroutine( sceneName ) );
		
        //遷移前の情報を記録しておく
        OldSceneName = CurrentSceneName;

        //遷移予定のシーン名を記録しておく
        CurrentSceneName = sceneName;
	}
	
    /// <summary>
    /// Loads the level coroutine.
    /// 引数で渡されたシーン名のシーンに遷移する
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    //-----------
    public IEnumerator LoadLevelCoroutine( string sceneName )
    //-----------
    {
        //渡されたシーン名を遷移先とする
        AsyncOperation async = Application.LoadLevelAsync( sceneName );
        // Yielding the AsyncOperation suspends the coroutine until the load completes; no work
        // follows it.
        yield return async;
    }
	
	/// <summary>
    /// Loads the level async.
    /// 渡されたシーン名のシーンに遷移するが、非同期通信で行う
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
	//-----------
	public void LoadLevelAsync( string sceneName )
	//-----------
	{
		Debug.Log( "LoadLevelAsync:" + sceneName );
		waitSceneList.Clear();
        // The operation is kept in the async field so that LoadLevelRun can release it later.
        async = Application.LoadLevelAsync( sceneName );
		// With activation disallowed, the new level loads in the background but is not switched to
		// until LoadLevelRun runs.
		async.allowSceneActivation = false;
		
        //遷移前の情報を記録しておく
        OldSceneName = CurrentSceneName;

        //遷移予定のシーン名を記録しておく
        CurrentSceneName = sceneName;
	}
	
	/// <summary>
    /// Async.
    /// LoadLevelAsyncで使う非同期Async
    /// </summary>
	private AsyncOperation async;
	/// <summary>
    /// Loads the level.
    /// 渡されたシーン名のシーンに遷移する
    /// </summary>
	//-----------
	public void LoadLevelRun()
    //-----------
    {
		// Needs a prior LoadLevelAsync call, since async is only assigned there; setting the flag
		// lets the held level activate.
		async.allowSceneActivation = true;
    }
	
	/// <summary>
    /// Loads the scene wait.
    /// SceneOutの通知をRoot Gameobject以下すべてに通知してLoadSceneWaitを実行するようにします。
    /// ３Ｄモデルの場合はMonobehaviorを継承したScripからメソッドを呼び出します
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="option">開始時に実行するメソッド番号</param>
	//-----------
	public void LoadSceneWait( string sceneName, int option )
    //-----------
	{
		// The option is stored even when the call below returns early.
		optionNum = option;
		LoadSceneWait( sceneName );
	}
	
	
    //-----------
    public void LoadSceneWait( string sceneName )
    //-----------
    {
		// Asking for the scene that is already current does nothing, and no message is sent.
		if( CurrentSceneName.Equals( sceneName ) ){
			return;
		}
		
		Debug.Log( "Current:" + CurrentSceneName );
		
  		// Relies on the current root GameObject being active and named CurrentSceneName; without
  		// it nothing happens.
  		GameObject cur = GameObject.Find( CurrentSceneName );
        if ( cur == null ) {
            return;
        }
		
        SceneRoot oldScene = cur.GetComponent<SceneRoot>();
		
        // Every component under the old root may receive SceneOutMessage with its SceneRoot, and
        // receivers are optional. BroadcastMessage is synchronous, so a receiver can clear
        // isSceneOut before the coroutine starts polling.
        cur.BroadcastMessage( "SceneOutMessage", oldScene, SendMessageOptions.DontRequireReceiver );
		
        StartCoroutine( LoadSceneCoroutine( sceneName ) );
    }
	
    /// <summary>
    /// Loads the scene coroutine.
    /// SceneOutのアニメーション等が終わるまで待ちます
    /// その後遷移先のシーンのみを更新して遷移するようにします
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    //-----------
    public IEnumerator LoadSceneCoroutine( string sceneName )
    //-----------
    {
        Debug.Log( "LoadSceneCoroutine:" + sceneName );
        // Looks the root up again by name; LoadSceneWait has just confirmed that it exists.
        SceneRoot root = GameObject.Find( CurrentSceneName ).GetComponent<SceneRoot>();
        // At least one frame passes before the first check.
        yield return 0;
        // Polls once per frame until the root reports isSceneOut. If the root is destroyed,
        // Unity's null comparison ends the loop and the load still happens. Because isSceneOut
        // starts true, the wait lasts only while a receiver holds it false.
        while ( root != null ) {
            if ( root.isSceneOut ) {
                break;
            }
            yield return 0;
        }
        LoadScene( sceneName );
    }
	
    /// <summary>
    /// Loads the scene.
    /// 遷移先のシーンのみを更新して遷移するようにします
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="option">開始時に実行するメソッド番号</param>
	//-----------
	public void LoadScene( string sceneName, int option )
    //-----------
    {
		// Stores the option, then continues as the single-argument overload.
		optionNum = option;
		LoadScene( sceneName );
    }
	
	/// <summary>
    /// Loads the scene.
    /// 遷移先のシーンのみを更新して遷移するようにします
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    //-----------
    public void LoadScene( string sceneName )
    //-----------
    {
        Debug.Log( "SceneManager:LoadScene:" + sceneName + " now:" + CurrentSceneName );
		
  		// A request for the current scene is ignored before any memory check.
  		if( sceneName == CurrentSceneName ){
			return;
		}
		
		//使用メモリが閾値を越えて２枚以上scene残ってたらメモリをdestroyします
		CheckMemory();
		
	   // Find Object
        GameObject obj = null;

        // A parked root with a matching name is taken out of the list and reused instead of being
        // reloaded. The break right after Remove is required, because changing a List during
        // foreach throws on the next step.
        foreach ( GameObject item in waitSceneList ) {
            if ( item.name == sceneName ) {
                obj = item;
                waitSceneList.Remove( item );
                break;
            }
        }

		// With no parked copy the scene is loaded additively and its root appears in a later
		// frame; the names below are updated immediately either way.
		if ( obj == null ) {
            StartCoroutine( LoadLevelAdditiveCoroutine( sceneName ) );
        } else {
            // LoadScene itself does not hide the previous root; HideScene is what parks a root.
            obj.gameObject.SetActive( true );
        }
		
		
        // 遷移前の情報を記録しておく	
        OldSceneName = CurrentSceneName;

        //遷移予定のシーン名を記録しておく
        CurrentSceneName = sceneName;
    }


    //-----------
    private IEnumerator LoadLevelAdditiveCoroutine( string sceneName )
    //-----------
    {
        // シーンをロードしながら追加
        AsyncOperation async = Application.LoadLevelAdditiveAsync( sceneName );
        yield return async;
    }

	/// <summary>
    /// Wait scene list.
	/// AdditiveLoadで読み出したシーンをためておきます
	/// 閾値を超えると自動で古いシーンから削除していきます
    /// </summary>
    private static List<GameObject> waitSceneList;

    /// <summary>
    /// Hides the scene.
	/// カレントシーンを隠します
	/// </summary>
    /// <param name="scene">Scene.</param>
	//-----------
    public static void HideScene( GameObject scene )
	//-----------
    {
        // Parks a root: it becomes an eviction candidate for CheckMemory, then it is deactivated
        // and its closeTime is stamped. The object needs a SceneRoot component.
        waitSceneList.Add( scene );
        scene.GetComponent<SceneRoot>().SetWaitMode();
    }


    /// <summary>
    /// Mergers the scene additive.
	/// AdditiveSceneで特定シーンのみを一時的に重ねます
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
	//-----------
	public void MergerSceneAdditive( string sceneName )
	//-----------
    {
		// GameObject.Find only sees active objects. An active scene of that name stops the merge,
		// while a parked, inactive one is revived from the list below.
		GameObject findObj = GameObject.Find( sceneName );
		if( findObj != null ){
			return;
		}
		
        Debug.Log( "SceneManager:MergerSceneAdditive:" + sceneName );
		
		//使用メモリが閾値を越えて２枚以上scene残ってたらメモリをdestroyします
		CheckMemory();
		
	   // Find Object
        GameObject obj = null;

        foreach ( GameObject item in waitSceneList ) {
            if ( item.name == sceneName ) {
                obj = item;
                waitSceneList.Remove( item );
                break;
            }
        }

		// Unlike LoadScene, merging leaves CurrentSceneName and OldSceneName unchanged.
		if ( obj == null ) {
            StartCoroutine( LoadLevelAdditiveCoroutine( sceneName ) );
        } else {
            obj.gameObject.SetActive( true );
        }
    }
	
	/// <summary>
    /// Checks the memory.
	/// 使用メモリが閾値を超えたらシーンの遷移時からの経過時間が短い順にメモリを開放していきます
    /// </summary>
	//-----------
	private static void CheckMemory()
	//-----------
    {
	    while ( true ) {
			// Measures the managed heap in whole megabytes: 130,000,000 bytes gives 126953 KB,
			// then 123 MB, which is at least 120 and triggers an eviction.
			int memory = (int)System.GC.GetTotalMemory( false ) / 1024 / 1024;
			if ( memory < 120 ) {
				break;
			}

			GameObject scene = null;

	        // Picks the parked root with the smallest closeTime, which is the one hidden earliest;
	        // with times 10, 35 and 22, the one stamped 10 goes first.
	        foreach ( GameObject item in waitSceneList ) {
	            SceneRoot root = item.GetComponent<SceneRoot>();

				Debug.Log( "name:" + item.name + " time:" + root.GetCloseTime() );
	            //念のためnullチェック
	            if ( scene == null ) {
	                scene = item;
	            } else {
	                if ( root.GetCloseTime() < scene.GetComponent<SceneRoot>().GetCloseTime() ) {
	                    scene = item;
	                }
	            }
	        }
			
	        // The loop ends once usage falls below 120 MB or no parked root is left.
	        if ( scene != null ) {
				waitSceneList.Remove( scene );
				Destroy( scene );
			} else {
				break;
			}
	    }
	}
}
