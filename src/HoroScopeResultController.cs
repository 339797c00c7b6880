/*
 * Controller for the fortune result screen, showing the advice, lucky point, rank text and sprite
 * for a rank. The statics setRank, prevRank and consID are shared outside any instance. Start
 * hides the header and footer. The OK button returns home when OtherZodiacPanel reports it was
 * called from the home menu, and otherwise opens a popup whose text depends on
 * SOLNERENDivination.user_rankID. Pressing Yes on that popup sets isDestroyPopup, which lets
 * ClosePopUp restore the header and footer and then either end the tutorial or return to MenuHome.
 */
using UnityEngine;
//==========================================================================
using LitJson;
using protectWeb;
using Rensaren.Toast;
using Rensaren.VirtualCamera;

public class HoroScopeResultController : UISubController
{
#region StaticValues
    //表示するランクを値で示す
    public static int setRank = 1;
    /// <summary>
    /// Set by Init to the rank it last displayed.
    /// </summary>
    public static int prevRank = 0;
    public static SOLNERENDivination.CONSTELLATION consID = SOLNERENDivination.CONSTELLATION.AQUARIUS;
#endregion

    public UILabel userRank;
    public UISprite userConstellationSprite;
    public UILabel adviceTitleLabel;
    public UILabel adviceLabel;
    public UILabel fortunePointTitleLabel;
    public UILabel fortunePointLabel;
    public UIButton okButton;
    public UILabel okLabel;
    public UIButton otherRankButton;
    public UILabel otherRankLabel;
	public UILabel divinationNameLabel;

    private PopUPWindow popupWindow;
    private bool isDestroyPopup;

    /// <summary>
    /// OK sits to the right of the other-rank button when that button is shown, and in the center
    /// when it is hidden.
    /// </summary>
    private Vector3 pos_okButtonRight = new Vector3(75,-275,0);
    private Vector3 pos_okButtonCenter = new Vector3(0,-275,0);
    private int iRate = -1;

    public static readonly int[] jewelValues = new int[]{ 1,2,3 };


    /// <summary>
    /// True while the current tutorial step is any of the three fortune steps.
    /// </summary>
    protected override bool isTutorial
    {
        get
        {
            return 
                Tutorial.instance.IsCurrentTutorial ("t_FortuneA")
                    || Tutorial.instance.IsCurrentTutorial ("t_FortuneB")
                    || Tutorial.instance.IsCurrentTutorial ("t_FortuneC");
        }
    }

    //占い前半チュートリアル中か否か
    public bool isTutorialFlag
    {
        get{ return isTutorial;}
    }

    private void Init()
    {
        SetHoroscopeInfo(setRank);
        prevRank = setRank;

        // Layout here depends on whether any tutorial is active, not only the fortune steps.
        if (Tutorial.instance.isTutorial)
        {
            otherRankButton.gameObject.SetActive(false);
            okButton.gameObject.transform.localPosition = pos_okButtonCenter;
        }
        else
        {
            otherRankButton.gameObject.SetActive(true);
            okButton.gameObject.transform.localPosition = pos_okButtonRight;
        }
    }


    // Use this for initialization
    void Start () 
    {
        // The header and footer stay hidden until the OK home path or ClosePopUp turns them back
        // on.
        UIController.Instance.objHeaderFooter.SetActive(false);
        isDestroyPopup = false;
        if (adviceTitleLabel!=null)
        {
            adviceTitleLabel.text = "Advice";
        }
        if (fortunePointTitleLabel!=null)
        {
            fortunePointTitleLabel.text = "LuckyPoint";
        }
	}
	

    private void OnTapOtherRanking() 
    {
        UIController.Instance.CallMenu("OtherZodiacPanel", 0,     false,false ,  true , false);
    }


    private void OnTapOKButton()
    {
        // The OtherZodiacPanel singleton decides whether OK returns home directly or shows the
        // effect popup.
        if(OtherZodiacPanel.Single.calledFromMenuHome)
        {
            UIController.Instance.CallMenu("MenuHome", 0,     true,false ,  true , false);
            UIController.Instance.objHeaderFooter.SetActive(true);
        }
        else
        {
            StartPopUp();
        }
    }

