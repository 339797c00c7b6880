/*
 * Runs the monster menu screen, whose five buttons slide in on entry and slide back out before the
 * scene leaves. Awake caches each button's transform, TweenPosition and UIButtonArgDelivery, and
 * points the buttons' messages at this object. Init repeats that setup if it has not run yet,
 * plays the entry animation and sets the footer's header text. Button presses arrive in
 * DiscButtonMessage, which opens the matching submenu. SceneOutMessage reverses the tweens, and a
 * coroutine keeps the root's isSceneOut false until they finish.
 */
using UnityEngine;
using System.Collections;

public class MonsterSceneManager : UISubController
{
    public GameObject[] objButton;
    private TweenPosition[] tweenUIButton;
    private Transform[] traUIButton;
    private bool[] bUIButtonPop;

    const int MenuNum = 5;

    private UIButtonArgDelivery[] ButtonMessage;

    private bool isMenuInit = false;
	
	void Awake(){
		
		// The flag lets Init call Awake early without building the arrays twice. objButton needs
		// at least MenuNum entries, each with a TweenPosition and a UIButtonArgDelivery.
		if(isMenuInit)return;
		
		this.tweenUIButton = new TweenPosition[MenuNum];
        this.traUIButton = new Transform[MenuNum];
        this.ButtonMessage = new UIButtonArgDelivery[MenuNum];
        this.bUIButtonPop = new bool[MenuNum];

        for (int i = 0; i < MenuNum; i++)
        {
            this.bUIButtonPop[i] = false;

            this.traUIButton[i] = this.objButton[i].transform;
            this.tweenUIButton[i] = this.traUIButton[i].GetComponent<TweenPosition>();
            // Tweens start disabled, so the buttons do not move until SetScenePopAnm runs.
            this.tweenUIButton[i].enabled = false;

            this.ButtonMessage[i] = this.objButton[i].GetComponent<UIButtonArgDelivery>();

            this.ButtonMessage[i].targetObject = this.gameObject;
        }
        isMenuInit = true;
	}

    private void Init()
    {		
		if( !isMenuInit )
		{
			Awake();
		}
		
        this.SetScenePopAnm(true);

        GameObject objFooter = GameObject.Find("Footer");
        
        if (objFooter)
        {
            // DontRequireReceiver avoids an error when nothing under the footer handles
            // SetHeaderInfoStr.
            objFooter.BroadcastMessage("SetHeaderInfoStr",Localization.Localize("MenuMonster_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
        }
    }

    void Update()
    {
    }

    private void SetScenePopAnm(bool flg)
    {
        for (int i = 0; i < MenuNum; i++)
        {
            if (flg == true)
            {
                // The two Toggle calls leave the tween enabled, and ResetToBeginning rewinds it so
                // the slide-in plays from its first frame.
                this.tweenUIButton[i].Toggle();
                this.tweenUIButton[i].Toggle();
                this.tweenUIButton[i].ResetToBeginning();
                Vector3 temp = this.traUIButton[i].localPosition;
                temp.Set(480, this.traUIButton[i].localPosition.y, this.traUIButton[i].localPosition.z);
            }
            else
            {
                // Plays the tween backwards toward its start, which CheckSceneOut detects as a
                // tween factor of zero.
                this.tweenUIButton[i].Play(false);
            }
            this.bUIButtonPop[i] = flg;
        }
    }

    public void SceneFree()
    {
        this.gameObject.SetActive(false);
    }

    public void DiscButtonMessage(int id)
    {
        // Every pop flag is cleared before a submenu opens. Ids outside 0 to 4 open nothing.
        for (int i = 0; i < MenuNum; i++)
        {
            bUIButtonPop[i] = false;
        }
        switch (id)
        {
            case 0://編成
                UIController.Instance.CallMenu("MenuMonsterPartyEdit", 0, true, false, true, false);
                break;
            case 1://強化
                UIController.Instance.CallMenu("MenuMonsterBuildUp", 0, true, false, true, false);
                break;
            case 2://進化
                UIController.Instance.CallMenu("MenuMonsterEvolution", 0, true, false, true, false);
                break;
			case 3://BOX
                UIController.Instance.CallMenu("MenuMonsterBox", 0, true, false, true, false);
                break;
			case 4://図鑑
                UIController.Instance.CallMenu("MenuMonsterPictureBook", 0, true, false, true, false);
                break;
        }
    }


    private void SceneOutMessage(SceneRoot root)
    {
        // Cleared first, so the root treats the scene as still leaving until CheckSceneOut sets it
        // again.
        root.isSceneOut = false;

        this.SetScenePopAnm(false);

        this.StartCoroutine(this.CheckSceneOut(root));
    }

    private IEnumerator CheckSceneOut(SceneRoot root)
    {
        // Waits one frame before the first check, then loops a frame at a time until every button
        // tween's factor is back at zero.
        yield return 0;
        while (true)
        {
            bool isAnm = false;
            for (int i = 0; i < MenuNum; i++)
            {
                if (tweenUIButton[i].tweenFactor != 0)
                {
                    isAnm = true;
                    break;
                }
            }
            if (isAnm)
            {
                yield return 0;
            }
            else
            {
                break;
            }
        }

        root.isSceneOut = true;


    }
}
