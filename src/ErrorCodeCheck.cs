/*
 * Turns server error codes into popup windows and, for some codes, lets a later button press
 * re-run a stored web connection. A lazily created singleton that survives scene loads holds the
 * popup, the connection and three flags. DrawPopUp fills these in, picks a parent object from
 * whichever screen is open, and opens a window; the button handlers later read them back. A listed
 * set of codes shows nothing, 99007 opens a yes/no data-clear window, and every other code opens a
 * generic window with the code appended.
 */
using System;
using LitJson;
using UnityEngine;
using GameDefine;
using Rensaren;

public class ErrorCodeCheck : MonoBehaviour
{
	/// <summary>
	/// Window id given to CreateWindow for the data-clear prompt and compared with popup.popupID in
	/// PopButtonYes to tell that prompt apart from the generic error windows.
	/// </summary>
	private const int POPUP_ID_DATA_CLEAR = 2;
	//-----------------------------------------------------------------------//
    // Popup
    //-----------------------------------------------------------------------// 
	private PopUPWindow popup = null;
	/// <summary>
	/// Set only in DrawPopUp's default branch; the button handlers call Connect on it again, so it
	/// holds whatever connection the last generic error popup received.
	/// </summary>
	protectWeb.PWWebConnect connect ;
	private GameObject uiController = null;
	/// <summary>
	/// These flags are copied from DrawPopUp's arguments and decide which button re-runs the
	/// connection. CheckErrorCode passes false for Yes and No and leaves Close at its default of
	/// true.
	/// </summary>
	private bool inYes = false;
	private bool inNo = false;
	private bool inClose = true;

    private static ErrorCodeCheck _instance = null;
	public static ErrorCodeCheck instance
	{
		get
		{
			// The first access with no instance builds a new GameObject and adds this component.
			// DontDestroyOnLoad keeps it alive across scene changes.
			if( _instance == null )
			{
				GameObject go = new GameObject("__ErrorCodeCheck");
				go.transform.position = Vector3.zero;
				DontDestroyOnLoad( go );
				_instance = go.AddComponent<ErrorCodeCheck>();				
			}
			return _instance;
		}
	}
	
	void Awake()
	{
		// A component placed in a scene claims the singleton slot only if none exists yet.
		if( _instance == null ) _instance = this;
	}

    //구글 점검(99003)인지 확인
    public bool CheckMaintenance(int error_code)
    {
        // True only for exactly 99003; DrawPopUp gives the same code its own window id.
        if (error_code == 99003)
        {
            return true;
        }
        return false;
    }

	public void CheckErrorCode( int error_code ,ref protectWeb.PWWebConnect _connect)
	{
        // Retries stay off for Yes and No, while closing still retries through the default close
        // value.
        DrawPopUp(error_code, ref _connect , false, false);
	}

	public void DrawPopUp(int error_code, ref protectWeb.PWWebConnect _connect , bool yes = false , bool no = false , bool close = true)
	{
        //에러코드 나오지 말아야하는 부분
        switch (error_code)
        {
		//These errors should be ignored
		case 29002:
		case 29004:
		case 29005:
		case 29006:
		case 29008:
		case 29009:
		case 29010:
		case 29014:
		case 34001:
		case 34002:
		case 34003:
		case 34004:
		case 34005:
		case 34006:
		case 34007:
		case 34008:
		case 27003:
		case 27004:
		case 30002:
		case 30007:
			// These codes return before any field changes, so no popup appears and the stored
			// connection and flags keep their earlier values.
			return;        
        case 99007:
                //보안서버 이상 발생 , 게임 데이터를 초기화해야한다.
                Debug.Log("Token error 99007");
			{                
                // The message is filled with the Facebook user's name while a session is valid,
                // otherwise with UserData.PlayerName.
                string msg=string.Empty;
                var FB = Singleton<SNSFacebookManager>.Instance;
                SNSFB_SDK fb = FB.facebook;
                //소셜로그인 되어있으면 msgid2 를 사용한다.
                if(Singleton<SNSFacebookManager>.Instance.isSessionValid){
					msg = string.Format(Localization.Localize("DataClear_FB"),SNSFB_SDK.user.name);
				}
                else{
					msg = string.Format(Localization.Localize("DataClear_ID_Pas"),UserData.PlayerName);
                }



				// Tries UIController, then TitleRoot, then the crystal shop manager. The shop
				// manager is kept only while active; otherwise ClearManager, or failing that this
				// object, becomes the parent.
				if( uiController == null )
				{
					//전투
					UIController uc = FindObjectOfType<UIController>();
					if( uc != null )
					{
						uiController = uc.gameObject;;
					} 
					else 
					{
						//메인홈
						TitleRoot tr = FindObjectOfType<TitleRoot>();
						if( tr != null )
						{
							uiController = tr.gameObject;
						} 
						else
						{
							//멤버쉽, 캐쉬샵
							MenuShopBuyCrystalManager mc = FindObjectOfType<MenuShopBuyCrystalManager>();
							if(mc != null) {
								uiController = mc.gameObject;;
							}
							
							if( mc == null || !mc.gameObject.activeSelf)
							{
								//탐사(승리,패배,통계)
								ClearManager cm = FindObjectOfType<ClearManager>();
						        if(cm != null){
									uiController = cm.gameObject;;
								}
						        else{
									uiController = gameObject;						
								}
							}
						}
					}
				}	
				
				
				// This path stores no connection or flags and does not reset uiController, so the
				// next popup reuses this parent.
				popup = PopUPManager.Single.CreateWindow(
				                                         uiController, gameObject,
				                                         0,0,string.Empty,msg,
				                                         Localization.Localize("Btn_Yes"),Localization.Localize("Btn_No"),
				                                         1,POPUP_ID_DATA_CLEAR);
				   
			}			
            break;
        default:
			if( uiController == null )
			{
				//전투
				UIController uc = FindObjectOfType<UIController>();
				if( uc != null )
				{
					uiController = uc.gameObject;;
				} 
				else 
				{
					//메인홈
					TitleRoot tr = FindObjectOfType<TitleRoot>();
					if( tr != null )
					{
						uiController = tr.gameObject;
					} 
					else
					{
						//멤버쉽, 캐쉬샵
						MenuShopBuyCrystalManager mc = FindObjectOfType<MenuShopBuyCrystalManager>();
						if(mc != null) {
							uiController = mc.gameObject;;
						}
						
						if( mc == null || !mc.gameObject.activeSelf)
						{
							//탐사(승리,패배,통계)
							ClearManager cm = FindObjectOfType<ClearManager>();
					        if(cm != null){
								uiController = cm.gameObject;;
							}
					        else{
								uiController = gameObject;						
							}
						}
					}
				}
			}	
			
			// These are stored before the window opens so that the handlers run after a button
			// press see this call's connection and flags.
			this.connect = _connect;
			this.inYes = yes;
			this.inNo = no;
			this.inClose = close;
			Debug.Log("gameobject.name : " + gameObject.name);
            // Code 99003 uses window id 12 and any other code uses id 11. Both branches create a
            // new window whether or not popup already holds one, then append the code; for
            // example, 30001 adds the line "error_code : 30001".
            if (error_code == 99003)
            {
                if (popup == null)
                {
                    popup = PopUPManager.Single.CreateWindow(
                                                uiController, gameObject,
                                                12,
                                                0
                                                );
                }
                else
                {
                    popup = PopUPManager.Single.CreateWindow(
                                                 uiController, gameObject,
                                                 12,
                                                 0
                                                 );
                }
                popup.Text += "\n error_code : " + error_code.ToString();
            }
            else
            {
                if (popup == null)
                {
                    popup = PopUPManager.Single.CreateWindow(
                                                uiController, gameObject,
                                                11,
                                                0
                                                );
                }
                else
                {
                    popup = PopUPManager.Single.CreateWindow(
                                                 uiController, gameObject,
                                                 11,
                                                 0
                                                 );
                }
                popup.Text += "\n error_code : " + error_code.ToString();
            }
			// Clearing the parent makes the next popup search the scene again, because the open
			// screen may have changed.
			uiController=null; break;
        }
	}	

