/*
 * Relays an NGUI button click to another object through Unity's SendMessage, carrying one argument
 * chosen in the inspector. Awake finds or adds the UIButton on the same object and makes ToButton
 * its only click handler. ToButton picks the payload by the type field and sends eventFunctionName
 * to targetObject, or logs an error saying what was missing. Because of ExecuteInEditMode, Awake
 * also runs in the editor.
 */
using UnityEngine;
using Rensaren;
using System;

using Debugger = Rensaren.Debugger;

[ExecuteInEditMode]
public class UIButtonArgDelivery : MonoBehaviour
{

    public UIButton button
    {
        get;
        private set;
    }

    /// <summary>
    /// Selects which field, if any, ToButton passes as the message argument; the My entries send
    /// this object's own GameObject, Transform or name instead of a stored value.
    /// </summary>
    public enum TYPE_LIST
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
        MyObjectName
    };

    public TYPE_LIST type;

    public int postInt;
    public float postFloat;
    public string postStr;
    public GameObject postObj;
    public Transform postTrans;
    public MonoBehaviour postMono;

    public GameObject targetObject;
    /// <summary>
    /// SendMessage looks this method name up on every MonoBehaviour of targetObject; an empty value
    /// makes ToButton log an error instead of sending.
    /// </summary>
    public string eventFunctionName = "DiscButtonMessage";

    void Awake()
    {
        button = gameObject.GetComponent<UIButton>();
        if (button == null)
        {
            button = gameObject.AddComponent<UIButton>();
        }

        if (button.onClick == null)
        {
            button.onClick = new System.Collections.Generic.List<EventDelegate>();
        }

        // Clearing first drops any click handlers already on the button, so ToButton is the only
        // one and repeated Awake calls do not stack duplicates.
        button.onClick.Clear();
        button.onClick.Add(new EventDelegate(this, "ToButton"));
    }

    void ToButton()
    {
		if (targetObject != null && !string.IsNullOrEmpty (eventFunctionName)) {
			switch (type) {
			case TYPE_LIST.None:
				targetObject.SendMessage (eventFunctionName);
				break;
			case TYPE_LIST.Int:
				targetObject.SendMessage (eventFunctionName, postInt);
				break;
			case TYPE_LIST.Float:
				targetObject.SendMessage (eventFunctionName, postFloat);
				break;
			case TYPE_LIST.String:
				targetObject.SendMessage (eventFunctionName, postStr);
				break;
			case TYPE_LIST.GameObject:
				targetObject.SendMessage (eventFunctionName, postObj);
				break;
			case TYPE_LIST.Transform:
				targetObject.SendMessage (eventFunctionName, postTrans);
				break;
			case TYPE_LIST.MonoBehaviour:
				targetObject.SendMessage (eventFunctionName, postMono);
				break;
			case TYPE_LIST.MyGameObject:
				targetObject.SendMessage (eventFunctionName, gameObject);
				break;
			case TYPE_LIST.MyTransform:
				targetObject.SendMessage (eventFunctionName, transform);
				break;
			case TYPE_LIST.MyObjectName:
				targetObject.SendMessage (eventFunctionName, gameObject.name);
				break;
			default:
				break;
			}
		} else {
			// Reached when the target is null, the function name is empty, or both; each branch
			// logs which side was missing.
			string errorString = gameObject.name + " button message is not call !" ;
			if (targetObject == null && !string.IsNullOrEmpty (eventFunctionName)) {
				Debug.LogError(errorString + "\nTarget : Null, Function : " + eventFunctionName);
			} else if (targetObject != null && string.IsNullOrEmpty (eventFunctionName)) {
				Debug.LogError(errorString + "\nTarget : " + targetObject.name + ", Function : " + eventFunctionName);
			} else {
				Debug.LogError(errorString + "\nTarget : Null, Function : " + eventFunctionName);
			}
		}
    }
}
