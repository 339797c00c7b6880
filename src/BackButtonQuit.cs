/*
 * Turns the Escape key into a confirm pop-up. This happens on Android, or on any platform while
 * m_bTouchEscape or m_bTouchHome is set. Which pop-up appears depends on which object exists in
 * the scene: "Title" gives BACK_BUTTON_TYPE_FINISH_GAME and "Footer" gives
 * BACK_BUTTON_TYPE_RETURN_TITLE. Start removes this component unless it sits on the object named
 * "_CommonPopUpWindow". Each handled press calls OpenPopUpWindow or ClosePopUpWindow; each sets
 * m_bWait and starts a coroutine that destroys the current window and polls until its reference is
 * null. PopButtonYes and PopButtonNo act on the stored m_nType, either quitting, or closing the
 * window and then loading "DeleteScene".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackButtonQuit : MonoBehaviour
{
	/// <summary>
	/// The window currently shown, or null. It is replaced by whatever DestroyPopUP returns, and
	/// the open and close coroutines poll it until it becomes null.
	/// </summary>
	private PopUPWindow m_popUpWindow;

	public const int BACK_BUTTON_NONE				= 0;
	public const int BACK_BUTTON_TYPE_FINISH_GAME 	= 1;
	public const int BACK_BUTTON_TYPE_RETURN_TITLE 	= 2;

	/// <summary>
	/// True once a window has been opened, so the next handled press closes it instead of opening
	/// another.
	/// </summary>
	private bool m_bOpen;
	/// <summary>
	/// Blocks back presses while an open or close is in progress; it is cleared when the close
	/// coroutine ends, or by OpenPopUP after a window is created.
	/// </summary>
	private bool m_bWait;
	private int m_nType;

	private GameObject m_objBackButton;

	/// <summary>
	/// Either touch flag makes Update handle input on any platform, and m_bTouchEscape also counts
	/// as a press on every frame it stays true.
	/// </summary>
	public bool m_bTouchEscape = false;
	public bool m_bTouchHome = false;
	public bool m_bInput = true;

	//=============================================================
	/*!
		@brief	初期化

		@param なし

		@retval なし
	*/
	//=============================================================
	void Awake()
	{
	}

	//=============================================================
	/*!
		@brief	開始処理

		@param なし

		@retval なし
	*/
	//=============================================================
	void Start()
	{
		Clear();

		if( m_objBackButton == null )
		{
			m_objBackButton = GameObject.Find( "_CommonPopUpWindow" );
		}

		// Copies on any other object remove only this component and leave their GameObject in
		// place.
		if( m_objBackButton == null ||
			gameObject.name != "_CommonPopUpWindow" )
		{
			Destroy( this );
		}
	}

	//=============================================================
	/*!
		@brief	更新処理

		@param なし

		@retval なし
	*/
	//=============================================================
	void Update()
	{
		if( Application.platform == RuntimePlatform.Android ||
		   m_bTouchEscape ||
		   m_bTouchHome )
		{
			// Lets other code mute the back key without disabling the component; Clear sets it
			// back to true.
			if( !m_bInput )
			{
				return;
			}

			if( !m_bWait )
			{
				// GetKey is true on every frame the key is held, so repeated toggling is held off
				// only by m_bWait, which the open and close calls set at once.
				if( Input.GetKey( KeyCode.Escape ) ||
				    m_bTouchEscape )
				{
					m_nType = BACK_BUTTON_NONE;
					// "Title" wins when both objects exist; with neither, m_nType stays
					// BACK_BUTTON_NONE and the press is ignored.
					if( GameObject.Find( "Title" ) != null )
					{
						m_nType = BACK_BUTTON_TYPE_FINISH_GAME;
					}
					else if( GameObject.Find( "Footer" ) != null )
					{
						m_nType = BACK_BUTTON_TYPE_RETURN_TITLE;
					}

					if( m_nType != BACK_BUTTON_NONE )
					{
						if( !m_bOpen )
						{
							OpenPopUpWindow();
						}
						else
						{
							ClosePopUpWindow();
						}
					}
				}
			}
		}
	}

	//=============================================================
	/*!
		@brief	情報をクリアする

		@param なし

		@retval なし
	*/
	//=============================================================
	void Clear()
	{
		m_bOpen = false;
		m_bWait = false;
		m_bInput = true;
		m_nType = BACK_BUTTON_NONE;
	}

	//=============================================================
	/*!
		@brief	破棄処理

		@param なし

		@retval なし
	*/
	//=============================================================
	void OnDestroy()
	{
		if( m_popUpWindow != null )
		{
			// An active window goes through DestroyPopUP and its result is kept; an inactive one
			// is destroyed directly and the reference dropped.
			if( m_popUpWindow.active )
			{
				m_popUpWindow = m_popUpWindow.DestroyPopUP();
			}
			else
			{
				Destroy( m_popUpWindow );
                m_popUpWindow = null;
			}
		}
		Clear();
	}

	//=============================================================
	/*!
		@brief	ポップアップウインドをオープンする

		@param なし

		@retval なし
	*/
	//=============================================================
	void OpenPopUpWindow()
	{
		// Set before the coroutine starts, so the very next Update already ignores presses.
		m_bWait = true;
		m_bOpen = true;
		StartCoroutine( CoroutineOpenPopUpWindow() );
	}
	
	IEnumerator CoroutineOpenPopUpWindow()
	{
		if( m_popUpWindow != null )
		{
			m_popUpWindow = m_popUpWindow.DestroyPopUP();
			
			// Polls once per frame until m_popUpWindow is null before creating the new window.
			while( m_popUpWindow != null )
			{
				yield return 0;
			}
		}

		switch( m_nType )
		{
		// After a window is created m_bWait stays true here; it is cleared later by OpenPopUP. The
		// numbers 7 and 8 are passed to CreateWindow unchanged.
		case BACK_BUTTON_TYPE_FINISH_GAME: 		m_popUpWindow = PopUPManager.Single.CreateWindow( gameObject, gameObject, 7, 0 );	break;
		case BACK_BUTTON_TYPE_RETURN_TITLE: 	m_popUpWindow = PopUPManager.Single.CreateWindow( gameObject, gameObject, 8, 0 );	break;
		case BACK_BUTTON_NONE:
		default: 								m_bWait = false;															break;
		}
	}

	//=============================================================
	/*!
		@brief	ポップアップウインドをクローズする

		@param なし

		@retval なし
	*/
	//=============================================================
	void ClosePopUpWindow()
	{
		m_bWait = true;
		m_bOpen = false;
		StartCoroutine( CoroutineCloasePopUpWindow() );
	}

	IEnumerator CoroutineCloasePopUpWindow()
	{
		if( m_popUpWindow != null )
		{
			m_popUpWindow = m_popUpWindow.DestroyPopUP();
			
			while( m_popUpWindow != null )
			{
				yield return 0;
			}
		}

		m_bWait = false;
	}

	IEnumerator CoroutineCloasePopUp( string strNextScene )
	{
		ClosePopUpWindow();

		// Waits for CoroutineCloasePopUpWindow to clear m_bWait, so the window is gone before the
		// scene changes.
		while( m_bWait ){ yield return 0; }

		UserData.NextSceneIndex = 0;
		Application.LoadLevel( "DeleteScene" );
	}

	private void PopButtonYes( string other )
	{
		switch( m_nType )
		{
		case BACK_BUTTON_TYPE_FINISH_GAME:
			{
				// Removes this component before asking the application to quit.
				Destroy(this);
				Application.Quit();
			}
			break;
		case BACK_BUTTON_TYPE_RETURN_TITLE:
			{
				StartCoroutine( CoroutineCloasePopUp("Title") );
			}
			break;
		case BACK_BUTTON_NONE:
		default:
			ClosePopUpWindow();
			break;
		}
	}

	private void PopButtonNo( string other )
	{
		switch( m_nType )
		{
		case BACK_BUTTON_TYPE_FINISH_GAME: 		break;
		case BACK_BUTTON_TYPE_RETURN_TITLE: 	break;
		case BACK_BUTTON_NONE: 					break;
		}

		// Every type ends the same way, by closing the window.
		ClosePopUpWindow();
	}

	private void OpenPopUP()
	{
		// Clears the wait set by OpenPopUpWindow, which lets the back key be handled again.
		m_bWait = false;
	}
	
	private void ClosePopUp()
	{
	}
}
