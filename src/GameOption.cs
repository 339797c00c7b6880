/*
 * Option-panel component that holds the game-wide BGM and SE on/off switches. It also has fields
 * for the sprites, labels, sliders, previous volumes and test-track indices the panel uses. The
 * switches are static and start true, so every instance and caller reads the same values.
 * SetSendTarget stores a GameObject, and IsOpen reports a static open flag.
 */
using UnityEngine;
using System.Collections;

public class GameOption : MonoBehaviour
{
	/// <summary>
	/// These values are static, so a change made here is seen by every reader at once; they are not
	/// stored per instance.
	/// </summary>
	public static bool isBGMPlay {
		get { return bBGMPlay; }
		set { bBGMPlay = value; }
	}
	private static bool bBGMPlay = true;

	public static bool isSEPlay{
		get{ return bSEPlay; }
		set{ bSEPlay = value; }
	}
	private static bool bSEPlay = true;

	private const float DELTASCALE = 4.0f;
    private const float MINSCALE = 0.001f;

    /// <summary>
    /// bCreate and bOpen are static and start false. Every instance therefore reports the same open
    /// state.
    /// </summary>
    private static bool bCreate = false;
    private static bool bOpen = false;

    private LocalTransform lTrans;

    private UISprite	spBack;
	private UISprite	spBGMON;
	private UISprite	spBGMOFF;
	private UISprite	spSEON;
	private UISprite	spSEOFF;
	private UISprite	spTestBGM;
	private UISprite	spTestSE;
    private UILabel labBGMVol;
    private UILabel labSEVol;
    private UILabel labTestBGM;
    private UILabel labTestSE;

    private UISlider slBGMVol;
    private UISlider slSEVol;

    private int prevBGMVol;
    private int prevSEVol;

    private int selectedBGM;
    private int lastBGM;
    private int testBGM;
    private int testSE;

	private bool bScale;
	private bool bAlpha;

	private GameObject sendTarget;

	public void SetSendTarget(GameObject target){
		sendTarget = target;
	}

	public static void CreateOption(Transform parent) {
	}

	private void Awake(){
	}

    private void Start () {
    }

    private void Init() {
    }

    private void LateUpdate(){
    }

	/// <summary> 破棄 </summary>
	private void OnDestroy(){
	}
	
	public void ButtonBGMON()
	{
	}
	
	public void ButtonBGMOFF()
	{
    }

	public void ButtonSEON()
	{
	}
	
	public void ButtonSEOFF()
	{
    }

	public void ButtonTestBGMLeft()
	{
    }
	
	public void ButtonTestBGMRight()
	{
    }
	
	public void ButtonTestSELeft()
	{
    }
	
	public void ButtonTestSERight()
	{
    }

	public void ButtonPlayBGM()
	{
    }
	
	public void ButtonPlaySE()
	{
    }
    
	public void ButtonClose()
	{
	}

	/// <summary>
	/// Returns the shared static flag, so calling this on any instance gives the same answer.
	/// </summary>
	public bool IsOpen() {
		return bOpen;
	}

	private IEnumerator CoroutineCreate() {
		yield return 0;
	}
	
	private IEnumerator CoroutineScale() {
		yield return 0;
	}
	
	private IEnumerator CoroutineAlpha() {
		yield return 0;
	}
	
	private IEnumerator CoroutineCloseOption() {
		yield return 0;
	}

		
	private IEnumerator CoroutineCloseScale() {
		yield return 0;
	}

	private IEnumerator CoroutineCloseAlpha() {
		yield return 0;
	}
}
