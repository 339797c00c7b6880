/*
 * Handles the Escape key, which Unity reports for the Android back button, by closing dialogs or
 * stepping the main-menu UI back toward the home menu. Input is ignored while any web connection
 * is counted and while AndroidBackGuard is set, which IndicatorManager does while its loading
 * spinner is shown. Nothing happens in the Title scene or before the whole tutorial is finished.
 */
using UnityEngine;

public class AndroidBackButton : MonoBehaviour {
	private bool _AndroidBackGuard;

	public bool AndroidBackGuard
	{
		get { return _AndroidBackGuard; }
		set { _AndroidBackGuard = value; }
	}

	void Update() {
		// Checked before the key is read, so a back press made during a request is dropped rather
		// than queued.
		if( protectWeb.PWWebConnectBase.connect_count > 0 )
		{
			return;
		}
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			DoAndroidBackButton();
		}
	}

	void DoAndroidBackButton()
	{
		if(Application.loadedLevelName == "Title")
		{
			return;
		}
		if(Tutorial.instance.IsEndTutorialAll()) 
		{
			if( AndroidBackGuard == true )
			{
				return;
			}
			// The OK sound plays for every accepted back press, even when no menu is open and
			// nothing else follows.
			SoundUtil.instance.PlayOnShot( "OK", -1f, -1f, -1f );

			if(  Application.loadedLevelName == "MainMenu" 
				&& UIController.Instance.IsOpenMenu() == true )
			{
				// If any dialog was closed, that press is used up and the current menu stays open.
				if( DialogSort.CloseAllDialog() == true )
				{
					return;
				}
				switch( UIController.Instance.CurrentStringID )
				{
				case "MenuHome":
					{
						// 何もしない
					}
					break;
				case "MenuCapsuleToysPlay":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuShop":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuFriend":
					{
						// The header and footer are turned back on before returning home from the
						// friend menu.
						UIController.Instance.objHeaderFooter.SetActive(true);
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuMonster":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuMonsterPartyEdit":
					{
						// Closing is handed off: when the current sub controller is a party edit
						// manager, its party API call gets ReCloseMenu as its callback; otherwise
						// this press does nothing.
						MenuMonsterPartyEditManager mmpemanage = UIController.Instance.currentSubCtrl as MenuMonsterPartyEditManager;
						if( mmpemanage != null )
						{
							mmpemanage.ConnectPartyAPI( ReCloseMenu );
						}
					}
					break;
				case "MenuStage":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuEtc":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "MenuHomePresentBox":
					{
						UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
					}
					break;
				case "OtherZodiacPanel":
					{
						if(Tutorial.instance.IsEndTutorialAll())
						{
							Debug.Log("IsEndTutorial is true");
							// Returns home only when UserData.IsDivination is 1; otherwise the
							// press does nothing.
							if(UserData.IsDivination==1)
							{
								UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
								UIController.Instance.objHeaderFooter.SetActive(true);
							}
						}
					}
					break;
				case "HoroscopeResultPanel":
					{
						if(Tutorial.instance.IsEndTutorialAll())
						{
							Debug.Log("IsEndTutorial is true");
							UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false );
							UIController.Instance.objHeaderFooter.SetActive(true);
						}
					}
					break;
					case "MenuMonsterEvolutionEffect":
					{
						// 進化演出時には戻るボタンを無効にする
					}
					break;
				default:
					{
						// Any other menu is closed through CloseMenu, except the capsule toy
						// effect and result screens and the home menu itself.
						if( UIController.Instance.CurrentStringID != "MenuCapsuleToysEffect"
							&& UIController.Instance.CurrentStringID != "MenuCapsuleToysResult"
							&& UIController.Instance.CurrentStringID != "MenuHome")
						{
							UIController.Instance.CloseMenu();
						}
					}
					break;
				}
			}else if( Application.loadedLevelName == "Title" ){
				GameObject.Find( "TitleManager" ).GetComponent<TitleManager>().callpopup(7);
			}
		}
	}
	
	/// <summary>
	/// Callback given to the party edit manager in the MenuMonsterPartyEdit case; it closes the
	/// current menu.
	/// </summary>
	void ReCloseMenu()
	{
		UIController.Instance.CloseMenu();
	}
}
