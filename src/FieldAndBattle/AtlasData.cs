/*
 * Caches UIAtlas components for the field and battle scenes, loading each atlas on first request
 * and dropping it on unload. One live instance is kept in a static field, and later duplicates
 * destroy their own GameObject in Awake. Each public getter turns a graphic name or ID into an
 * array index, calls the matching private loader if that slot is null, and returns the slot. The
 * slot stays null when the object cannot be found. Two atlases come from Resources by path; the
 * rest come from AssetBundleManager by a name prefix plus index. The UnLoad methods clear the
 * slots and release those same bundle names.
 */
using UnityEngine;

namespace FieldAndBattle
{
	public class AtlasData : MonoBehaviour
	{
		// Atlas
		private UIAtlas 	InFrontFieldAndBattle  	= null;						// フィールド＆戦闘シーンの最前面に表示するオブジェクトのアトラス
		private UIAtlas		TransparentColor		= null;						// 透明色を表示するのに使用するアトラス

		// Data
		private UIAtlas[]	EnemyAtlas_Small		= new UIAtlas[200];			// 敵画像（小）のアトラスデータ
		private UIAtlas[]	EnemyAtlas_Midium		= new UIAtlas[200];			// 敵画像（中）のアトラスデータ
		private UIAtlas[]	EnemyAtlas_Large		= new UIAtlas[200];			// 敵画像（大）のアトラスデータ
		private UIAtlas[]	EnemyIconAtlas			= new UIAtlas[30];			// 敵アイコンのアトラスデータ
		private UIAtlas[]	BattleIconAtlas			= new UIAtlas[30];			// 戦闘用アイコンのアトラスデータ
		private UIAtlas[]	FieldIconAtlas			= new UIAtlas[30];			// フィールド用アイコンのアトラスデータ
		private UIAtlas[]	FieldBGAtlas			= new UIAtlas[30];			// フィールド用背景のアトラスデータ
		private UIAtlas[]	EventFieldIconAtlas		= new UIAtlas[30];			// イベント用フィールド用アイコンのアトラスデータ
		private UIAtlas[]	EventFieldBGAtlas		= new UIAtlas[30];			// イベント用フィールド用背景のアトラスデータ
		private UIAtlas[]	BattleStageAtlas		= new UIAtlas[30];			// 戦闘用背景のアトラスデータ
		private UIAtlas[]	EventBattleStageAtlas	= new UIAtlas[30];			// イベント用戦闘用背景のアトラスデータ
		private UIAtlas[]	CharaCutInAtlas			= new UIAtlas[30];			// カットインアトラス

		/// <summary>
		/// The registered instance. Awake sets it, and OnDestroy clears it only when the instance
		/// being destroyed is this one.
		/// </summary>
		private static AtlasData single = null;

		public static AtlasData Single
		//--------------------------------------------------------
		// @breif	accessor : シングルトンインスタンス
		//--------------------------------------------------------
		{
			get { return single; }
		}

		private void Awake ()
		//--------------------------------------------------------
		// @breif	コンポーネント起動時に自動で呼ばれる関数
		//--------------------------------------------------------
		{
			// The first instance to wake registers itself. Any later one destroys its whole
			// GameObject, so a second copy cannot replace the cached atlases.
			if (single == null){
				single = this;
			}else{
				Destroy(this.gameObject);
				return;
			}
		}

		private void OnDestroy ()
		//--------------------------------------------------------
		// @breif	オブジェクト破棄時に自動で呼ばれる関数
		//--------------------------------------------------------
		{
			// A duplicate being destroyed must not unload the registered instance's atlases or
			// clear the static reference, so only the registered one goes on.
			if(single != this){
				return;
			}
			AllUnLoad();
			single = null;
		}

		private void LoadInFrontAtlas()
		//--------------------------------------------------------
		// @breif	最前面のアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			// The path must exist under a Resources folder, and the prefab must carry a UIAtlas
			// component.
			GameObject m_AtlasObject = Resources.Load("Atlas/FieldAndBattle/Objects/InFrontFieldAndBattle") as GameObject;
			InFrontFieldAndBattle = m_AtlasObject.GetComponent<UIAtlas>();						
		}

