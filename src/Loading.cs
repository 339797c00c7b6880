/*
 * Persistent fade overlay that drives scene changes frame by frame. SetGoToFieldAndBattle or
 * SetGoToMainMenu starts a 15-frame fade to black and forces the indicator on. Once the screen is
 * black, atlases and unused assets are released, and on the next frame UserData.NextSceneIndex is
 * recorded and DeleteScene is loaded. SetFadeIn, after an optional wait, fades back over 15
 * frames, sets EndFadeIn, clears the forced indicator and can destroy the object.
 */
using UnityEngine;
using FieldAndBattle;

public class Loading : MonoBehaviour
{
	private const int FADE_OUT = 0;	// 消える時
	private const int FADE_IN = 1;	// 現れる時

	// 各任意アクションフラグ
	private bool GoFieldAndBattleFlag;
	private bool GoMenuPartFlag;
	private bool DestroyFlag;

	// フェード用
	private int FadeTime;
	private int FadeType;
	public UISprite FadeSprite;
	[HideInInspector]
	public bool EndFadeIn;

	// 他スクリプト
	private IndicatorManager indicatorManager;	// インジケーター（くるくる）


	// フェード開始までの待機フレーム数
	private int WaitTime;
	
	void Awake()
	{
		// シーンが切り替わってもオブジェクトが破棄されないように。
		DontDestroyOnLoad(gameObject);

		// 全フラグ初期化
		GoFieldAndBattleFlag = false;
		GoMenuPartFlag = false;
		DestroyFlag = false;

		// インジケータマネージャーを持ってくる
		GameObject indicatorRoot = GameObject.Find( "IndicatorRoot" );
		if( indicatorRoot != null )
		{
			indicatorManager = indicatorRoot.GetComponent<IndicatorManager>();
		}
	}

	/// <summary>
	/// アニメーションの再生時間を初期値に戻す
	/// </summary>
	public void SetDefault()
	{
		FadeTime = 0;
	}

	/// <summary>
	/// 最初からフィールドで冒険する
	/// </summary>
	public void SetGoToFieldAndBattle()
	{
		GoFieldAndBattleFlag = true;
		FadeTime = 15;
		FadeType = FADE_OUT;

		// インジケーター出しておく
		if( indicatorManager != null )
		{
			indicatorManager.ChangeForcedIndicator(1);
		}
	}

	/// <summary>
	/// メインメニューに戻る
	/// </summary>
	public void SetGoToMainMenu()
	{
		GoMenuPartFlag = true;
		FadeTime = 15;
		FadeType = FADE_OUT;

		// インジケーター出しておく
		if( indicatorManager != null )
		{
			indicatorManager.ChangeForcedIndicator(1);
		}
	}

	public void SetFadeIn( int newWaitTime, bool newDestroyFlag )
	{
		Resources.UnloadUnusedAssets();
		EndFadeIn = false;
		FadeTime = 15;
		FadeType = FADE_IN;
		// WaitTime frames pass before any fade step runs, because Update returns early while it
		// counts down.
		WaitTime = newWaitTime;
		DestroyFlag = newDestroyFlag;
	}

	public void SetActiveGameObject( bool flag )
	{
		gameObject.SetActive(flag);
		SetDefault();
	}
	
	// ローディング画面のフェード過程を行う
	void Update () {
		if( WaitTime > 0 )
		{
			WaitTime --;
			return;
		}
		// フェードイン・アウトが時間内なら
		if( FadeTime > 0 )
		{
			// フェードアウトの場合
			if( FadeType == FADE_OUT )
			{
				// Fade out: FadeTime 15 gives alpha 0, 5 gives 10/15 and 1 gives 14/15; the step
				// at 0 sets full black.
				FadeSprite.alpha = 1.0f * (15 - FadeTime)/15;
				FadeTime--;
			}else if( FadeType == FADE_IN ){	// フェードインの場合
				// Fade in: alpha runs from 15/15 down to 1/15, then the step at 0 sets it to 0.
				FadeSprite.alpha = 1.0f * FadeTime / 15;
				FadeTime--;
			}
		//	フェードアウト完了時、シーンを新規読み込み
		}else if( FadeTime == 0 ){
			if( FadeType == FADE_OUT )
			{
				FadeSprite.alpha = 1.0f;
				// Dropping to -1 lets the next frame load the scene, one frame after the screen is
				// fully black.
				FadeTime--;

				// アトラス情報を全て開放する
				AtlasData.Single.AllUnLoad();
				Resources.UnloadUnusedAssets();
			}else if( FadeType == FADE_IN ){
				FadeSprite.alpha = 0.0f;
				EndFadeIn = true;
				FadeTime--;

				// インジケーターの情報を変更する
				if( indicatorManager != null )
				{
					indicatorManager.ChangeForcedIndicator(0);
				}

				if( DestroyFlag == true )
				{
					DestroyFlag = false;
					// Destroying the object also runs OnDestroy, which clears the forced indicator
					// again.
					Destroy( this.gameObject );
				}
			}
		}else if( FadeTime < 0 ){
			// シーン切り替え時に透明タッチ防止のため暗転した状態で継続させておく
			if ( GoFieldAndBattleFlag == true )
			{
				// フィールドで冒険する
				UserData.NextSceneIndex = ( int )UserData.SCENE.FIELD_AND_BATTLE;
				Application.LoadLevel("DeleteScene");
				GoFieldAndBattleFlag = false;
			}
			else if( GoMenuPartFlag == true )
			{
				// メインメニューへ
				UserData.NextSceneIndex = ( int )UserData.SCENE.MAIN_MENU;
				Application.LoadLevel("DeleteScene");
				GoMenuPartFlag = false;
			}
			Debug.Log( "" + "Next SceneIndex" + UserData.NextSceneIndex );
		}
	}

	void OnDestroy()
	{
		// インジケータマネージャーの指定が存在したら
		if( indicatorManager != null )
		{
			// インジケーターのフラグをクリア
			indicatorManager.ChangeForcedIndicator(0);
		}
	}
}
