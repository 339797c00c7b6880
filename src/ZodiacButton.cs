/*
 * Shows one zodiac button: two base sprites, name and rank labels, and a star overlay (zodiacAdd)
 * that Update animates. setButton fills the button either by rank or by constellation. The alpha
 * and scale setters push their values onto the sprites, labels and transform. PlayEffectStamp,
 * PlayEffectAppeal and the Stop methods pick the overlay effect and reset its timer. A "Zosiac"
 * message triggers TapButton: while the panel's tutorial flag is 1 it selects this constellation
 * and raises the flag to 2; otherwise it opens the result panel for this rank.
 */
using UnityEngine;

public class ZodiacButton : MonoBehaviour
{
    /// <summary>
    /// Rank text uses the larger size; the birthday text in constellation mode uses the smaller
    /// one.
    /// </summary>
    private const int N_LABEL_SIZE = 32;
    private const int T_LABEL_SIZE = 16;

    public GameObject objZodiacBtn;

    //ベース画像
    public UISprite zodiacSprite1;
    //青く光っているほうの画像
    public UISprite zodiacSprite2;
    //星が光っているほうの画像
    public UISprite zodiacAdd;
    
    public UILabel zodiacNameLabel;
    public UILabel zodiacRankLabel;

    /// <summary>
    /// Set by setButton(int). OtherZodiacPanel compares it with user_rankID.
    /// </summary>
    public int rank = 0;

    private Transform trans;

    /// <summary>
    /// 0 means no overlay effect, 1 is the one-shot stamp, and 2 is the looping appeal.
    /// </summary>
    private int effectID = 0;
    private float timer = 0f;
    private float _alpha = 1f;
    private float _scale = 1f;
    private float _addScale = 1f;

    private bool isReOffset = false;

    private Vector3 defPos;

    /// <summary>
    /// Covers both base sprites and both labels but not zodiacAdd, whose alpha is set separately
    /// through addAlpha.
    /// </summary>
    public float alpha
    {
        set
        {
            _alpha = value;
            zodiacSprite1.alpha = _alpha;
            zodiacSprite2.alpha = _alpha;
            zodiacRankLabel.alpha = _alpha;
            zodiacNameLabel.alpha = _alpha;
        }
        get { return _alpha; }
    }

    /// <summary>
    /// The transform is cached on first use, so this works even if it is set before Start.
    /// </summary>
    public float scale
    {
        set
        {
            _scale = value;
            if (trans == null)
            {
                trans = this.transform;
            }
            trans.localScale = Vector3.one * _scale;
        }
        get { return _scale; }
    }

    public float addAlpha
    {
        set
        {
            zodiacAdd.alpha = value;
        }
        get
        {
            return zodiacAdd.alpha;
        }
    }

    public float addScale
    {
        set
        {
            _addScale = value;
            zodiacAdd.transform.localScale = Vector3.one * _addScale;
        }
        get
        {
            return _addScale;
        }
    }

    public SOLNERENDivination.CONSTELLATION consID{get; private set;}
    /// <summary>
    /// defPos stays Vector3.zero until this runs, so an earlier setButton call would move the
    /// button to the origin. The overlay starts invisible.
    /// </summary>
    void Start()
    {
        defPos = this.transform.localPosition;
        addAlpha = 0f;
        addScale = 0f;
    }

    private static readonly Color myZodiacColor = new Color(255f, 255f, 0f);

    private void TapButton()
    {
        if (OtherZodiacPanel.Single.tuto_Flag == 1)
        {
            OtherZodiacPanel other = GameObject.FindObjectOfType<OtherZodiacPanel>();
            if (other != null)
            {
                other.CallSelectWindow(consID);
            }
            OtherZodiacPanel.Single.tuto_Flag = 2;
        }
        else
        {
            HoroScopeResultController.setRank = rank;

            UIController.Instance.CallMenu("HoroscopeResultPanel", 0, true, false, true, false);
        }
    }

    /// <summary>
    /// Resets the position to defPos first, because setButton for a constellation shifts the button
    /// downward.
    /// </summary>
    public void setButton(int rank)
    {
        this.transform.localPosition = defPos;
        this.rank = rank;

        if (zodiacNameLabel != null)
        {
            zodiacNameLabel.text = DivinationLibrary.GetConsNameText(rank);
        }
        if (zodiacRankLabel != null)
        {
            zodiacRankLabel.text = DivinationLibrary.GetRankString(rank);
            zodiacRankLabel.fontSize = N_LABEL_SIZE;
            zodiacRankLabel.gradientBottom = SOLNERENDivination.SetRankColor(rank);
        }
        if (zodiacSprite1 != null)
        {
            zodiacSprite1.spriteName = DivinationLibrary.GetConfSpriteName(rank);
            zodiacSprite1.height = 100;
            zodiacSprite1.width = 100; 
        }
        if (zodiacSprite2 != null)
        {   zodiacSprite2.spriteName = DivinationLibrary.GetConfSpriteName(rank);
            zodiacSprite2.height = 100;
            zodiacSprite2.width = 100; 
        }
    }

