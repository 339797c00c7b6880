/*
 * Base class for sub-menus under UIController. It caches the UIPanel, tracks enabled state in
 * isInit, and offers overridable lifecycle hooks. Static helpers build monster icons from a prefab
 * and switch their tap, press and wait input on UIMultiEventButton, and list builders fill a
 * UIGrid and mark party members. For server replies, _ConnectEndCallBack turns a WWW result into
 * an error code through _ConnectEndGetErrorCode and _JsonDecode, then passes it to
 * _ConnectEndReflect, which subclasses override. GetEncodeJson builds a flat JSON object from
 * key/value pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public abstract class UISubController : MonoBehaviour {
	
	//*************************************************
	//UESubController
	//
	// UIController下のサブメニューを制御する親クラス
	//
	//*************************************************
	
	//*************************************************
	// 基本
	// ・使いまわしのきくシステムパーツ
	//*************************************************
	
	public bool isDebug=false;								//デバッグモードのオンオフ
	/// <summary>
	/// False after Awake and Disable, true after Enable.
	/// </summary>
	protected bool isInit=false;							//初期化済みか確認
	public GameObject poolPrefab;							//プレハブを格納しておくオブジェクト
	public UILabel[] labels;								//テキストを格納しうる変数
	public UIButton[] tutorialDisableButton;						// チュートリアルでは押せなくするボタン
	/// <summary>
	/// Close destroys its GameObject and nulls it; PopButtonYes and PopButtonNo replace it with
	/// whatever DestroyPopUP returns.
	/// </summary>
	protected PopUPWindow popup = null;							//ポップアップウィンドウ
	protected UIPanel panel = null;						//自身の親パネル
	protected GameObject markObject = null;				//呼ばれたマーク兼ロックボタン
	
	/// <summary>
	/// Created on the first _JsonDecode and cleared on each later one; the base _JsonDecode adds no
	/// entries.
	/// </summary>
	protected Dictionary<string, object> api_table = null;
	
	/// <summary>
	/// One key/value pair for GetEncodeJson; int and float values are written bare, and any other
	/// value is written as a quoted string.
	/// </summary>
	public struct JsonEncodeData
	{
		public string key;
		public object value;
		
		public JsonEncodeData(string key, object value)
		{
			this.key = key;
			this.value = value;
		}
	}
	
	protected virtual bool isTutorial
	{
		get{ return false; }
	}
	
	///
	///
	/// 【初期化】
	/// UISubControllerを継承している全てのクラスからoverrideして使用できます
	/// 継承されている全てのクラスが呼ばれるようになっています
	///
	protected virtual void Awake()
	{		
		// The UIPanel is looked up only when none is set, so a panel assigned before Awake is
		// kept.
		if(panel == null)
		{
			panel = this.GetComponent<UIPanel>();
		}
		
		isInit = false;
		
	}
	void Start() {
		
	}
	
	protected virtual void CheckTutorial() {
		
	}
	
	protected virtual void SetTutorialDisableButton(bool isTutorial) {
		// Disables every listed button in tutorial mode and re-enables them otherwise; a null
		// array and null entries are skipped.
		if(tutorialDisableButton!=null) {
			for (int i = 0; i < tutorialDisableButton.Length; i++) {
				if (tutorialDisableButton[i] != null) {
					tutorialDisableButton[i].isEnabled = !isTutorial;
				}	
			}
		}
	}
	
	/// <summary>
	///
	/// 【ラベルの文字を空にする】
	/// ラベル変数のテキストを空にします
	///
	/// </summary>
	void DeleteLabels()
	{
		if(labels != null)
		{
			foreach(UILabel label in labels)
			{
				if(label != null)
				{
					label.text = string.Empty;
				}
			}
		}
	}
	
	///
	///
	///【初期化】
	///
	public virtual void Init()
	{
		
	}
	
	///
	///
	///【渡されたメニューを閉じる開始】
	///
	public virtual void Close()
	{
		// After this runs, the PopButton handlers do nothing until a new popup is assigned.
		if(popup != null)
		{
			UnityEngine.Object.Destroy(popup.gameObject);
			popup = null;
		}
	}

	///
	///
	///【渡されたメニューを閉じる終了】
	///
	public virtual void End()
	{
		
	}
	
	
	///
	///
	///【有効化】
	///
	public virtual void Enable()
	{
		isInit = true;
	}
	
	///
	///
	///【無効化】
	///
	public virtual void Disable()
	{
		isInit = false;
	}
	
	
	///
	///
	///【リセット】
	///
	public virtual void Reset()
	{
		
	}
	
	
	///
	///
	///【遷移先メニューを閉じる】
	///
	protected void CloseMenu()
	{
		UIController.Instance.CloseMenu();
	}
	
	
	///
	///
	///【渡されたメニューを閉じる】
	///
	protected void EndMenu(int id = -1)
	{
		// The default id of -1 is passed unchanged to UIController.EndMenu.
		UIController.Instance.EndMenu(id);
	}
	
	
	///
	///
	///【SubControllerの基本部品を全て再セットアップする】
	///
	protected virtual void Setup()
	{
	}
	
#region//【メニューが切れるときのムーブ風の動き】
	
	/// <summary>
	/// 【メニューが切れるときのムーブ風の動き】
	/// </summary>
	/// <param name='tp'>
	/// TweenPositionを指定
	/// </param>
	/// <param name='flag'>
	/// メニューを閉じる場合は-true-、メニューを開く場合は-false-にして下さい
	/// </param>
	protected void PopMovement(TweenPosition tp, bool flag)
	{
		// A tween is started only from a resting end. Opening (flag false) plays in reverse only
		// when the factor is at least 0.99, and closing plays forward only when it is at most
		// 0.01, so a tween at 0.5 keeps running untouched.
		if(!flag)
		{
			if(tp.tweenFactor >= 0.99f) { tp.Play(false); }
		}
		else
		{
			if(tp.tweenFactor <= 0.01f) { tp.Play(true); }
		}
	}
	
#endregion

	///

	///

	/// モンスターアイコンのカラーを変える

	///

	public static void SetMonsterIconColor(GameObject obj, Color col)

	{

		// A missing UIMultiEventButton is skipped, but an Icon/Background child must exist because
		// FindChild's result is used directly.
		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		if(multi_btn != null)

		{

			multi_btn.colorNormal = col;

		}



		// The background may carry either a UISprite or a UISlicedSprite, so both are checked and
		// tinted.
		UISprite backSprite = obj.transform.FindChild("Icon/Background").GetComponent<UISprite>();

		if(backSprite != null)

		{

			backSprite.color = col;

		}

		

		UISlicedSprite backSlicedSprite = obj.transform.FindChild("Icon/Background").GetComponent<UISlicedSprite>();

		if(backSlicedSprite != null)

		{

			backSlicedSprite.color = col;

		}

	}



	///

	///

	/// モンスターアイコンの押下処理を制御

	///

	public static void SetMonsterIconInput(GameObject obj, bool flg)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		// True restores white and enables tap and press-wait; false greys the icon and disables
		// both. Press-start is left unchanged.
		if(flg)

		{

			SetMonsterIconColor(obj, Color.white);

			multi_btn.isEnabled_Tap = true;

			multi_btn.isEnabled_PressWait = true;

		}

		else

		{

			SetMonsterIconColor(obj, Color.gray);

			multi_btn.isEnabled_Tap = false;

			multi_btn.isEnabled_PressWait = false;

		}

	}

	///

	///

	/// モンスターアイコンの押下処理のうち、tapに関する制御

	///

	public static void SetMonsterIconTuch_Tap(GameObject obj, bool flg)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		multi_btn.isEnabled_Tap = flg;

	}

	///

	///

	/// モンスターアイコンの押下処理のうち、pressに関する制御

	///

	public static void SetMonsterIconTuch_Press(GameObject obj, bool flg)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		// Sets isEnabled_PressStart, which is separate from the press-wait flag set by
		// SetMonsterIconTuch_Wait.
		multi_btn.isEnabled_PressStart = flg;

	}



	///

	///

	/// モンスターアイコンの押下処理のうち、waitに関する制御

	///

	public static void SetMonsterIconTuch_Wait(GameObject obj, bool flg)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		multi_btn.isEnabled_PressWait = flg;

	}



	///

	///

	/// モンスターアイコンの押下処理のチェック

	///

	public static bool GetMonsterIconTuch_Tap(GameObject obj)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		return multi_btn.isEnabled_Tap;

	}

	///

	///

	/// モンスターアイコンの押下処理のうち、pressに関する制御

	///

	public static bool GetMonsterIconTuch_Press(GameObject obj)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		return multi_btn.isEnabled_PressStart;

	}



	///

	///

	/// モンスターアイコンの押下処理のうち、waitに関する制御

	///

	public static bool GetMonsterIconTuch_Wait(GameObject obj)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		return multi_btn.isEnabled_PressWait;

	}





	public static void SetMonsterIcon_tweenDuration(GameObject obj, float flg)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		multi_btn.tweenDuration = flg;

	}

	///

	///

	/// モンスターアイコンの押下処理のうち、pressに関する制御

	///

	public static float GetMonsterIcon_tweenDuration(GameObject obj)

	{

		//　使用中モンスターのアイコン処理

		UIMultiEventButton multi_btn = obj.GetComponent<UIMultiEventButton>();

		return multi_btn.tweenDuration;

	}





	///

	/// モンスターアイコンを生成して返します

	///

	public static GameObject SetMonsterIcon(GameObject rootObj, CharacterParameter param, bool frame=true, bool check=false, bool price=false)

	{

		// Loads the default MonsterIcon prefab from Resources and hands it to the overload that
		// instantiates it.
		GameObject iconObj = Resources.Load("Prefab/MenuMonster/MonsterIcon") as GameObject;

		return SetMonsterIcon(iconObj, rootObj, param, frame, check, price);

	}



	///

	/// 指定されたプレハブからモンスターアイコンを生成して返します

	///

	public static GameObject SetMonsterIcon(GameObject iconObj, GameObject rootObj, CharacterParameter param, bool frame=true, bool check=false, bool price=false)

	{

		// The icon is parented under rootObj at local z -5, unrotated and unscaled. It and its
		// direct children take rootObj's layer; deeper descendants keep their own layer.
		GameObject spriteObj = UnityEngine.Object.Instantiate(iconObj, Vector3.zero, Quaternion.identity) as GameObject;

		spriteObj.name = "MonsterIcon";

		spriteObj.transform.parent = rootObj.transform;

		spriteObj.transform.localPosition = new Vector3(0, 0, -5.0f);

		spriteObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

		spriteObj.transform.localScale = Vector3.one;

		spriteObj.layer = rootObj.layer;

		foreach(Transform obj in spriteObj.transform)

		{

			obj.gameObject.layer = rootObj.layer;

		}

		MonsterSprite.ChangeIconSprite(ref spriteObj, param, new Vector2(1.0f,1.0f), frame);

		UIMultiEventButton muti = spriteObj.GetComponent<UIMultiEventButton>();

		// This icon's events go to rootObj, whereas SetMonsterIconList sends them to this
		// controller.
		muti.eventTargetObject = rootObj;

		// check enables the UIToggle and price enables the first child UILabel; the Favorite
		// sprite shows only for a non-null param marked favorite.
		spriteObj.GetComponent<UIToggle>().enabled = check;

		if(spriteObj.GetComponentInChildren<UILabel>()!=null) {

			spriteObj.GetComponentInChildren<UILabel>().enabled = price;

		}

		UISprite sprite=spriteObj.transform.FindChild("Favorite").GetComponent<UISprite>();

		if(param!=null) {

			sprite.enabled=param.favorite;

		} else {

			sprite.enabled = false;

		}

		return 	spriteObj;

	}



	///

	///

	/// 指定されたオブジェクトに引数のパラメータを持ったモンスターアイコンを生成して、リストを返す

	///this.name, objにEventを設定

	protected List<GameObject> SetMonsterIconList(GameObject rootObj, List<CharacterParameter> monsterList, GameObject DontDestroyObj=null, bool frame=true, bool check=false, bool price=false, bool name_10000=false) {

		List<GameObject> spriteObjList = new List<GameObject>();

		GameObject iconObj = Resources.Load("Prefab/MenuMonster/MonsterIcon") as GameObject;

		spriteObjList.Clear();



		// 指定されたオブジェクトの子オブジェクトを全て削除する

		for (int i = rootObj.transform.childCount - 1; i >= 0; i--)

		{

			// Children are removed from the last index down so the remaining indices stay valid.
			// Each one is unparented before Destroy, which acts only at frame end, so the grid
			// stops counting it at once.
			Transform obj = rootObj.transform.GetChild(i);

			if(DontDestroyObj==null || DontDestroyObj!=obj.gameObject) {

				obj.parent = null;

				UnityEngine.Object.Destroy(obj.gameObject);

			}

		}

		int index = 0;

		// A kept object becomes element 0 and shifts new icons by one, so icon j sits at j +
		// index; with a kept object, monsterList[2] ends up at spriteObjList[3].
		if(DontDestroyObj!=null) {

			spriteObjList.Add(DontDestroyObj);

			index = 1;

			foreach(Transform obj in spriteObjList[0].transform)

			{

				obj.gameObject.layer = rootObj.layer;

			}

		}

		// モンスターリストの分だけ、モンスタースプライトをリストに格納

		for (int j = 0; j < monsterList.Count; j++)

		{

			GameObject obj = UnityEngine.Object.Instantiate(iconObj) as GameObject;

			spriteObjList.Add(obj);

			// Names carry the monsterList index (ListMonster_0, ListMonster_1, and so on), offset
			// by 10000 when name_10000 is set; SetMonsterDeckCheck parses this suffix.
			if(name_10000==false) {

				spriteObjList[j + index].name = "ListMonster_" + j;

			}

			if(name_10000==true) {

				spriteObjList[j + index].name = "ListMonster_" + (j+10000);

			}

			spriteObjList[j + index].transform.parent = rootObj.transform;

			spriteObjList[j + index].transform.localPosition = Vector3.zero;

			spriteObjList[j + index].transform.localScale = Vector3.one;

			spriteObjList[j + index].layer = rootObj.layer;

			foreach(Transform child in spriteObjList[j + index].transform)

			{

				child.gameObject.layer = rootObj.layer;

			}



			MonsterIconFunc monsterIcon = spriteObjList[j + index].GetComponent<MonsterIconFunc>();

			monsterIcon.Param = monsterList[j];

			// ChangeIconSprite takes the object by ref, so the object it leaves behind is written
			// back into the list.
			GameObject listMonsterIconTemp = spriteObjList[j + index];

			MonsterSprite.ChangeIconSprite(ref listMonsterIconTemp, monsterList[j], new Vector2(1.0f,1.0f), frame);

			spriteObjList[j + index] = listMonsterIconTemp;

			UIMultiEventButton muti = spriteObjList[j + index].GetComponent<UIMultiEventButton>();

			muti.eventTargetObject = this.gameObject;

			spriteObjList[j + index].GetComponent<UIToggle>().enabled = check;

			spriteObjList[j + index].GetComponentInChildren<UILabel>().enabled = price;

			UISprite sprite=spriteObjList[j + index].transform.FindChild("Favorite").GetComponent<UISprite>();

			sprite.enabled=monsterList[j].favorite;

		}



		// Grid layout is recomputed once, after all icons are added.
		rootObj.GetComponent<UIGrid>().Reposition();

		return spriteObjList;

	}



	///

	///

	/// 指定されたオブジェクトのListMonster_を検索して、pertyに所属するモンスターわカーソルをセット

	///

	protected void SetMonsterDeckCheck(ref List<GameObject> spriteObjList, List<CharacterParameter> monsterList, PartyUnits party, bool input)

	{

		// 指定されたオブジェクトを検索して、ListMonsterが有るか探す

		for (int i = 0; i < spriteObjList.Count; i++)

		{

			// Only objects whose name contains ListMonster_ are handled; a kept object without
			// that name is skipped.
			if(spriteObjList[i].name.IndexOf("ListMonster_") >= 0)

			{

				// 所持モンスターの数値を取り出す

				string numStr = spriteObjList[i].name.Substring("ListMonster_".Length);

				// The suffix is used as the monsterList index, so ListMonster_3 checks
				// monsterList[3].
				int num = int.Parse(numStr);

				bool decksetFlg = false;



				// モンスターのstoreIDを比較して、使用中モンスターが有るか探す

				for (int j = 0; j < 4; j++)

				{

					// Compares against party slots 0 to 3, so party.monsters needs at least four
					// entries. A match checks the toggle and applies input, so members can be
					// locked by passing false.
					if(monsterList[num] == party.monsters[j])

					{

						decksetFlg = true;

						spriteObjList[i].GetComponent<UIToggle>().value = true;

						SetMonsterIconInput(spriteObjList[i], input);

						break;

					}

				}



				// 使用中モンスターでない場合は、toggleを外す

				if(decksetFlg == false)

				{

					// Monsters not in the party are unchecked and always left fully enabled.
					spriteObjList[i].GetComponent<UIToggle>().value = false;

					SetMonsterIconInput(spriteObjList[i], true);

				}

				UISprite sprite=spriteObjList[i].transform.FindChild("Favorite").GetComponent<UISprite>();

				if(monsterList[num]!=null) {

					sprite.enabled=monsterList[num].favorite;

				} else {

					sprite.enabled = false;

				}

			}

		}

	}
	
	#region // ポップアップ

	public virtual void PopButtonYes()

	{

		// The field takes DestroyPopUP's return value, so later presses act only if that value is
		// non-null.
		if(popup != null) { popup = popup.DestroyPopUP(); }

	}



	public virtual void PopButtonNo()

	{

		if(popup != null) { popup = popup.DestroyPopUP(); }

	}
	#endregion
	
	#region ポップアップを閉じるのを誰から受けるかで処理をしたいです用の関数でした　今は使ってません
	public virtual void ClosePopUp()
	{
		
	}
	#endregion
	
	#region //【json形式をエンコード関数】
	
	///
	///
	/// 【json形式をエンコード関数】
	///
	///
	public virtual string GetEncodeJson(params JsonEncodeData[] param)
	{
		// Builds a one-level object, appending keys and values as given with no escaping. For
		// example, ("id", 5) and ("name", "a") give {"id":5,"name":"a"}, while bool or double
		// values come out quoted.
		StringBuilder builder = new StringBuilder();
		
		// 全体
		builder.Append("{");
		
		// 連結
		for(int i = 0; i < param.Length; i++)
		{
			// キー
			builder.Append("\"");
			builder.Append(param[i].key);
			builder.Append("\":");
			
			// 値
			if(param[i].value is int ||
				param[i].value is float)
			{
				builder.Append(param[i].value.ToString());
			}
			else
			{
				builder.Append("\"");
				builder.Append(param[i].value.ToString());
				builder.Append("\"");
			}
			
			// カンマ
			if(i != param.Length - 1)
			{
				builder.Append(",");
			}
		}
		// 全体
		builder.Append("}");
		
		string returnText = builder.ToString();

		Debug.Log(returnText);

		return returnText;
	}
	
	#endregion
	
	
	#region // サーバ通信
	
	public void _ConnectEndCallBack(bool result, object notice)
	{
		Debug.Log("result : " + result + ", notice : " + notice);
		
		// The decoder is bound to this instance's _JsonDecode, so a subclass override of it is the
		// one used.
		_ConnectEndReflect(_ConnectEndGetErrorCode(result, notice, this._JsonDecode));
	}
	
	/// <summary>
	/// サーバー通信終了後にエラーコードによって行われる処理
	/// </summary>
	/// <param name='error_code'>
	/// サーバーから送られてきたエラーコード
	/// </param>
	protected virtual void _ConnectEndReflect(int error_code)
	{
		// The base reacts to no code; subclasses override this to act on 0, -1 or server codes.
		switch(error_code)
		{
		case 0:
			break;
		}
	}
	
	/// <summary>
	/// サーバー通信の返答や取得を行う関数
	/// </summary>
	/// <returns>
	/// The error_code
	/// </returns>
	/// <param name='result'>
	/// サーバーとの接続が成功したか
	/// </param>
	/// <param name='notice'>
	/// サーバーから送られてきた受信データ
	/// </param>
	protected virtual int _ConnectEndGetErrorCode(bool result, object notice, Func<string, int> jsonDecodeAction)
	{
		if(result && notice != null)
		{
			WWW wwwData = notice as WWW;
			if(wwwData != null)
			{
				if(string.IsNullOrEmpty(wwwData.error))
				{
					return jsonDecodeAction(wwwData.text);
				}
			}
		}
		
		return -1;
	}
	
	protected virtual int _JsonDecode(string json)
	{
		Debug.Log(json);
		
		if(api_table == null)
		{
			api_table = new Dictionary<string, object>();
		}
		else
		{
			api_table.Clear();
		}
		
		int error_code = 0;
		
		LitJson.JsonReader reader = new LitJson.JsonReader(json);
		
		// Keys are matched by token value, and the following token is read as their value. Order
		// matters: {"error_code":3,"error_text":"x"} returns 3, but
		// {"error_text":"x","error_code":3} returns -1 because error_code is still 0 when the text
		// is seen.
		while(reader.Read())
		{
			string key = reader.Value != null ? reader.Value.ToString() : string.Empty;
			
			if (key.Equals("error_code"))
			{
				// The token after error_code must be an integer, or int.Parse throws.
				reader.Read(); error_code = int.Parse(reader.Value.ToString());
			}
			
			if (key.Equals("error_text"))
			{
				reader.Read();
				
				if (!string.IsNullOrEmpty(reader.Value.ToString()) && error_code == 0)
				{
					Debug.LogError("error_text : " + reader.Value.ToString());
					return -1;
				}
			}
		}
		
		Debug.Log("error_code : " + error_code);
		
		return error_code;
	}
	
	#endregion
}
