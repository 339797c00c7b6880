/// <summary>
/// Boxの当たり判定がある場合に何処区があっているのかを割合で返します
/// スプライトを狙う場合は設定を効かしてくれるようにする。
/// </summary>
using UnityEngine;


/// <summary>
/// Reports where a click landed inside this object's BoxCollider as fractions of its width and
/// height, counted from the bottom-left corner.
/// </summary>
public class UIGetColliderOffset : MonoBehaviour {

	BoxCollider box;
	GameObject myObj;
	Transform trans;
	Transform TL;
	Transform BR;

	/// <summary>
	/// Camera on the same layer as this object, found through Rensaren.OtherEX.GetSameLayerCamera
	/// in Start and again on every click.
	/// </summary>
	Camera _viewCamera;

	/// <summary>
	/// 参照したカメラを返す
	/// </summary>
	/// <value>The view camera.</value>
	public Camera viewCamera{
		get{
			return _viewCamera;
		}
	}

	/// <summary>
	/// 割合を返す
	/// </summary>
	/// <value>割合</value>
	public Vector2 offsetValue{
		get;
		private set;
	}
	/// <summary>
	/// 画像の大きさを返します ※ボックスコライダーの大きさ
	/// もし画像でやる場合はそのまま画像のサイズを入れて下さい
	/// </summary>
	/// <value>The size of the collider.</value>
	public Vector2 ColliderSize{
		get{ return box == null ? Vector2.zero : box.size ; }
	}
	/// <summary>
	/// 最新の割合が取れているかのチェック出力
	/// </summary>
	/// <value><c>true</c> if is newest value; otherwise, <c>false</c>.</value>
	public bool isNewestValue{
		get;
		private set;
	}
	/// <summary>
	/// 使われている事が条件です。 使われてなければ開放されます。
	/// </summary>
	void Start () {
		//画像かボタンにスクリプトを張る
		box = gameObject.GetComponent<BoxCollider>();
		
		// Without a BoxCollider the component removes itself and creates no corner markers.
		if(box == null)
		{
			Destroy(this);
			return;
		}

		//位置移動用のオブジェクトを作る
		trans = transform;
		myObj = this.gameObject;
		Rensaren.OtherEX.GetSameLayerCamera (ref myObj, ref _viewCamera);
		
		// Two inactive helper objects share this object's parent and mark the collider's top-left
		// and bottom-right corners, so their world positions include the parent's transform.
		GameObject TLobj = new GameObject(myObj.name + "_TL");
		TL = TLobj.transform;
		TL.parent = myObj.transform.parent;
		TL.position = myObj.transform.position;
		TL.localScale = Vector3.one;
		TLobj.SetActive(false);
		
		GameObject BRobj = new GameObject(myObj.name + "_BR");
		BR = BRobj.transform;
		BR.parent = myObj.transform.parent;
		BR.position = myObj.transform.position;
		BR.localScale = Vector3.one;
		BRobj.SetActive(false);
	}
	
	/// <summary>
	/// If no camera is found, the offset is set to zero and marked stale.
	/// </summary>
	void OnClick( )
	{
		Rensaren.OtherEX.GetSameLayerCamera (ref myObj, ref _viewCamera);
		if(_viewCamera == null)
		{
			isNewestValue = false;
			offsetValue = Vector2.zero;
			return;
		}
		UpdateColliderSide();		
		// The first touch is read with Input.GetTouch(0), so a touch must be active when this
		// runs.
		Vector3 pos = Input.GetTouch(0).position;
		pos = _viewCamera.ScreenToWorldPoint( pos );

		//  範囲により存在する割合
		float width = (BR.position.x - TL.position.x);
		float high = (TL.position.y - BR.position.y);

		//タッチした位置から左下の角を0としたとき何割なのかの割合
		pos.x -= TL.position.x;
		pos.y -= BR.position.y;

		//割合を値にする
		pos.x /= width;
		pos.y /= high;
		
		offsetValue = pos;
		isNewestValue = true;

		Debug.Log( offsetValue.x.ToString() + "  " + offsetValue.y.ToString());
	}
	
	/// <summary>
	/// Corners are placed in the parent's local space from this object's localPosition, shifted by
	/// the collider's center and half its size; this object's own scale and rotation are not
	/// applied. With localPosition (10, 0), size (100, 40) and center zero, TL is (-40, 20) and BR
	/// is (60, -20).
	/// </summary>
	void UpdateColliderSide()
	{
		// col両端の算出
		TL.parent = trans.parent;
		BR.parent = trans.parent;
		
		// コライダ自身の向きには無関係に指定されたCenterとSizeでTL/BRを決める
		float offSetW = box.size.x * 0.5f;
		float offSetH = box.size.y * 0.5f;
		Vector3 pos = trans.localPosition;
		pos.x = pos.x - offSetW + box.center.x;
		pos.y = pos.y + offSetH + box.center.y;
		TL.localPosition = pos;
		
		pos = trans.localPosition;
		pos.x = pos.x + offSetW + box.center.x;
		pos.y = pos.y - offSetH + box.center.y;
		BR.localPosition = pos;
	}
}