    public void setButton(SOLNERENDivination.CONSTELLATION consID)
    {
        this.consID = consID;
        SetSelectDivinationButtonPosition();

        if (zodiacNameLabel != null)
        {
            zodiacNameLabel.text = DivinationLibrary.GetConsNameText(consID);
        }
        if (zodiacRankLabel != null)
        {
            zodiacRankLabel.text = DivinationLibrary.GetConsBirthdayText(consID);
            zodiacRankLabel.fontSize = T_LABEL_SIZE;
        }
        if (zodiacSprite1 != null)
        {
            zodiacSprite1.spriteName = DivinationLibrary.GetConfSpriteName(consID);
            zodiacSprite1.height = 100;
            zodiacSprite1.width = 100; 
        }
        if (zodiacSprite2 != null)
        {   
            zodiacSprite2.spriteName = DivinationLibrary.GetConfSpriteName(consID);
            zodiacSprite2.height = 100;
            zodiacSprite2.width = 100; 
        }
    }

    private void SetSelectDivinationButtonPosition()
    {
        // Three constellations share each offset: ARIES-GEMINI 35, CANCER-VIRGO 40,
        // LIBRA-SAGITTARIUS 45, CAPRICORN-PISCES 50. NULL or any other value keeps 50. For
        // example, LEO ends 40 units below defPos.
        float dis = 50f;
        switch (consID)
        {
            case SOLNERENDivination.CONSTELLATION.ARIES:
            case SOLNERENDivination.CONSTELLATION.TAURUS:
            case SOLNERENDivination.CONSTELLATION.GEMINI:
                dis = 35f;
                break;
            case SOLNERENDivination.CONSTELLATION.CANCER:
            case SOLNERENDivination.CONSTELLATION.LEO:
            case SOLNERENDivination.CONSTELLATION.VIRGO:
                dis = 40f;
                break;
            case SOLNERENDivination.CONSTELLATION.LIBRA:
            case SOLNERENDivination.CONSTELLATION.SCORPIO:
            case SOLNERENDivination.CONSTELLATION.SAGITTARIUS:
                dis = 45f;
                break;
            case SOLNERENDivination.CONSTELLATION.CAPRICORN:
            case SOLNERENDivination.CONSTELLATION.AQUARIUS:
            case SOLNERENDivination.CONSTELLATION.PISCES:
                dis = 50f;
                break;
        }

        this.transform.localPosition = defPos + (Vector3.down * dis);
    }

    /// <summary>
    /// The stamp eases the overlay from alpha 0.5 to 0 and scale 1 to 1.75 over 0.5 s, then stops.
    /// The appeal swings alpha 0 to 0.5 and scale 1 to 1.1 over 2 s, reversing each cycle through
    /// isReOffset. timer advances after the effect is applied.
    /// </summary>
    private void Update()
    {
        if (effectID == 1)
        {
            float t = MathEX.Inter2nd_eaceIn(timer / 0.5f);
            addAlpha = Mathf.Lerp(0.5f, 0f, t);
            addScale = Mathf.Lerp(1f, 1.75f, t);

            if (timer >= 0.5f)
            {
                StopEffect();
            }
        }
        else if (effectID == 2)
        {
            float t = MathEX.Inter3rd(timer / 2f);
            if (isReOffset)
            {
                t = 1f - t;
            }
            addAlpha = Mathf.Lerp(0f, 0.5f, t);
            addScale = Mathf.Lerp(1f, 1.1f, t);

            if (timer >= 2f)
            {
                isReOffset = !isReOffset;
                timer = 0f;
            }
        }

        timer += Time.deltaTime;
    }

    public void SetMyColor(bool isMy)
    {

        // During any tutorial, the colours are left untouched.
        if (Tutorial.instance.isTutorial)
        {
            return;
        }

        if (isMy)
        {
            this.zodiacSprite1.color = myZodiacColor;
            UIButton btn = this.gameObject.GetComponent<UIButton>();
            btn.defaultColor = myZodiacColor;
            btn.hover = myZodiacColor;
            btn.pressed = myZodiacColor * Color.gray;
            btn.disabledColor = myZodiacColor * Color.gray;
        }
        else
        {
            this.zodiacSprite1.color = Color.white;
            UIButton btn = this.gameObject.GetComponent<UIButton>();
            btn.defaultColor = Color.white;
            btn.hover = Color.white;
            btn.pressed = Color.gray;
            btn.disabledColor = Color.gray;
        }
    }

    /// <summary>
    /// addAlpha starts at 0 here, but the next Update jumps it to 0.5 because the stamp curve
    /// starts at 0.5.
    /// </summary>
    public void PlayEffectStamp()
    {
        this.zodiacAdd.color = Color.white;
        effectID = 1;
        addAlpha = 0f;
        addScale = 1f;
        timer = 0f;
    }

    public void PlayEffectAppeal()
    {
        this.zodiacAdd.color = Color.white;
        effectID = 2;
        addAlpha = 0f;
        addScale = 1f;
        timer = 0f;
    }

    /// <summary>
    /// Unlike StopEffect, this tints the overlay gray. The two Play methods set it back to white.
    /// </summary>
    public void StopEffectAppeal()
    {
        this.zodiacAdd.color = Color.gray;
        effectID = 0;
        addAlpha = 0;
        addScale = 1f;
    }

    public void StopEffect()
    {
        effectID = 0;
        addAlpha = 0;
        addScale = 1f;
    }

    public void DiscButtonMessage(string str)
    {
        // Only this exact string triggers a tap.
        if ("Zosiac" == str)
        {
            TapButton();
        }
    }
}
