/*
 * Routes Android hardware-key presses to a chosen GameObject through SendMessage. Each component
 * registers with the shared AndroidKeyInputParent in Awake, creating the parent first if none
 * exists, and unregisters in OnDestroy. Each frame the parent samples key state in its Update and
 * then calls _InputUpdate on every registered component. That method reads the frame's flags and,
 * when the configured key set and timing match, sends the configured method name to the receiver.
 * Outside the editor and Android, the component removes itself at startup.
 */
namespace Rensaren
{
	using UnityEngine;

	/// <summary>
	/// Android用のキー入力をハンドリングします
	/// GameObjectを挿して、どのボタン、どのタイミングの時に指定のオブジェクトへ指定の関数を送る形
	/// </summary>
	public class AndroidKeyInput : MonoBehaviour
	{
		/// <summary>
		/// Target that receives the message; when it is null, matches are dropped without any call.
		/// </summary>
		public GameObject eventReceiver;
		/// <summary>
		/// Method name handed to SendMessage on the receiver; an empty string suppresses the call.
		/// </summary>
		public string callSendFunction = "InputCall";
		public CALL_KEYCODE callKeyCode;
		public CALL_TIMING callTiming = CALL_TIMING.DOWN;
		
		/// <summary>
		/// 起動時、親オブジェクトへ自身を登録
		/// </summary>
		void Awake()
		{
			// エディタ実行orandroid実行かつ親なし
			if(Application.isEditor || Application.platform == RuntimePlatform.Android){
				// Creating the parent first makes sure single is set before AddList runs, and the
				// parent's list is already built by its Init.
				if(AndroidKeyInputParent.single == null) AndroidKeyInputParent.CreateParent();
				AndroidKeyInputParent.single.AddList(this);
			}else{
				// On other platforms the component is destroyed here, so it never registers or
				// receives input.
				Destroy(this);
			}
		}
		/// <summary>
		/// 自身が消える時、親オブジェクトの登録から外す
		/// </summary>
		void OnDestroy()
		{
			if(Application.isEditor || Application.platform == RuntimePlatform.Android){
				// The null check covers the case where the parent no longer exists when this
				// component is destroyed.
				if(AndroidKeyInputParent.single != null) AndroidKeyInputParent.single.RemoveList(this);
			}
		}
		
		/// <summary>
		/// 親オブジェクトから呼ばれる
		/// </summary>
		public void _InputUpdate()
		{
			// Each key set chooses flags by timing: DOWN reads the press-start flags, UP reads the
			// release flags, and any other value (STAY) reads the held flags. Combined sets fire
			// when any listed key matches. For example, RETURN_AND_MENU with UP sends once in the
			// frame where either Escape or Menu is released.
			switch(callKeyCode){
			case CALL_KEYCODE.RETURN:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownReturn) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPReturn) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyReturn) _SendFunction();
					break;
				}
				break;
			case CALL_KEYCODE.RETURN_AND_HOME:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownReturn || AndroidKeyInputParent.single.isKeyDownHome) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPReturn || AndroidKeyInputParent.single.isKeyUPHome) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyReturn || AndroidKeyInputParent.single.isKeyHome) _SendFunction();
					break;
				}
				break;
			case CALL_KEYCODE.RETURN_AND_MENU:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownReturn || AndroidKeyInputParent.single.isKeyDownMenu) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPReturn || AndroidKeyInputParent.single.isKeyUPMenu) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyReturn || AndroidKeyInputParent.single.isKeyMenu) _SendFunction();
					break;
				}
				break;
			case CALL_KEYCODE.HOME:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownHome) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPHome) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyHome) _SendFunction();
					break;
				}
				break;
			case CALL_KEYCODE.HONE_AND_MENU:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownHome || AndroidKeyInputParent.single.isKeyDownMenu) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPHome || AndroidKeyInputParent.single.isKeyUPMenu) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyHome || AndroidKeyInputParent.single.isKeyMenu) _SendFunction();
					break;
				}
				break;
			case CALL_KEYCODE.MENU:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownMenu) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPMenu) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyMenu) _SendFunction();
					break;
				}
				break;
			// ALL, and any value not listed above, tests all three keys.
			default:
				switch(callTiming)
				{
				case CALL_TIMING.DOWN:
					if(AndroidKeyInputParent.single.isKeyDownReturn || 
					   AndroidKeyInputParent.single.isKeyDownHome ||
					   AndroidKeyInputParent.single.isKeyDownMenu) _SendFunction();
					break;
				case CALL_TIMING.UP:
					if(AndroidKeyInputParent.single.isKeyUPReturn || 
					   AndroidKeyInputParent.single.isKeyUPHome ||
					   AndroidKeyInputParent.single.isKeyUPMenu) _SendFunction();
					break;
				default:
					if(AndroidKeyInputParent.single.isKeyReturn || 
					   AndroidKeyInputParent.single.isKeyHome ||
					   AndroidKeyInputParent.single.isKeyMenu) _SendFunction();
					break;
				}
				break;
			}
		}
		
		/// <summary>
		/// 指定のオブジェクトへ指定の関数を送る
		/// </summary>
		private void _SendFunction()
		{
			// Each branch above makes a single call, so this sends at most once per component per
			// frame even when several keys match. The guard leaves the call silent rather than
			// failing.
			if(eventReceiver != null && callSendFunction != string.Empty){
				eventReceiver.SendMessage(callSendFunction);
			}
		}
		
		/// <summary>
		/// どのキーが押された時に関数を送るかを決める列挙
		/// </summary>
		public enum CALL_KEYCODE{
			/// <summary>
			/// RETURN corresponds to the Escape key polled by the parent, which is how Unity
			/// reports the Android back button.
			/// </summary>
			RETURN,
			HOME,
			MENU,
			RETURN_AND_HOME,
			RETURN_AND_MENU,
			HONE_AND_MENU,
			ALL
		}
		/// <summary>
		/// どのタイミングで送るを決める列挙
		/// </summary>
		public enum CALL_TIMING{
			/// <summary>
			/// STAY is reached only through the default branches above, which read the held-key
			/// flags.
			/// </summary>
			UP,
			DOWN,
			STAY
		}
	}
}
