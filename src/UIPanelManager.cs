/*
 * Shows one registered panel at a time by activating and deactivating GameObjects looked up by
 * name. Start fills panelList from UIController's uiCtrlList, leaving every panel inactive at its
 * local origin. BringIn hides the first active panel and activates the requested one, while
 * Dismiss only hides. The anim flag is raised by BringIn and dropped by Dismiss, by Update once
 * waitTime seconds pass after startTime, or by the tween callbacks when every counted
 * TweenPosition has finished.
 */
using UnityEngine;
using System.Collections;
using Rensaren;
using System.Collections.Generic;
using System.Linq;
using System;
using Debugger = Rensaren.Debugger;

public class UIPanelManager : Singleton<UIPanelManager>
{
    public Dictionary<string,GameObject> panelList = new Dictionary<string, GameObject>();
    public float speed = 10;
    private AnimationCurve curve;
    private bool _animation = false;
    public bool anim
    {
        get
        {
            return _animation;
        }
    }
    private GameObject target_obj;
    private readonly Vector3 from_pos = new Vector3(500, 0, 0);
    private readonly Vector3 to_pos = new Vector3(0, 0, 0);
    private float deltaTime = 0;
    private float startTime = 0;
    private float waitTime = 5;
    private int tweenCnt = 0;
    private int bringInCnt = 0;
    private GameObject olb_obj;
    private int dissmissCnt = 0;



    override protected void Awake()
    {
        base.Awake();       
    }

	// Use this for initialization
	override protected void Start () {

        if (UIController.Instance != null)
        {
            // Panels are stored inactive at local zero; Dictionary.Add throws if two panels share
            // a GameObject name.
            for (int i = 0; i < UIController.Instance.uiCtrlList.Length; i++)
            {
                if (UIController.Instance.uiCtrlList[i] != null)
                {
                    UIController.Instance.uiCtrlList[i].gameObject.SetActive(true);
                    UIController.Instance.uiCtrlList[i].gameObject.transform.localPosition = Vector3.zero;
                    UIController.Instance.uiCtrlList[i].gameObject.SetActive(false);
                    panelList.Add(UIController.Instance.uiCtrlList[i].gameObject.name, UIController.Instance.uiCtrlList[i].gameObject);
                }

            }
        }
        curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

	}
	
	// Update is called once per frame
	void Update () {
	    // Example: with waitTime 5 and BringIn at time 12, anim turns false on the first frame
	    // after time 17; after Dismiss sets startTime to 0 the test holds whenever Time.time
	    // exceeds 5.
	    if(Mathf.Abs(startTime - Time.time) > waitTime)
        {
            deltaTime = 0;
            _animation = false;
        }
	}

    /// <summary>
    /// Empty override that does not call the base OnDestroy.
    /// </summary>
    override protected void OnDestroy()
    {
    }


#region tweenBringIn
    public void BringIn(string panel)
    {

        // Dictionary order decides which panel counts as first when several are active; only that
        // one is hidden.
        var panels = from p in panelList
                     where p.Value.activeSelf == true
                     select p.Value;

        GameObject old_obj = panels.FirstOrDefault();

        if (old_obj == null)
        {

        }
        else
        {
            old_obj.SetActive(false);
        }


        bool isExist = false;
        foreach (var key in panelList.Keys)
        {
            if (key == panel)
            {
                isExist = true;
            }
        }
        
        // An unknown name leaves no panel active, since the old one is already hidden, and anim
        // unchanged.
        if (!isExist)
        {
            Debug.Log("Not Select Object name");
            return;
        }
        
        target_obj = panelList[panel];
        target_obj.SetActive(true);

        _animation = true;
        startTime = Time.time;
    }


    private void FindChildSetDelegateWithBringIn(GameObject parent)
    {
        if (parent.transform.childCount != 0)
        {
            // GetComponentsInChildren also returns the parent's own Transform and by default skips
            // inactive children; the childCount guard means a childless parent's own tween is not
            // played.
            foreach (var item in parent.transform.GetComponentsInChildren<Transform>())
            {
                TweenPosition tw = null;
                if ((tw = item.gameObject.GetComponent<TweenPosition>()) != null)
                {
                    Debug.Log("Get Tween Animation");
                    tw.onFinished.Clear();
                    tw.onFinished.Add(new EventDelegate(this, "BringInEnd"));
                    // Puts each tweened object at x 500, keeping its current y and z, before
                    // playing forward.
                    Vector3 pos = new Vector3(from_pos.x, item.gameObject.transform.localPosition.y, item.gameObject.transform.localPosition.z);
                    tw.value = pos;
                    tw.PlayForward();
                    // tweenCnt counts started tweens; BringInEnd and dissmissEnd compare their own
                    // finish counters against it.
                    tweenCnt++;
                }
            }
        }
    }

    private void BringInEnd()
    {
        Debug.Log("BringInEnd");
        bringInCnt++;
        // anim clears once finished tweens reach the started count, for example on the third
        // callback when three tweens were started.
        if(bringInCnt >= tweenCnt)
        {
            _animation = false;
        }
    }
#endregion

#region tweenDismiss

    public void Dismiss()
    {
        IEnumerable<GameObject> panels = from p in panelList
                                         where p.Value.activeSelf == true
                                         select p.Value;
        GameObject old_obj = panels.FirstOrDefault();

        if (old_obj == null)
        {
            Debug.Log("Not Active Old_obj");
        }
        else
        {
            old_obj.SetActive(false);
        }
        // Hiding is immediate, so anim is dropped and startTime zeroed without waiting.
        _animation = false;
        startTime = 0;
    }

    private void dissmissEnd()
    {
        Debug.Log("dissmissEnd");
        dissmissCnt++;
        if (dissmissCnt >= tweenCnt)
        {
            olb_obj.SetActive(false);
            _animation = false;
        }
    }

    private void FindChildSetDelegateWithDissmiss(GameObject parent)
    {
        if (parent.transform.childCount != 0)
        {
            foreach (var item in parent.transform.GetComponentsInChildren<Transform>())
            {
                TweenPosition tw = null;
                if ((tw = item.gameObject.GetComponent<TweenPosition>()) != null)
                {
                    tw.onFinished.Clear();
                    tw.onFinished.Add(new EventDelegate(this, "dissmissEnd"));
                    // Plays each tween backward with dissmissEnd as its only finish callback.
                    tw.PlayReverse();
                    tweenCnt++;
                }
            }
        }
    }

#endregion
}