	/// <summary>
	/// Only finds and caches the parent object, using the same search order as DrawPopUp; no window
	/// is opened here.
	/// </summary>
	public void FriendErrorPopUp(int error_code, GameObject obj, int number)
	{
		if( uiController == null )
		{
			//전투
			UIController uc = FindObjectOfType<UIController>();
			if( uc != null )
			{
				uiController = uc.gameObject;;
			} 
			else 
			{
				//메인홈
				TitleRoot tr = FindObjectOfType<TitleRoot>();
				if( tr != null )
				{
					uiController = tr.gameObject;
				} 
				else
				{
					//멤버쉽, 캐쉬샵
					MenuShopBuyCrystalManager mc = FindObjectOfType<MenuShopBuyCrystalManager>();
					if(mc != null) {
						uiController = mc.gameObject;;
					}
					
					if( mc == null || !mc.gameObject.activeSelf)
					{
						//탐사(승리,패배,통계)
						ClearManager cm = FindObjectOfType<ClearManager>();
				        if(cm != null){
							uiController = cm.gameObject;;
						}
				        else{
							uiController = gameObject;						
						}
					}
				}
			}
		}	
	}
	
	//-----------------------------------------------------------------------//
    // Popup
    //-----------------------------------------------------------------------//
	private void PopButtonYes()
	{
		// For the data-clear window, clears user and save data, logs out of Facebook if a session
		// is valid, resets the tutorial, saves the reset user info, and loads DeleteScene with the
		// next scene index set to 0.
		if(popup.popupID==POPUP_ID_DATA_CLEAR){
			UserData.Clear();
			SaveData.Delete();
			if(Singleton<SNSFacebookManager>.Instance.isSessionValid){
				Singleton<SNSFacebookManager>.Instance.facebook.Logout();
			}
			if(Tutorial.instance!=null)
				Tutorial.instance.ResetData();

			//가입 정보 초기화.
			SaveUser.Single.SaveAndLoad();			

			UserData.NextSceneIndex=0;
			Application.LoadLevel("DeleteScene");
			// Returning here skips DestroyPopUP, leaving the window to go with the scene load.
			return;
		}
		
		else{
			// Any other window retries the stored connection on Yes only when DrawPopUp was called
			// with yes set to true.
			if( this.inYes )
			{
				this.connect.Connect();
			}
		}
		popup.DestroyPopUP();
	}

	private void PopButtonNo()
	{
		// Retries only when DrawPopUp received no as true; the window is destroyed either way.
		if( this.inNo )
		{
			this.connect.Connect();
		}
		popup.DestroyPopUP();
	}
	
	private void ClosePopUp()
	{
		// Unlike the button handlers, this does not destroy the popup; it only retries when
		// inClose is true, which is the default.
		if( this.inClose )
		{
			this.connect.Connect();
		}
	}
}
