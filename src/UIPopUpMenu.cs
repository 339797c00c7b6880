/*
 * Drives a queued popup dialog. Add stores PopUpMenuData entries in a list. Each Call takes the
 * oldest entry, fills the title, message and icon through Setup, and has the UIWindow play its
 * open animation; once the queue is empty, Call hides the popup instead. Button taps go through
 * private handlers that ignore input while the popup is hidden or the window is animating, play a
 * sound, and forward the tap by method name to the MonoBehaviour given to Setup. SetupButon
 * rewires the next button's handler depending on whether a back button is wanted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopUpMenu : MonoBehaviour
{
	// NextButton
	public UIButton nextButton;
	// NextButton_Text
	public UILabel nextButton_Text;
	
	// BackButton
	public UIButton backButton;
	// BackButton_Text
	public UILabel backButton_Text;
	
	// XButton
	public UIButton xButton;
	
	// Title
	public UILabel titleLabel;
	
	// Message
	public UILabel messageLabel;
	
	// Icon
	public UISprite icon;
	
	public UIWindow window;
	
	// Background
	public UISprite background;
	
	/// <summary>
	/// First-in, first-out queue of PopUpMenuData: Call always consumes element 0, so entries show
	/// in the order Add was called.
	/// </summary>
	ArrayList list = new ArrayList();
	
	bool isListCamera;
	
	/// <summary>
	/// Receiver of forwarded taps; the handlers call Invoke with the names TapPopUpNextButton,
	/// TapPopUpBackButton and TapPopUpCloseButton, so this object needs methods with those names.
	/// </summary>
	MonoBehaviour script;
	
	Transform myTransform;
	
	///
	/// NOデータ
	///
	int no = 0;
	/// <summary>
	/// Call copies the dequeued entry's number here, so callers can read which queued entry is on
	/// screen.
	/// </summary>
	public int No
	{
		get { return no; }
		set { no = value; }
	}
	
	///
	/// ホームボタンを隠しているか
	///
	bool isHidden = true;
	/// <summary>
	/// Starts true and changes only through Hide; while it is true, every tap handler returns
	/// without doing anything.
	/// </summary>
	public bool IsHidden
	{
		get{ return isHidden; }
	}
	
	///
	///
	/// 音楽  OK
	///
	public AudioClip seDecide;
	
	///
	///
	/// 音楽 NG
	///
	public AudioClip seCancel;
	
	///
	/// 表示位置
	///
	Vector3 inPosition = new Vector3(20.0f, 0.0f, 2.0f);
	/// <summary>
	/// Write-only; Hide copies the value into window.inPosition on each call, so a new value takes
	/// effect at the next show or hide.
	/// </summary>
	public Vector3 InPosition
	{
		set{ inPosition = value; }
	}

	///
	/// 隠し位置
	///
	Vector3 outPosition = new Vector3(-20.0f, 0.0f, 0.0f);
	
	///
	/// バックボタンの初期位置
	///
	Vector3 initBackButtonPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name='title'>
	/// タイトル
	/// </param>
	/// <param name='mes'>
	/// メッセージ
	/// </param>
	/// <param name='iconPath'>
	/// アイコン表示のパス
	/// </param>
	/// <param name='src'>
	/// スクリプト(処理を行うゲームオブジェクト)
	/// </param>
	/// <param name='isBackButton'>
	/// １つ前に戻るボタン
	/// </param>
	public void Setup(string title, string mes, string iconPath, MonoBehaviour src, bool isBackButton, bool isOKButton = true)
	{
		isListCamera = false;
		
		// Title
		if(titleLabel != null)
		{
			// Title, message and icon are each shown only when their string is non-empty; a null
			// or empty value deactivates that widget rather than leaving old content visible.
			if(! string.IsNullOrEmpty(title))
			{
				titleLabel.text = title;
				titleLabel.transform.gameObject.SetActive(true);
			}
			else
			{
				titleLabel.transform.gameObject.SetActive(false);
			}
		}
		
		// Message
		if(messageLabel != null)
		{
			if(! string.IsNullOrEmpty(mes))
			{
				messageLabel.text = mes;
				messageLabel.transform.gameObject.SetActive(true);
			}
			else
			{
				messageLabel.transform.gameObject.SetActive(false);
			}
		}
		
		// Icon
		if(icon != null)
		{
			if(! string.IsNullOrEmpty(iconPath))
			{
				icon.spriteName = iconPath;
				// The widget takes the sprite's own atlas size and is then scaled to 0.8, so a
				// 100x60 sprite displays at 80x48.
				int width = icon.atlas.GetSprite(iconPath).width;
				int height = icon.atlas.GetSprite(iconPath).height;
				//アイコンのサイズ設定

                icon.width  = width;                                   //アイコンサイズと同じになるように変更
                icon.height = height;                                   //アイコンサイズと同じになるように変更

                icon.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

				icon.transform.gameObject.SetActive(true);
			}
			else
			{
				icon.transform.gameObject.SetActive(false);
			}
		}
		
		// Script
		script = src;
		
		// The flag is inverted because SetupButon's first parameter means hide the back button;
		// isBackButton true therefore shows it. Call never passes isOKButton, so queued popups
		// always show the next button.
		SetupButon(! isBackButton, isOKButton);
		
	}
	
	/// <summary>
	/// リストに追加
	/// </summary>
	/// <param name='title'>
	/// タイトル
	/// </param>
	/// <param name='mes'>
	/// メッセージ
	/// </param>
	/// <param name='iconPath'>
	/// アイコン表示のパス
	/// </param>
	/// <param name='src'>
	/// スクリプト(処理を行うゲームオブジェクト)
	/// </param>
	/// <param name='isBackButton'>
	/// １つ前に戻るボタン
	/// </param>
	/// <param name="no">NO</param>
	public void Add(string title, string mes, string iconPath, MonoBehaviour src, bool isBackButton, int no)
	{
		// Only queues the data; nothing is displayed until Call takes it from the list.
		PopUpMenuData data = new PopUpMenuData();
		data.title 			= title;
		data.mes 			= mes;
		data.iconPath		= iconPath;
		data.script 		= src;
		data.isBackButton 	= isBackButton;
		data.no 			= no;
		list.Add(data);
	}
	
	/// <summary>
	/// OKButtonとBackButtonの位置を調整
	/// </summary>
	/// <param name="isHidden">ホームボタンを非表示にするか</param>
	public void SetupButon(bool isHidden, bool isHiddenOK = true)
	{
		if(nextButton != null)
		{
			// Without a back button, the next button takes over its role: its click switches from
			// TapPopUpNextButton to TapPopUpBackButton, and it moves to x = 0 while keeping the
			// stored y and z. Otherwise it returns to the position recorded in Awake and gets its
			// normal handler back.
			if(isHidden)
			{
				EventDelegate.Remove(nextButton.onClick, this.TapPopUpNextButton);
				EventDelegate.Add(nextButton.onClick, this.TapPopUpBackButton);
				Vector3 initPos 		= initBackButtonPosition;
				initPos.x 				= 0.0f;
				nextButton.transform.localPosition = initPos;
			}
			else
			{
				EventDelegate.Remove(nextButton.onClick, this.TapPopUpBackButton);
				EventDelegate.Add(nextButton.onClick, this.TapPopUpNextButton);
				nextButton.transform.localPosition = initBackButtonPosition;
			}
			
			// True makes the next button visible, false hides it.
			nextButton.transform.gameObject.SetActive(isHiddenOK);
		}
		
		if(backButton != null)
		{
			EventDelegate.Add(backButton.onClick, this.TapPopUpBackButton);
			// The back button is active only when it is not hidden.
			backButton.transform.gameObject.SetActive(! isHidden);
		}
		
		if(xButton != null)
		{
			EventDelegate.Add(xButton.onClick, this.TapPopUpCloseButton);
		}
	}
	
	/// <summary>
	/// ボタンのテキストを変える
	/// </summary>
	/// <param name="next">NextButtonのテキスト</param>
	/// <param name="back">BackButtonのテキスト</param>
	public void SetupButtonText(string next, string back)
	{
		if(nextButton != null) { nextButton_Text.text = next; }
		if(backButton != null) { backButton_Text.text = back; }
	}
	
	/// <summary>
	/// Hideアクション
	/// </summary>
	/// <param name="isHidden">隠すか</param>
	public void Hide(bool isHidden)
	{
		// Stored before the animation starts, so tap handlers are blocked or unblocked at once.
		this.isHidden = isHidden;
		
		if(window != null)
		{
			// Positions are pushed into the window on every call so that a change made through
			// InPosition applies to this run.
			window.inPosition 	= inPosition;
			window.outPosition 	= outPosition;
			window.StartProduction(this.isHidden, myTransform);
		}
		
		if(isHidden)
		{
				// Message clearing waits in a coroutine so the text stays visible until the close
				// animation has finished.
				StartCoroutine(DeleteMesh());
		}
	}

    IEnumerator DeleteMesh()
	{
		if(window != null)
		{
			// Polls every 0.5 s until the window has no pending request (IsPlay) and no running
			// open or close coroutine.
			while(true == window.IsPlay || window.IsPlayCoroutine == true)
			{
		    	yield return new WaitForSeconds(0.5f);
			}
		}
		
		// Checked again because a Call may have reopened the popup during the wait; in that case
		// the new message is kept.
		if(isHidden)
		{
			messageLabel.text = string.Empty;
			messageLabel.gameObject.SetActive(false);
		}

        yield return null;
	}
	
	/// <summary>
	/// OKボタンをタッチ
	/// </summary>
	void TapPopUpNextButton()
	{
		// Taps are ignored while hidden, or while a window animation is pending or running, so no
		// tap is forwarded during open or close.
		if(this.isHidden){return;}
		
		if(window.IsPlay || window.IsPlayCoroutine) { return; }
		
		SoundUtil.instance.PlayOnShot(seDecide.name);
		if(script != null)
		{
			Debug.Log("aaaaaaa");
			// Calls the receiver's method of the same name, looked up by string through
			// MonoBehaviour.Invoke.
			script.Invoke("TapPopUpNextButton", 0.0f);
		}
	}
	
	///
	/// バックボタンをタッチ
	///
	void TapPopUpBackButton()
	{
		if(this.isHidden){return;}
		
		if(window.IsPlay || window.IsPlayCoroutine) { return; }
		
		// Plays the decide sound if the back button is enabled and the cancel sound otherwise; the
		// tap is forwarded in both cases.
		if(backButton.isEnabled)
		{
			SoundUtil.instance.PlayOnShot(seDecide.name);
		}
		else
		{
			SoundUtil.instance.PlayOnShot(seCancel.name);
		}
		
		if(script != null)
		{
			Debug.Log("aaaaaaa");
			script.Invoke("TapPopUpBackButton", 0.0f);
		}
	}
	
	///
	/// ポップアップを閉じるボタンをタッチ
	///
	void TapPopUpCloseButton()
	{
		if(this.isHidden){return;}
		
		if(window.IsPlay || window.IsPlayCoroutine) { return; }
		
		SoundUtil.instance.PlayOnShot(seCancel.name);
		if(script != null)
		{
			Debug.Log("aaaaaaa");
			script.Invoke("TapPopUpCloseButton", 0.0f);
		}
	}
	
	public void Call()
	{
		// One Call per dismissal steps through the queue, and the Call after the last entry hides
		// the popup; for example, after two Adds, three Calls show A, show B, then hide.
		if(list.Count > 0)
		{
			PopUpMenuData data = (PopUpMenuData)list[0];
			Setup(data.title, data.mes, data.iconPath, data.script, data.isBackButton);
			no = data.no;
			Hide(false);
			list.RemoveAt(0);
		}
		else
		{
			list.Clear();
			Hide(true);
		}
	}
	
	void Awake()
	{
		// Caches the transform and records the next button's placed position as the base for
		// SetupButon; the popup then starts parked at outPosition.
		myTransform = transform;
		if (backButton != null) {
			initBackButtonPosition = nextButton.transform.localPosition;
		}
		myTransform.position = outPosition;
	}
}
