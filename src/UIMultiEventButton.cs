/*
 * Makes a GameObject into a button that sends up to three configurable messages through
 * SendMessage: one when a press begins, one after the pointer is held still for pressWaitTime, and
 * one on a tap. The press and click callbacks set the isInput and isWait flags and a timer, which
 * Update uses to detect the long press. Update cancels the long press when the pointer moves
 * beyond waitRadius in world space, as seen by a camera rendering this object's layer. Each
 * event's payload is chosen by its POSTTYPE. Widget colours fade between normal, pressed and
 * disabled through SetTweenColor and UpdateTween, driven from LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class UIMultiEventButton : MonoBehaviour {

	// プッシュイベント用パラメーター
	public Color colorNormal = Color.white;
	public Color colorOnPress = Color.yellow;
	public Color colorDisabled = Color.gray;
	public GameObject eventTargetObject = null;

	public string eventName_PressStart = "DiscButtonMessage";
	public string eventName_PressWait = "DiscButtonMessage";
	public string eventName_Tap = "DiscButtonMessage";

	/// <summary>
	/// Sets the payload each event sends; the p-prefixed fields below are read only when the
	/// matching POSTTYPE selects them.
	/// </summary>
	public POSTTYPE postType_PressStart = POSTTYPE.None;
	public POSTTYPE postType_PressWait = POSTTYPE.None;
	public POSTTYPE postType_Tap = POSTTYPE.None;

	// 変数渡し用
	public int pint_PressStart = int.MaxValue;
	public int pint_PressWait = int.MaxValue;
	public int pint_Tap = int.MaxValue;
	public float pfloat_PressStart = float.MaxValue;
	public float pfloat_PressWait = float.MaxValue;
	public float pfloat_Tap = float.MaxValue;
	public string pstr_PressStart = string.Empty;
	public string pstr_PressWait = string.Empty;
	public string pstr_Tap = string.Empty;
	public GameObject pobj_PressStart = null;
	public GameObject pobj_PressWait = null;
	public GameObject pobj_Tap = null;
	public Transform ptrans_PressStart = null;
	public Transform ptrans_PressWait = null;
	public Transform ptrans_Tap = null;
	public MonoBehaviour pmono_PressStart = null;
	public MonoBehaviour pmono_PressWait = null;
	public MonoBehaviour pmono_Tap = null;

	/// <summary>
	/// Int through MonoBehaviour send the matching configured field; the My values send this
	/// object's GameObject, Transform or name.
	/// </summary>
	public enum POSTTYPE 
	{
		None, 
		Int, 
		Float, 
		String, 
		GameObject, 
		Transform, 
		MonoBehaviour, 
		MyGameObject, 
		MyTransform, 
		MyObjectName,
	}

	public bool isEnabled_PressStart = true;
	public bool isEnabled_PressWait = true;
	public bool isEnabled_Tap = true;

	public float waitRadius = 0.03f;		// 長押し時に動かしたらキャンセルする半径
	public float pressWaitTime = 0.7f;		// 長押しする時間
	public float tweenDuration = 0.2f;		// カラートゥイーンの時間

	public UIWidget[] tweenColorTarget = null;
	private Color tweenFlom = Color.white;
	private Color tweenTo = Color.white;
	private Color tweenNow = Color.white;
	
	Vector3 vecStartPoint = Vector3.zero;
	private Transform trans = null;
	private Camera viewCamera = null;

	/// <summary>
	/// Seconds the current press has lasted. It stops counting on release, so OnClick can still
	/// read the held time.
	/// </summary>
	private float inputTimer = 0;
	private float tweenTimer = 0;

	private bool isTween = false;

	// 長押し判定用
	private bool isInput = false;
	private bool isWait = false;
	/// <summary>
	/// True when all three events were disabled as of the previous LateUpdate; used so a colour
	/// fade starts only when that state changes.
	/// </summary>
	private bool isAllDisabled = false;

	// ボタンなどの子としてもしくは無しでこのスクリプトをアタッチしてください
	private void Awake() {

		// Without assigned targets, the first UIWidget on this object or a child is used; it may
		// be null.
		if( tweenColorTarget == null || tweenColorTarget.Length == 0 ) {
			tweenColorTarget = new UIWidget[1];
			tweenColorTarget[0] = base.gameObject.GetComponentInChildren<UIWidget>();
		}

		// A trigger BoxCollider is added only when the object has none. It is sized to the target
		// widget times the local scales between the widget and this object.
		if( base.gameObject.collider == null ) {
			BoxCollider boxCollider = base.gameObject.AddComponent<BoxCollider>();
			boxCollider.isTrigger = true;

			if( tweenColorTarget != null && tweenColorTarget[0] != null ) {
				Vector2 childScale = GetChildScale(tweenColorTarget[0].transform);
				boxCollider.size = new Vector3(tweenColorTarget[0].width * childScale.x, tweenColorTarget[0].height * childScale.y, 1 );

				Vector3 offset = (Vector3)tweenColorTarget[0].pivotOffset;
				// Moves the centre from the widget's pivot to its middle. A left-pivot widget 100
				// wide has pivot x 0, so offset x is (0 - 0.5) * -100 = 50.
				offset.x = (offset.x - 0.5f) * -(tweenColorTarget[0].width * childScale.x);
				offset.y = (offset.y - 0.5f) * -(tweenColorTarget[0].height * childScale.y);
				offset.z = 0;

				boxCollider.center = offset;
			} else {
				boxCollider.size = new Vector3(1, 1, 1);
			}
		}
	}

	private void Start() {
		GetSameLayerCamera();
		// Calls OnEnable again to set the starting colour from the enable flags, now that the
		// camera lookup has run.
		OnEnable();
	}

	private void Update() {

		if( !isInput ) {
			return;
		}
		if( isEnabled_PressWait ) {
			GetSameLayerCamera();
		}

		inputTimer += Time.deltaTime;

		// The long press stays armed only while the pointer remains within waitRadius of where it
		// went down. Without a camera, the long press is abandoned.
		if( isInput && isWait == true && isEnabled_PressWait == true ) {
			if( viewCamera != null ) {
				Vector3 nowPos = viewCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
				if( waitRadius < Vector3.Distance(nowPos, vecStartPoint) ) {
					isWait = false;
				}
			} else {
				isWait = false;
			}

			// With pressWaitTime 0.7 at 60 frames per second, this fires on about the 42nd frame.
			// BtnMsg_Wait clears isInput, so it fires once per press.
			if( inputTimer >= pressWaitTime && isWait == true ) {
				BtnMsg_Wait();
				SetTweenColor(colorNormal);
			}
		}
	}

	private void LateUpdate() {

		// Fades to disabled only on the frame all three flags turn off, and back to normal only on
		// the frame one turns on again.
		if( !isEnabled_Tap && !isEnabled_PressStart && !isEnabled_PressWait && !isAllDisabled ) {
			// イベント無し
			SetTweenColor(colorDisabled);
		} else if( isEnabled_Tap || isEnabled_PressWait || isEnabled_PressStart ) {
			// 有効化
			if( isAllDisabled ) {
				SetTweenColor(colorNormal);
			}
		}
		isAllDisabled = (!isEnabled_Tap && !isEnabled_PressStart && !isEnabled_PressWait);

		// The tween advances here, after Update and the input callbacks may have started a new
		// one.
		UpdateTween();
	}

	private void OnEnable() {
		if( isEnabled_Tap || isEnabled_PressWait || isEnabled_PressStart ) {
			SetTweenColor(colorNormal);
		} else {
			SetTweenColor(colorDisabled);
		}
	}

	private void OnDisable() {
		SetTweenColor(colorDisabled);
	}
	
	private void OnPress(bool isDown) 
	{
		// Release clears the flags so the timer stops; inputTimer keeps its value for the tap
		// check in OnClick.
		if( !isDown ) {
			if( isEnabled_Tap || isEnabled_PressWait || isEnabled_PressStart ) {
				SetTweenColor(colorNormal);
			}

			isInput = false;
			isWait	= false;
			return;
		}
		// Only the first down event of a press changes colour, sends the press-start message and
		// records the start point.
		if( !isInput ) {
			if( isEnabled_Tap || isEnabled_PressWait || isEnabled_PressStart ) {
				SetTweenColor(colorOnPress);
			}

			if( isEnabled_PressStart == true ) {
				// プレスイベント
				BtnMsg_Press();
			}
			if( isEnabled_PressWait == true ) {

				GetSameLayerCamera();
				// Start point in world space for the waitRadius test in Update.
				vecStartPoint = viewCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			}
		}

		// The timer restarts from zero on every down event.
		isInput = true;
		isWait	= true;
		inputTimer = 0;
	}

	private void OnClick() 
	{
		if( isEnabled_Tap == true ) {
			// The tap is suppressed when long press is enabled and the press lasted pressWaitTime
			// or more. A long press that already fired also left inputTimer at or beyond that
			// time.
			if( isEnabled_PressWait == false || (isEnabled_PressWait == true && inputTimer < pressWaitTime) ) {
				// タップイベント
				BtnMsg_Tap();
			}
		}
	}

	public void SetTweenColor(Color to)
	{
		// Starts from the colour currently shown, so an interrupted fade continues without a jump.
		tweenFlom= tweenNow;
		tweenTo	 = to;
		tweenTimer = 0;
		isTween = true;
	}

	private void UpdateTween()
	{
		if( !isTween ) {
			return;
		}

		tweenTimer += Time.deltaTime;
		// Linear fade: with tweenDuration 0.2, after 0.05 s the colour is a quarter of the way to
		// tweenTo.
		float tweenValue = tweenTimer / tweenDuration;
		if( tweenValue > 1.0f ) tweenValue = 1.0f;
		if( tweenValue < 0.0f ) tweenValue = 0.0f;

		tweenNow = Color.Lerp(tweenFlom, tweenTo, tweenValue);
		if( tweenColorTarget != null ) {
			for( int i = 0; i < tweenColorTarget.Length; ++ i ) {
				if( tweenColorTarget[i] != null ) {
					tweenColorTarget[i].color = tweenNow;
				}
			}
		}

		if( tweenTimer >= tweenDuration ) {
			isTween = false;
		}
	}

	// イベント送信(プレス用)
	private void BtnMsg_Press()
	{
		// Skipped when there is no target object or message name.
		if( eventTargetObject == null || string.IsNullOrEmpty(eventName_PressStart) ) return;
		switch( postType_PressStart ) {
		case POSTTYPE.None:				 eventTargetObject.SendMessage(eventName_PressStart);						break;
		case POSTTYPE.Int: 				 eventTargetObject.SendMessage(eventName_PressStart, pint_PressStart);		break;
		case POSTTYPE.Float: 			 eventTargetObject.SendMessage(eventName_PressStart, pfloat_PressStart);	break;
		case POSTTYPE.String:			 eventTargetObject.SendMessage(eventName_PressStart, pstr_PressStart);		break;
		case POSTTYPE.GameObject:		 eventTargetObject.SendMessage(eventName_PressStart, pobj_PressStart);		break;
		case POSTTYPE.Transform:		 eventTargetObject.SendMessage(eventName_PressStart, ptrans_PressStart);	break;
		case POSTTYPE.MonoBehaviour:	 eventTargetObject.SendMessage(eventName_PressStart, pmono_PressStart);		break;
		case POSTTYPE.MyGameObject:		 eventTargetObject.SendMessage(eventName_PressStart, this.gameObject);		break;
		case POSTTYPE.MyTransform:		 eventTargetObject.SendMessage(eventName_PressStart, this.transform);		break;
		case POSTTYPE.MyObjectName:	 	 eventTargetObject.SendMessage(eventName_PressStart, this.gameObject.name);	break;
		}
	}

	// イベント送信(タップ用)
	private void BtnMsg_Tap()
	{
		if( eventTargetObject == null || string.IsNullOrEmpty(eventName_Tap) ) return;
		switch( postType_Tap ) {
		case POSTTYPE.None:				eventTargetObject.SendMessage(eventName_Tap);						break;
		case POSTTYPE.Int: 				eventTargetObject.SendMessage(eventName_Tap, pint_Tap);				break;
		case POSTTYPE.Float: 			eventTargetObject.SendMessage(eventName_Tap, pfloat_Tap);			break;
		case POSTTYPE.String:			eventTargetObject.SendMessage(eventName_Tap, pstr_Tap);				break;
		case POSTTYPE.GameObject:		eventTargetObject.SendMessage(eventName_Tap, pobj_Tap);				break;
		case POSTTYPE.Transform:		eventTargetObject.SendMessage(eventName_Tap, ptrans_Tap);			break;
		case POSTTYPE.MonoBehaviour:	eventTargetObject.SendMessage(eventName_Tap, pmono_Tap);			break;
		case POSTTYPE.MyGameObject:		eventTargetObject.SendMessage(eventName_Tap, this.gameObject);		break;
		case POSTTYPE.MyTransform:		eventTargetObject.SendMessage(eventName_Tap, this.transform);		break;
		case POSTTYPE.MyObjectName:	 	eventTargetObject.SendMessage(eventName_Tap, this.gameObject.name); break;
		}

		// Tap and long press play the button sound after sending; press-start does not.
		UIButton.PlayButtonSound(this.gameObject);
	}

	// イベント送信(長押し用)
	private void BtnMsg_Wait()
	{
		if( eventTargetObject == null || string.IsNullOrEmpty(eventName_PressWait) ) return;
		switch( postType_PressWait ) {
		case POSTTYPE.None:				eventTargetObject.SendMessage(eventName_PressWait);						break;
		case POSTTYPE.Int: 				eventTargetObject.SendMessage(eventName_PressWait, pint_PressWait);		break;
		case POSTTYPE.Float: 			eventTargetObject.SendMessage(eventName_PressWait, pfloat_PressWait);	break;
		case POSTTYPE.String:			eventTargetObject.SendMessage(eventName_PressWait, pstr_PressWait);		break;
		case POSTTYPE.GameObject:		eventTargetObject.SendMessage(eventName_PressWait, pobj_PressWait);		break;
		case POSTTYPE.Transform:		eventTargetObject.SendMessage(eventName_PressWait, ptrans_PressWait);	break;
		case POSTTYPE.MonoBehaviour:	eventTargetObject.SendMessage(eventName_PressWait, pmono_PressWait);	break;
		case POSTTYPE.MyGameObject:		eventTargetObject.SendMessage(eventName_PressWait, this.gameObject);	break;
		case POSTTYPE.MyTransform:		eventTargetObject.SendMessage(eventName_PressWait, this.transform);		break;
		case POSTTYPE.MyObjectName:	 	eventTargetObject.SendMessage(eventName_PressWait, this.gameObject.name);break;
		}
		// Ends the press, so Update stops checking and the long press fires only once.
		isInput = false;

		UIButton.PlayButtonSound(this.gameObject);
	}

	/**
	 * 同一レイヤーのカメラを取得する
	 */
	private void GetSameLayerCamera() 
	{
		// Keeps the current camera while its culling mask still includes this object's layer.
		if( viewCamera != null && IsSameLayer(viewCamera.cullingMask) ) {
			return;
		}

		// 同一レイヤーのカメラを取得
		Camera[] cameras = Camera.allCameras;
		List<Camera> sameLayerCameraList = new List<Camera>();
		// Takes the first camera in Camera.allCameras whose culling mask includes this object's
		// layer; when none does, viewCamera ends up null.
		for( int i = 0; i < cameras.Length; ++ i ) {
			if( cameras[i] != null && IsSameLayer(cameras[i].cullingMask) ) {
				sameLayerCameraList.Add(cameras[i]);
				viewCamera = cameras[i];
				break;
			}
		}

		if( sameLayerCameraList.Count == 1 ) {
			// 一つだった、そのまま参照
			viewCamera = sameLayerCameraList[0];
		} else if( sameLayerCameraList.Count > 1 ) {
			// いっぱいあるようだ、一番近いやつ設定
			Vector3 position = trans.position;
			int index = 0;
			float minDistance = Vector3.Distance(position, sameLayerCameraList[0].transform.position);
			for( int i = 1; i < sameLayerCameraList.Count; ++ i ) {
				float distance = Vector3.Distance(position, sameLayerCameraList[i].transform.position);
				if( minDistance > distance ) {
					index = i;
					minDistance = distance;
				}
			}
			viewCamera = sameLayerCameraList[index];
		} else {
			viewCamera = null;
		}
	}

	/**
	 * 引数のに自分のレイヤービットが立っていたら真
	 */
	private bool IsSameLayer(int value)
	{
		// Layer 5 gives mask 32; the result is true when that bit is set in value.
		int layer = 1 << this.gameObject.layer;
		if( (value & layer) == 0 ) 
			return false;
		return true;
	}

	/// <summary>
	/// Multiplies the local scales from ChildTarget up to, but not including, this transform.
	/// Returns one when ChildTarget is null, is this transform, or is not below it. For example, a
	/// child at (2,2,1) under a parent at (0.5,0.5,1) gives (1,1,1).
	/// </summary>
	private Vector2 GetChildScale(Transform ChildTarget)
	{
		Vector3 retScale = Vector3.one;

		if( ChildTarget != null ) {
			if( ChildTarget == this.transform ) {
				return retScale;
			}

			bool isFindTransform	= false;
			Stack<Transform> stack = new Stack<Transform>();

			stack.Push(ChildTarget);
			Transform p = ChildTarget;
			do {
				p = p.parent;
				if( p == this.transform ) {
					isFindTransform = true;
					break;
				} else if( p == null ) {
					break;
				}
				stack.Push(p);
			} while( isFindTransform == false);

			if( isFindTransform == true ) {
				p = null;
				do {
					Transform currentTransform = stack.Pop();
					if( currentTransform != null ) {
						retScale.x *= currentTransform.localScale.x;
						retScale.y *= currentTransform.localScale.y;
						retScale.z *= currentTransform.localScale.z;
					}
				} while( stack.Count > 0);
			}
		}

		return retScale;
	}
#region TEST CODE_____________________________________________________________________
	/// <summary>
	/// Log-only receivers, one per payload type, that a message sent to this GameObject can reach
	/// by name.
	/// </summary>
	private void Test(int i) { Debug.Log("int : " + i); }
	private void Test(float f) { Debug.Log("float : " + f); }
	private void Test(string s) { Debug.Log("string : " + s); }
	private void Test(GameObject g) { Debug.Log("GameObject : " + g); }
	private void Test(Transform t) { Debug.Log("Transform : " + t); }
	private void Test(MonoBehaviour m) { Debug.Log("MonoBehaviour : " + m); }
	private void Hoge() { Debug.Log("No Parameter"); }
#endregion

}
