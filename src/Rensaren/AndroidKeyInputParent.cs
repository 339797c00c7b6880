/*
 * Keeps one persistent instance that polls Escape, Home and Menu each frame and passes the result
 * to registered AndroidKeyInput components. The instance is stored in the static single and kept
 * across scene loads. Any second instance removes its own component during Init.
 */
namespace Rensaren
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// キー入力の親クラス
	/// シーン動的化しセーブセッティング。
	/// フラグもまとめて受け取るゾ
	/// </summary>
	public class AndroidKeyInputParent : MonoBehaviour
	{
	    public static AndroidKeyInputParent single { get; private set; } //他オブジェクトからのアクセス先
		
		/// <summary>
		/// Built in Init, so AddList and Update depend on Init having run first.
		/// </summary>
		List<AndroidKeyInput> list; //管理下にある子供たち
		
		//  ■押しているか
	    public bool isKeyReturn { get; private set; }
	    public bool isKeyHome { get; private set; }
		public bool isKeyMenu { get; private set; }
		//  ■押し始めたか
	    public bool isKeyDownReturn { get; private set; }
	    public bool isKeyDownHome { get; private set; }
		public bool isKeyDownMenu { get; private set; }
		//  ■離したか
	    public bool isKeyUPReturn { get; private set; }
	    public bool isKeyUPHome { get; private set; }
		public bool isKeyUPMenu { get; private set; }

		private bool isInit = false;

		/// <summary>
		/// 親を生成
		/// </summary>
		public static void CreateParent()
		{
			if(Application.isEditor || Application.platform == RuntimePlatform.Android){
				GameObject parent = new GameObject("_AndroidKeyInput");
				// AddComponent already runs Awake and therefore Init, so this explicit Init call
				// returns early through isInit.
				parent.AddComponent<AndroidKeyInputParent>().Init();
			}
		}

		/// <summary>
		/// 起動時処理
		/// </summary>
		void Awake()
		{
			Init();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Init()
		{
			if(isInit) return;
			if(single == null){
				single = this;
				DontDestroyOnLoad(gameObject);
			}else{
				// Only the duplicate component is removed; its GameObject stays in the scene.
				Destroy(this);
				return;
			}
			list = new List<AndroidKeyInput>();

			isInit = true;
		}
		
		/// <summary>
		/// 毎フレーム
		/// </summary>
		void Update()
		{
			//キー情報更新
			isKeyReturn = Input.GetKey(KeyCode.Escape);
			isKeyHome = Input.GetKey(KeyCode.Home);
			isKeyMenu = Input.GetKey(KeyCode.Menu);
			isKeyDownReturn = Input.GetKeyDown(KeyCode.Escape);
			isKeyDownHome = Input.GetKeyDown(KeyCode.Home);
			isKeyDownMenu = Input.GetKeyDown(KeyCode.Menu);
			isKeyUPReturn = Input.GetKeyUp(KeyCode.Escape);
			isKeyUPHome = Input.GetKeyUp(KeyCode.Home);
			isKeyUPMenu = Input.GetKeyUp(KeyCode.Menu);
			

			//登録リスト回す
			for(int i = 0; i < list.Count; i ++){
				if(list[i] != null){
					list[i]._InputUpdate();
				}
			}
		}
		
		/// <summary>
		/// 他オブジェクトからのアクセス
		/// </summary>
		public void AddList(AndroidKeyInput aki)
		{
			if(aki == null) return;
			
			// Purges destroyed entries before each add so that dead references do not pile up.
			ConditionList();
			
			list.Add(aki);
		}
		/// <summary>
		/// 他オブジェクトからのアクセス
		/// </summary>
		public void RemoveList(AndroidKeyInput aki)
		{
			for(int i = 0; i < list.Count; i ++){
				if(aki == list[i]){
					list.Remove(list[i]);
				}
			}
		}
		/// <summary>
		/// リスト監理
		/// </summary>
		public void ConditionList()
		{
			// Unity's overloaded == makes destroyed components compare equal to null, so this also
			// drops destroyed entries.
			list.RemoveAll((aki) => aki == null);
		}
	}
}