    /// <summary>
    /// 占いの結果を入れる
    /// </summary>
    public void SetHoroscopeInfo(int rank)
    {
		// Each label is null-checked before use, so a screen lacking some of them still fills the
		// rest.
		if (divinationNameLabel!=null)
		{
			divinationNameLabel.text = Localization.Localize("Today_fortune");
		}
        
        if (adviceTitleLabel!=null)
        {
            adviceTitleLabel.text = "Advice";
        }

        if (adviceLabel!=null)
        {
            adviceLabel.text = DivinationLibrary.GetTextDivination(rank);
        }

        if (fortunePointTitleLabel!=null)
        {
            fortunePointTitleLabel.text = "LuckyPoint";
        }

        if (fortunePointLabel!=null)
        {
            fortunePointLabel.text = DivinationLibrary.GetTextAdvice(rank);
        }

        if (userRank != null)
        {
            userRank.text = DivinationLibrary.GetRankString(rank);
            // The rank also picks the bottom gradient color of the rank label.
            userRank.gradientBottom = SOLNERENDivination.SetRankColor(rank);
        }

        if (userConstellationSprite != null)
        {
            userConstellationSprite.spriteName = DivinationLibrary.GetConfSpriteName(rank);
        }
        userRank.gradientBottom = SOLNERENDivination.SetRankColor(rank);
    }

    public void StartPopUp()
    {
        int num = SOLNERENDivination.user_rankID;

        string strMessageTitle = string.Empty;
        string strMessageBody = string.Empty;

        // The window is created once and reused on later calls while the reference is set.
        if (popupWindow == null)
			popupWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject);

        // Messages depend on the rank: 1 or below is good, 2 to 5 normal, 6 to 9 not good, and 10
        // and above nothing. "$1" is replaced with the rank, so rank 3 shows the normal texts with
        // "3".
        if (1 >= num)
        {
            strMessageTitle = Localization.Localize("Effect_good_title");
            strMessageBody = Localization.Localize("Effect_good");
            strMessageBody = strMessageBody.Replace("$1", num.ToString());
            popupWindow.SetUPData ( base.gameObject, strMessageTitle, strMessageBody, "OK", "Back" );

        }
        else if ((num==2)||(num==3)||(num==4)||(num==5))
        {
            strMessageTitle = Localization.Localize("Effect_normal_title");
            strMessageBody = Localization.Localize("Effect_normal");
            strMessageBody = strMessageBody.Replace("$1", num.ToString());
            popupWindow.SetUPData ( base.gameObject, strMessageTitle, strMessageBody, "OK", "Back" );
        }
        else if ((num==6)||(num==7)||(num==8)||(num==9))
        {
            strMessageTitle = Localization.Localize("Effect_notgood_title");
            strMessageBody = Localization.Localize("Effect_notgood");
            strMessageBody = strMessageBody.Replace("$1", num.ToString());
            popupWindow.SetUPData ( base.gameObject, strMessageTitle, strMessageBody, "OK", "Back" );
        }
        else
        {
            strMessageTitle = Localization.Localize("Effect_nothing_title");
            strMessageBody = Localization.Localize("Effect_nothing");
            strMessageBody = strMessageBody.Replace("$1", num.ToString());
            popupWindow.SetUPData ( base.gameObject, strMessageTitle, strMessageBody, "OK", "Back" );
        }
        popupWindow.SetUp_Yes();
    }


	public void TapPopUpCloseButton()
	{
	}


    /// <summary>
    /// Dispatches by button name. Only "BtnOK" and "BtnOther" do anything.
    /// </summary>
    private void DiscButtonMessage(string str)
    {
            if (str == "BtnOK")
            {
                OnTapOKButton();
            }
            else if (str == "BtnOther")
            {
                OnTapOtherRanking();
            }
    }

    /// <summary>
    /// Yes stores DestroyPopUP's return value and sets isDestroyPopup. ClosePopUp proceeds only
    /// when that stored reference is null.
    /// </summary>
    public void PopButtonYes(string str)
    {
            if (popupWindow != null)
            {
                popupWindow = popupWindow.DestroyPopUP();
                isDestroyPopup = true;
            }
    }

    /// <summary>
    /// No closes the popup without setting the flag, so ClosePopUp does nothing and the screen
    /// stays.
    /// </summary>
    public void PopButtonNo(string str)
    {
            if (popupWindow != null)
            {
                popupWindow = popupWindow.DestroyPopUP();
            }
    }
    public void ClosePopUp() 
    {
        // The flag is cleared first, so this runs once for each Yes.
        if (isDestroyPopup && popupWindow == null)
        {
            isDestroyPopup = false;
            UIController.Instance.objHeaderFooter.SetActive(true);
            if(this.isTutorialFlag)
            {
                Tutorial.instance.TutorialEnd( null );
            }
            else
            {
				UIController.Instance.CallMenu("MenuHome",0,     true,false ,  true , false);
                // Frees assets no longer referenced after the switch to the home menu.
                Resources.UnloadUnusedAssets();
            }
        }
    }
}
