/*
 * Closes the game option panel when this menu's scene is left. SceneOutMessage records the
 * SceneRoot and asks GameOption to close, or calls OnCloseOption directly when there is none. The
 * coroutine waits until the panel reports closed, then sets isSceneOut true or reopens the MenuEtc
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メニューその他オプションマネージャー
/// </summary>
public class MenuEtcOptionManager : UISubController {
	private GameOption					gameOption;				// ゲームオプション

	private SceneRoot					m_NextSceneRoot;		// 終了時に戻る先のコントローラ

	void Awake() {
	}

	void Start() {
		gameOption = GameObject.Find("Option").GetComponent<GameOption>();
		// Makes this object GameOption's send target.
		gameOption.SetSendTarget(this.gameObject);
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Init() {
		// Clears any pending root, so a close without a scene change returns to the MenuEtc menu.
		m_NextSceneRoot = null;
	}

	/// <summary>
	/// オプションを閉じる
	/// </summary>
	private void CloseOption() {
		Debug.Log("CloseOption");
		if (gameOption != null) {
			gameOption.ButtonClose();
		} else {
			// gameOptionなければ、終わらせる
			OnCloseOption();
		}
	}

	/// <summary>
	/// シーンアウトメッセージ
	/// </summary>
	/// <param name='root'>
	/// Root.
	/// </param>
	private void SceneOutMessage(SceneRoot root) {
		root.isSceneOut = false;
		m_NextSceneRoot = root;
		CloseOption();
	}

	/// <summary>
	/// オプションのクローズ通知
	/// </summary>
	private void OnCloseOption() {
		Debug.Log("OnCloseOption");
		StartCoroutine(CoroutineOnCloseOption());
	}

	/// <summary>
	/// オプションのクローズ通知
	/// </summary>
	private IEnumerator CoroutineOnCloseOption() {
		// オプションのクローズアニメーションが終わってから終了
		if (gameOption != null) {
			while (gameOption.IsOpen()) yield return 0;
		}

		// With a recorded root, scene-out is reported and the root is cleared; without one, the
		// MenuEtc menu is called.
		if (m_NextSceneRoot != null) {
			m_NextSceneRoot.isSceneOut = true;
			m_NextSceneRoot = null;
		} else {
			UIController.Instance.CallMenu(UIController.TYPE.MenuEtc);
		}
	}
}
