/*
 * A single shared popup window for tutorial steps that is shown, hidden and answered through one
 * scene-wide instance. Awake keeps the first instance, destroys any later copy, sets the popup up
 * once and parks it off screen. CallPopup fills in the localized title and text, sets the backdrop
 * opacity, plays the scale and alpha tweens forward and moves the popup to the origin. ClosePopup
 * plays both tweens in reverse, and a coroutine moves the popup away once they finish.
 * PopButtonYes checks which tutorial is current and runs that step's follow-up, usually ending the
 * tutorial or opening a menu before closing.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialPopup : MonoBehaviour
{

	public PopUPWindow popup;
	public UISprite filter;
	public TweenScale ts;
	public TweenAlpha ta;
	
	/// <summary>
	/// The popup is hidden by moving it here, far outside the view, rather than by deactivating it.
	/// </summary>
	readonly Vector3 posDisable = new Vector3 (10000, 10000, 10000);
	readonly Vector3 posEnable = Vector3.zero;

	public static TutorialPopup instance{ get; private set;}
	void Awake ()
	{
		// The early return stops a duplicate from running the popup setup a second time.
		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
			return;
		}
		popup.Awake ();
		popup.Start ();
		popup.SetUp_Yes ();
		// This object is the default Target; CallPopup replaces it only when it is given a
		// non-null target.
		popup.Target = gameObject;

		popup.transform.localPosition = posDisable;
		// Clears the finish callbacks on the scale tween so that none run when it completes.
		ts.onFinished.Clear ();
	}
	

	#region POPUP
	public void CallPopup (string titleKey, string textKey, GameObject target = null, bool backgroundBlack = false)
	{
		// The requested black backdrop is fully opaque; otherwise it is black at 0.6 alpha.
		if (backgroundBlack) {
			filter.color = new Color (0f, 0f, 0f, 1f);
		} else {
			filter.color = new Color (0f, 0f, 0f, 0.6f);
		}

		// The literal "NULL", null and empty keys all give an empty title; any other key goes
		// through Localization.Localize.
		if ("NULL".Equals (titleKey) || string.IsNullOrEmpty(titleKey)) {
			popup.Title = string.Empty;
		} else {
			popup.Title = Localization.Localize (titleKey);
		}
		
		if ("NULL".Equals (textKey) || string.IsNullOrEmpty (textKey)) {
			popup.Text = string.Empty;
		} else {
			popup.Text = Localization.Localize (textKey);
		}

		// These button labels are fixed strings and are not localized.
		popup.YesName = "OK";
		popup.NoName = "NO";
		popup.ConditionWindow ();
		ts.PlayForward ();
		ta.PlayForward ();
		popup.transform.localPosition = posEnable;
		
		// A null target leaves the previous Target in place, so a target from an earlier call
		// stays set.
		if (target != null) {
			popup.Target = target;
		}
	}
	public void ClosePopup()
	{
		ts.PlayReverse();
		ta.PlayReverse();
		
		StartCoroutine("CoroutineClosePopup");
	}
	IEnumerator CoroutineClosePopup()
	{
		// Waits one frame per loop until the larger tween factor drops below 0.01. For example,
		// factors of 0.3 and 0.005 keep it waiting, while 0.008 and 0.004 end the loop. This keeps
		// the popup visible while it shrinks and fades.
		float offset = Mathf.Max(ts.tweenFactor, ta.tweenFactor);
		while (offset >= 0.01f) {
			yield return 0;
			
			offset = Mathf.Max(ts.tweenFactor, ta.tweenFactor);
		}
		
		popup.transform.localPosition = posDisable;
	}
	
	public void PopButtonYes (string str)
	{
		// The checks run in order and only the first matching tutorial is handled. The
		// t_GameStart, t_EvolutionE and t_GatyaC branches do not call ClosePopup.
		if (Tutorial.instance.IsCurrentTutorial ("t_GameStart")) {
			Tutorial.instance.TutorialEnd ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_BattleReady")) {
			Tutorial.instance.TutorialEnd ();
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_PartyEditA")) {
			UIController.Instance.CallMenu ("MenuMonsterPartyEdit", 0, true, false, true, false);
			
			if (Tutorial.instance.arrowMark != null) {
				Tutorial.instance.arrowMark.SetActive (true);
			}
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_SyntheticReady")) {
			Tutorial.instance.TutorialEnd ();
			UIController.Instance.CallMenu ("MenuMonsterBuildUp", 0, true, false, true, false);
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_SyntheticC")){
			Tutorial.instance.TutorialEnd();
			MenuMonsterBuildUpManager buildUpCtrl = UIController.Instance.currentSubCtrl as MenuMonsterBuildUpManager;
			buildUpCtrl.GoToBuildUpPage();
			ClosePopup();
			
		} else if (Tutorial.instance.IsCurrentTutorial ("t_EvolutionReady")) {
			Tutorial.instance.TutorialEnd ();
			UIController.Instance.CallMenu ("MenuMonsterEvolution", 0, true, false, true, false);
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_EvolutionC")){
			Tutorial.instance.TutorialEnd();
			MenuMonsterEvolutionManager evolutionCtrl = UIController.Instance.currentSubCtrl as MenuMonsterEvolutionManager;
			evolutionCtrl.SetState_Evolution();
			ClosePopup();
			
		} else if (Tutorial.instance.IsCurrentTutorial ("t_EvolutionE")){
			MenuMonsterEvolutionManager evolutionCtrl = UIController.Instance.currentSubCtrl as MenuMonsterEvolutionManager;
			evolutionCtrl.DestroyMonsterDetailInfo();
			UserData.capToyKind = 0;
			Tutorial.instance.TutorialEnd();
			
		}
		else if (Tutorial.instance.IsCurrentTutorial ("t_GatyaA")) {
			// Grants 5 free crystals before the capsule toy menu opens.
			UserData.CrystalFree += 5;
			UIController.Instance.CallMenu ("MenuCapsuleToysPlay", 0, true, false, true, false);
			Tutorial.instance.TutorialEnd ();
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_GatyaC")) {
			MenuCapsuleToysResultManager.Single.CloseMonsterDetail ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_FortuneA")) {
			UIController.Instance.CallMenu ("OtherZodiacPanel", 0, true, false, true, false);
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_FortuneB")) {
			Tutorial.instance.TutorialEnd ();
			// SendMessage calls a method named ClosePopUp on the panel's components, looked up by
			// name.
			OtherZodiacPanel.Single.SendMessage ("ClosePopUp");
			ClosePopup ();
		} else if (Tutorial.instance.IsCurrentTutorial ("t_UserSaveReady")) {
			Tutorial.instance.TutorialEnd ();
			ClosePopup ();
		} else {
			ClosePopup ();
		}
	}
	#endregion
}
