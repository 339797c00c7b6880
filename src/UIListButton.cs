/*
 * Extends the scroll list so each row's UIButtonMessage is aimed either at
 * scriptWithMethodToInvoke with methodToInvoke, or at this object's OnButtonMessage, which finds
 * the clicked row in objs and raises onButtonMessageEvent. buttonScriptList maps row positions to
 * their UIButtonMessage. SetUIButtonMessage rebuilds it for every row and is hooked to the base
 * class's end-of-create and delete events while the component is enabled, because rows are created
 * over several frames and deleting shifts positions. The single-row AddCreate overloads wire only
 * the row they just added.
 */
using UnityEngine;
using System.Linq;

public class UIListButton : UIScrollList {
	public delegate void OnButtonMessageEvent( GameObject button );

	//OnButtonMessageを使うときに呼ぶメソッドを定義したMonoBehavior
	public MonoBehaviour scriptWithMethodToInvoke;
	//scriptWithMethodToInvokeで呼ぶメソッド名の初期設定用
	public string methodToInvoke = string.Empty;
	//UIButtonMessage
	private System.Collections.Generic.Dictionary<int,UIButtonMessage> buttonScriptList = new System.Collections.Generic.Dictionary<int, UIButtonMessage>();

	//SetUIButtonMessageで作りたてのListButtonにボタンなどをセットできる
	public event OnButtonMessageEvent onButtonMessageEvent;


	/// <summary>
	/// The base Create spawns rows in a coroutine, so the call below runs before any new row
	/// exists; the rows get wired when onEndCreate fires.
	/// </summary>
	public void Create (GameObject parent, GameObject prefab, int num){
		Debug.Log ("UIListButton::Create");
		base.Create (parent, prefab, num);
		SetUIButtonMessage ();
	}
	/// <summary>
	/// Adds the create.
	/// 
	/// ボタン登録
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="prefab">Prefab.</param>
	/// <param name="num">Number.</param>
	public void AddCreate(GameObject parent, GameObject prefab , int num){
		base.AddCreate (parent, prefab , num);
		SetUIButtonMessage ();
	}

	/// <summary>
	/// ボタン登録(safe byte)
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="prefab">Prefab.</param>
	public void AddCreate(GameObject parent,GameObject prefab)
	{
		//パネルを追加する
		base.AddCreate(parent , prefab);
		//追加したパネルにデータをセットする
		int count = objs.Count - 1;
		buttonScriptList.Add(count,objs[count].GetComponent<UIButtonMessage>());
		//セットしたデータにボタンの処理をセット
		if(scriptWithMethodToInvoke != null)
		{
			buttonScriptList[count].target = scriptWithMethodToInvoke.gameObject;
			buttonScriptList[count].functionName = methodToInvoke;
		}else
		{
			buttonScriptList[count].target = this.gameObject;
			buttonScriptList[count].functionName = "OnButtonMessage";
		}
	}

	/// <summary>
	/// ボタン登録(safe byte) 容量　小
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="prefab">Prefab.</param>
	/// <param name="str">String.</param>
	public void AddCreate(GameObject parent,GameObject prefab,string str)
	{
		//パネルを追加する
		base.AddCreate(parent , prefab ,str);
		//追加したパネルにデータをセットする
		int count = objs.Count - 1;
		buttonScriptList.Add(count,objs[count].GetComponent<UIButtonMessage>());
		//セットしたデータにボタンの処理をセット
		if(scriptWithMethodToInvoke != null)
		{
			buttonScriptList[count].target = scriptWithMethodToInvoke.gameObject;
			buttonScriptList[count].functionName = methodToInvoke;
		}else
		{
			buttonScriptList[count].target = this.gameObject;
			buttonScriptList[count].functionName = "OnButtonMessage";
		}
	}

	//パネルの作成が終わったら
	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the handlers from being added
		// twice when the object is enabled again.
		base.onEndCreate += SetUIButtonMessage;
		base.onDeleteList += SetUIButtonMessage;
	}

	void OnDisable()
	{
		base.onEndCreate -= SetUIButtonMessage;
		base.onDeleteList -= SetUIButtonMessage;
	}

	private void SetUIButtonMessage()
	{
		Debug.Log ("UIListButton::SetUIButtonMessage");
		buttonScriptList.Clear();
		for(int i = 0 ; i < objs.Count ; i ++)
		{
			UIButtonMessage message = objs[i].GetComponent<UIButtonMessage>();
			if(scriptWithMethodToInvoke != null)
			{
				message.target = scriptWithMethodToInvoke.gameObject;
				message.functionName = methodToInvoke;
			}else
			{
				message.target = this.gameObject;
				message.functionName = "OnButtonMessage";
			}
			buttonScriptList.Add( i , message );

			UIButton button = new UIButton();
			var assign = button.onClick.Where( (EventDelegate p) => string.Empty == p.methodName );
			var mainEvents = assign.FirstOrDefault();
			Debug.Log("message.functionName : " + message.functionName);
		}
	}

 	/// <summary>
 	/// Private, so it is reached only by name through SendMessage, with the clicked button's
 	/// GameObject as argument. A button that is not a row in objs is ignored.
 	/// </summary>
 	private void OnButtonMessage(GameObject button)
	{
		var wherebutton = objs.Where( ( GameObject p ) =>
		                             {
			                         return ( p == button );
		                             } );
		var firstobj = wherebutton.FirstOrDefault();
		if(firstobj != null)
		{
			int num = SearchObjectListNumber( firstobj );
			Rensaren.Debugger.PushLog(num + "番目のボタンが押された！" );
			if(onButtonMessageEvent != null)onButtonMessageEvent( firstobj );
		}
	}
}
