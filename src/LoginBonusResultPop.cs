/*
 * Shows the login bonus popup. SetMessage fills the title and reward labels, and a TweenScale on
 * the same GameObject scales the popup in or out.
 */
using System;
using UnityEngine;

public class LoginBonusResultPop : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel ResultLabel;
	public UIButton btn_ok;
	private TweenScale tween_popup;

	private bool isTweening;

	void Awake() {
		tween_popup = gameObject.GetComponent<TweenScale>();
		// Puts the tween at its start so the popup begins at the tween's from scale.
		tween_popup.tweenFactor = 0.0f;
	}

	void Start() {
	}

	public void SetMessage( int Type, int login_count, int coinAmount, 
		int crystalAmount, int friendPointAmount, CharacterParameter param = null ) {

		string title_text = string.Empty;
		string result_text = string.Empty;

		// Type 0 uses the consecutive-login text and 1 the total-login text; any other type leaves
		// the title empty. $1 becomes login_count, so 5 with "Day $1" gives "Day 5".
		if( Type == 0 ) {
			title_text = Localization.Localize( "Continuousloginbonus" );
		} else if( Type == 1 ) {
			title_text = Localization.Localize( "TotalLoginBonus" );
		}

		//1=$1日目のログインボーナスを進呈いたします。
		//2=累計$1回目のログインを記念して以下のアイテムを進呈いたします。

		Debug.Log( title_text.Replace( "$1", login_count.ToString() ) );

		TitleLabel.text = title_text.Replace( "$1", login_count.ToString() );
		//報酬は進呈式にして順番を守る
		if( coinAmount > 0 ) {
			result_text = result_text + Localization.Localize( "LoginBonusCoin" ) + coinAmount.ToString() + "\n";
		}

		if( crystalAmount > 0 ) {
			result_text = result_text + Localization.Localize( "LoginBonusCrystal" ) + crystalAmount.ToString() + Localization.Localize( "LoginBonusCrystalAmount" ) + "\n";
		}

		if( friendPointAmount > 0 ) {
			result_text = result_text + Localization.Localize( "LoginBonusFriendPoint" ) + friendPointAmount.ToString() + "P" + "\n";
		}

		if( param != null && param.monsterID > 0 ) {
			result_text = result_text + param.name + "\n";
		}

		if( ResultLabel != null ) {
			ResultLabel.text = result_text;
		}
	}

	//描画開始前にパラメータ類を設定しましょう

	public void CallLoginBonusPopUp() {
		if ( isTweening ) {
			return;
		}
		// The factor is reset first so each call plays the full scale from the start; ClosePopup
		// likewise starts from 1.
		tween_popup.tweenFactor = 0.0f;
		tween_popup.PlayForward();
	}

	public void ClosePopup() {
		if ( isTweening ) {
			return;
		}
		tween_popup.tweenFactor = 1.0f;
		tween_popup.PlayReverse();
	}
}