		private void LoadTransparentColorAtlas()
		//--------------------------------------------------------
		// @breif	透明色のアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			GameObject m_AtlasObject = Resources.Load("Atlas/FieldAndBattle/Objects/FieldAndBattleTransparentAtlas") as GameObject;
			TransparentColor = m_AtlasObject.GetComponent<UIAtlas>();						
		}

		/// <summary>
		/// Every bundle loader follows this pattern: build the bundle object name, ask
		/// AssetBundleManager for it, and store its UIAtlas in the slot for that index.
		/// </summary>
		private void LoadEnemyGraphicAtlas_S(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの敵画像（小）のアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			// The name is the prefix plus the decimal index, so index 12 gives "Enemy_S_Atlas12".
			// UnLoadAllEnemy builds the same name to release it.
			string AtlasName	= "Enemy_S_Atlas"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			// When no object comes back the slot stays null. The getter then returns null, and the
			// next request tries to load again.
			if(AtlasGameObject != null)
			{
				EnemyAtlas_Small[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadEnemyGraphicAtlas_M(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの敵画像（中）のアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName	= "Enemy_M_Atlas"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EnemyAtlas_Midium[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadEnemyGraphicAtlas_L(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの敵画像（大）のアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "Enemy_L_Atlas"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EnemyAtlas_Large[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadEnemyIconAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの敵アイコンのアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			// This prefix has an underscore before the number, so index 2 gives
			// "CharacterIconAtlas_2". UnLoadAllEnemyIcon uses the same name.
			string AtlasName = "CharacterIconAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EnemyIconAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadCharaCutInAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのカットインアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "CutInAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				CharaCutInAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadBattleIconAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの戦闘用アイコンのアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "BattleIconAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				BattleIconAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadFieldIconAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのフィールド用アイコンのアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "FieldIconAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				FieldIconAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadEventFieldIconAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのイベントフィールド用アイコンのアトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "EventFieldIconAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EventFieldIconAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadFieldBGAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのフィールド用背景アトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			// Field backgrounds use the "WorldBackground_" names, and UnLoadAllFieldBG releases
			// the same names.
			string AtlasName = "WorldBackground_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				FieldBGAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadEventFieldBGAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのイベントフィールド用背景アトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "EventWorldBackground_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EventFieldBGAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		private void LoadBattleStageAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexの戦闘用背景アトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{	
			for(int i=0; i<30; i++){
				string AtlasName = "BattleStageAtlas_"+Index;
	
	
				GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
				if(AtlasGameObject != null)
				{
					BattleStageAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
				}else{
					break;
				}
			}
		}

		private void LoadEventBattleStageAtlas(int Index)
		//--------------------------------------------------------
		// @breif	指定したIndexのイベント戦闘用背景アトラスのバンドルをロードする関数
		//--------------------------------------------------------
		{
			string AtlasName = "EventBattleStageAtlas_"+Index;

			GameObject AtlasGameObject = AssetBundleManager.Instance.GetObject (AtlasName) as GameObject;
			if(AtlasGameObject != null)
			{
				EventBattleStageAtlas[Index] = AtlasGameObject.GetComponent<UIAtlas >();			
			}
		}

		/// <summary>
		/// Picks one of three size arrays from letters in the name and an atlas number from the
		/// name's tail, loading that atlas if its slot is empty.
		/// </summary>
		public UIAtlas GetEnemyAtlas(string GraphicName)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像名を表示するのに使用するアトラスを取得する
		// @param GraphicName	画像名
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// The text from the ninth character on is parsed as a decimal atlas number. If the
			// name's tail reads 12, slot 12 of the chosen size array is used.
			if(GraphicName.Length >= 8){
				string tempName = GraphicName.Substring(8);
				int Num = int.Parse(tempName);
	
				// The size is chosen by searching the whole name for S, then M, then L. A name
				// containing S goes to the small array even if it also contains M or L.
				// CalcClass.GetEnemyGraphicSizeID uses the same order.
				if(GraphicName.IndexOf("S") >= 0)
				{
					// Dividing by 1 leaves the number as it is, so each enemy graphic number has
					// its own atlas slot.
					int AtlasID = Num / 1;
	
					// Loads only on the first request for this slot. Later calls return the cached
					// atlas until UnLoadAllEnemy clears it.
					if(EnemyAtlas_Small[AtlasID] == null)
					{
						LoadEnemyGraphicAtlas_S(AtlasID);
					}					
					return EnemyAtlas_Small[AtlasID];
				}else if(GraphicName.IndexOf("M") >= 0)
				{
					int AtlasID = Num / 1;

					if(EnemyAtlas_Midium[AtlasID] == null)
					{
						LoadEnemyGraphicAtlas_M(AtlasID);
					}
					return EnemyAtlas_Midium[AtlasID];
				}else if(GraphicName.IndexOf("L") >= 0)
				{
					int AtlasID = Num / 1;
				
					if(EnemyAtlas_Large[AtlasID] == null)
					{
						LoadEnemyGraphicAtlas_L(AtlasID);
					}
					return EnemyAtlas_Large[AtlasID];
				}
			}else{
				// Names shorter than 8 characters, and names with none of S, M or L, both end at
				// small-atlas slot 0. That slot is returned without a load attempt and may be
				// null.
				Debug.Log("Missing EnemyGraphicName : "+GraphicName);
			}
			return EnemyAtlas_Small[0];

		}

		public UIAtlas GetEnemyIconAtlas(string GraphicName)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像名を表示するのに使用するアトラスを取得する
		// @param GraphicName	画像名
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// The text after the first 5 characters is the icon number.
			if(GraphicName.Length >= 5)	{
				string tempName = GraphicName.Substring(5);
				int Num = int.Parse(tempName);
	
				// Icons are grouped 144 per atlas: numbers 0 to 143 give atlas 0, and 300 gives
				// 300 / 144 = 2.
				int AtlasID = Num / 144;
	
				if(EnemyIconAtlas[AtlasID] == null)
				{
					LoadEnemyIconAtlas(AtlasID);
				}
	
				return EnemyIconAtlas[AtlasID];
			}else{
				// Short names return slot 0 as it stands, with no load attempt.
				return EnemyIconAtlas[0];
			}
		}

		public UIAtlas GetBattleIconAtlas(string GraphicName)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像名を表示するのに使用するアトラスを取得する
		// @param GraphicName	画像名
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// The text after the first 12 characters is the icon number.
			if(GraphicName.Length >= 12){
				string tempName = GraphicName.Substring(12);
				int Num = int.Parse(tempName);
	
				// Icons are grouped 60 per atlas: 59 gives atlas 0, 60 gives atlas 1, and 130
				// gives atlas 2.
				int AtlasID = Num / 60;
	
				if(BattleIconAtlas[AtlasID] == null)
				{
					LoadBattleIconAtlas(AtlasID);
				}
	
				return BattleIconAtlas[AtlasID];
			}else{
				return BattleIconAtlas[0];
			}
		}
		public UIAtlas GetCharaCutInAtlas(string GraphicName)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像名を表示するのに使用するアトラスを取得する
		// @param GraphicName	画像名
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			if(GraphicName.Length >= 11){
				string tempName = GraphicName.Substring(11);
				int Num = int.Parse(tempName);
	
				// Cut-ins are grouped 33 per atlas: 32 gives atlas 0, 33 gives atlas 1, and 70
				// gives atlas 2.
				int AtlasID = Num / 33;
	
				if(CharaCutInAtlas[AtlasID] == null)
				{
					LoadCharaCutInAtlas(AtlasID);
				}
	
				return CharaCutInAtlas[AtlasID];
			}else{
				return CharaCutInAtlas[0];
			}
		}

		public UIAtlas GetFieldIconAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Field icons are grouped 50 per atlas: ID 49 gives atlas 0 and ID 120 gives atlas 2.
			// With 30 slots, IDs must stay below 1500.
			int AtlasID = ID / 50;

			if(FieldIconAtlas[AtlasID] == null)
			{
				LoadFieldIconAtlas(AtlasID);
			}

			return FieldIconAtlas[AtlasID];
		}

		public UIAtlas GetFieldBGAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Uses the same 50-per-atlas grouping as the field icons.
			int AtlasID = ID / 50;
			
			if(FieldBGAtlas[AtlasID] == null)
			{
				LoadFieldBGAtlas(AtlasID);
			}

			return FieldBGAtlas[AtlasID];
		}

		public UIAtlas GetEventFieldIconAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Event field icons are grouped 50 per atlas, the same as normal field icons, but are
			// kept in their own array and bundle names.
			int AtlasID = ID / 50;

			if(EventFieldIconAtlas[AtlasID] == null)
			{
				LoadEventFieldIconAtlas(AtlasID);
			}

			return EventFieldIconAtlas[AtlasID];
		}

		public UIAtlas GetEventFieldBGAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Event field backgrounds are grouped 50 per atlas and kept apart from the normal
			// field backgrounds.
			int AtlasID = ID / 50;
			
			if(EventFieldBGAtlas[AtlasID] == null)
			{
				LoadEventFieldBGAtlas(AtlasID);
			}

			return EventFieldBGAtlas[AtlasID];
		}

		public UIAtlas GetBattleStageAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Stage IDs map one to one onto atlas slots, so only IDs 0 to 29 fit.
			int AtlasID = ID;
			
			if(BattleStageAtlas[AtlasID] == null)
			{
				LoadBattleStageAtlas(AtlasID);
			}

			return BattleStageAtlas[AtlasID];
		}

		public UIAtlas GetBattleEventStageAtlas(int ID)
		//--------------------------------------------------------
		// @breif		accessor : 指定した画像IDを表示するのに使用するアトラスを取得する
		// @param ID	画像ID
		// @return 			UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Event stages also map one to one onto slots 0 to 29, in an array separate from the
			// normal stages.
			int AtlasID = ID;
			
			if(EventBattleStageAtlas[AtlasID] == null)
			{
				LoadEventBattleStageAtlas(AtlasID);
			}

			return EventBattleStageAtlas[AtlasID];
		}

		public UIAtlas GetInFrontAtlas()
		//--------------------------------------------------------
		// @breif		accessor : 「決定」「戻る」ボタンの表示に使用するアトラスを取得する
		// @return 		UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Loaded once and kept until UnLoadInFrontAtlas clears the field.
			if(InFrontFieldAndBattle == null)
			{
				LoadInFrontAtlas();
			}
			return InFrontFieldAndBattle;
		}

		public UIAtlas GetTransparentColorAtlas()
		//--------------------------------------------------------
		// @breif		accessor : 「図鑑詳細ウィンドウ」のウィンドウ背景の透明色部分を見やすくするために使用するアトラスを取得する。
		// @return 		UIAtlas	必要なアトラス
		//--------------------------------------------------------
		{
			// Loaded once and kept until UnLoadTransparentColor clears the field.
			if(TransparentColor == null)
			{
				LoadTransparentColorAtlas();
			}
			return TransparentColor;
		}

		//--------------------------------------
		// アンロード
		//--------------------------------------

		public void AllUnLoad()
		//--------------------------------------------------------
		// @breif	アトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------		
		{
			// Releases the bundle-backed groups first, then drops the two Resources atlases. Each
			// of those last two calls runs Resources.UnloadUnusedAssets.
			UnLoadAllEnemy();
			UnLoadAllEnemyIcon();
			UnLoadAllBattleIcon();
			UnLoadAllCutIn();
			UnLoadAllFieldIcon();
			UnLoadAllFieldBG();
			UnLoadAllBattleStage();
			UnLoadAllEventFieldIcon();
			UnLoadAllEventFieldBG();
			UnLoadAllEventBattleStage();

			UnLoadInFrontAtlas();
			UnLoadTransparentColor();
		}

		public void UnLoadAllEnemy()
		//--------------------------------------------------------
		// @breif	敵画像（大中小）のアトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------
		{
			// Without an AssetBundleManager instance nothing is cleared, including the cached
			// references.
			if(AssetBundleManager.Instance != null){
				// Only loaded slots are released, so bundles never requested through this class
				// are not unloaded here.
				for( int i=0 ; i < 200 ; i++ ){
					if(EnemyAtlas_Small[i] != null){
						// The cached reference is cleared before the bundle is released, so a
						// later getter call loads the atlas again.
						EnemyAtlas_Small[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("Enemy_S_Atlas"+i);
					}
	 			}
				for( int i=0 ; i < 200 ; i++ ){
					if(EnemyAtlas_Midium[i] != null){
						EnemyAtlas_Midium[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("Enemy_M_Atlas"+i);
					}
				}
				for( int i=0 ; i < 200 ; i++ ){
					if(EnemyAtlas_Large[i] != null){
						EnemyAtlas_Large[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("Enemy_L_Atlas"+i);
					}
				}			
			}
		}

		public void UnLoadAllEnemyIcon()
		//--------------------------------------------------------
		// @breif	敵アイコンのアトラスを使用するものの画像データ以外をすべて破棄する		
		//--------------------------------------------------------
		{
			// Follows the same rule as the enemy unload. Each non-null slot is cleared and its
			// bundle, named with the loader's prefix and the slot index, is released.
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < EnemyIconAtlas.Length ; i++ ){
					if(EnemyIconAtlas[i] != null){
						EnemyIconAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("CharacterIconAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadAllBattleIcon()
		//--------------------------------------------------------
		// @breif	戦闘用アイコンのアトラスを使用するものの画像データ以外をすべて破棄する	
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < BattleIconAtlas.Length ; i++ ){
					if(BattleIconAtlas[i] != null){
						BattleIconAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("BattleIconAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadAllCutIn()
		//--------------------------------------------------------
		// @breif	カットインのアトラスを使用するものの画像データ以外をすべて破棄する		
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				// The bound is taken from BattleIconAtlas, which has the same 30 slots as
				// CharaCutInAtlas.
				for( int i=0 ; i < BattleIconAtlas.Length ; i++ ){
					if(CharaCutInAtlas[i] != null){
						CharaCutInAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("CutInAtlas_"+i);
					}
				}			
			}
		}
		public void UnLoadAllFieldIcon()
		//--------------------------------------------------------
		// @breif	フィールド用アイコンのアトラスを使用するものの画像データ以外をすべて破棄する	
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < FieldIconAtlas.Length ; i++ ){
					if(FieldIconAtlas[i] != null){
						FieldIconAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("FieldIconAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadAllFieldBG()
		//--------------------------------------------------------
		// @breif	フィールド用背景のアトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < FieldBGAtlas.Length ; i++ ){
					if(FieldBGAtlas[i] != null){
						FieldBGAtlas[i] = null;
						// Uses the same "WorldBackground_" prefix that LoadFieldBGAtlas uses, so a
						// loaded background is released under the name it was loaded with.
						AssetBundleManager.Instance.UnLoadBundle("WorldBackground_"+i);
					}
				}			
			}
		}

		public void UnLoadAllBattleStage()
		//--------------------------------------------------------
		// @breif	戦闘用背景のアトラスを使用するものの画像データ以外をすべて破棄する		
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < BattleStageAtlas.Length ; i++ ){
					if(BattleStageAtlas[i] != null){
						BattleStageAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("BattleStageAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadAllEventFieldIcon()
		//--------------------------------------------------------
		// @breif	イベント用フィールド用アイコンのアトラスを使用するものの画像データ以外をすべて破棄する		
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < EventFieldIconAtlas.Length ; i++ ){
					if(EventFieldIconAtlas[i] != null){
						EventFieldIconAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("EventFieldIconAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadAllEventFieldBG()
		//--------------------------------------------------------
		// @breif	イベント用フィールド用背景のアトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < EventFieldBGAtlas.Length ; i++ ){
					if(EventFieldBGAtlas[i] != null){
						EventFieldBGAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("EventWorldBackground_"+i);
					}
				}			
			}
		}

		public void UnLoadAllEventBattleStage()
		//--------------------------------------------------------
		// @breif	イベント用戦闘用背景のアトラスを使用するものの画像データ以外をすべて破棄する		
		//--------------------------------------------------------
		{
			if(AssetBundleManager.Instance != null){			
				for( int i=0 ; i < EventBattleStageAtlas.Length ; i++ ){
					if(EventBattleStageAtlas[i] != null){
						EventBattleStageAtlas[i] = null;
						AssetBundleManager.Instance.UnLoadBundle("EventBattleStageAtlas_"+i);
					}
				}			
			}
		}

		public void UnLoadInFrontAtlas()
		//--------------------------------------------------------
		// @breif	フィールド＆戦闘シーンの最前面に表示するオブジェクトのアトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------
		{
			// Clearing the field only drops this class's reference to the atlas.
			InFrontFieldAndBattle = null;

			// UnloadUnusedAssets frees every asset that nothing references any more, not just this
			// atlas, and runs as an asynchronous operation.
			Resources.UnloadUnusedAssets();
		}

		public void UnLoadTransparentColor()
		//--------------------------------------------------------
		// @breif	透明色のアトラスを使用するものの画像データ以外をすべて破棄する
		//--------------------------------------------------------
		{
			TransparentColor = null;

			// As with the front atlas, the asset is freed only once nothing else still references
			// it.
			Resources.UnloadUnusedAssets();
		}
	}
}
