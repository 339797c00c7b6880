/*
 * Tutorial variant of FieldManager that owns the progress value the tutorial battle reads, and can
 * freeze the battle loop until the player touches an expected spot. BattleManagerLoad finds the
 * TutorialBattleManager on the GameObject of that name, and SetTutorialManager must be called
 * before any hook that advances progress. Many base hooks are overridden to call
 * ProgressingTutorialProgress, while the friend-request and floor-effect paths jump straight to
 * clear or result. StopBattle is shared between the touch gates in BattlePartLoop and outside
 * callers through SetStopBattle.
 */
using UnityEngine;

/*--------------------------------------------------*/
/*!    フィールド管理クラス
    @file   TutorialFieldManager.cs
    @date   2015.2.19
    @brief  チュートリアル用のフィールド管理が親と違うので、スクリプトで分ける

*/
/*--------------------------------------------------*/
public class TutorialFieldManager : FieldManager
{
    /// <summary>
    /// Other code sets this to 1; the next ChangeFieldStepJacking then forces m_FieldStep to 52 and
    /// resets it to 0, so one request causes one jump.
    /// </summary>
    [HideInInspector]
    public int                              WaitOpen ;

    //管理用の進捗のための変数
    private int                             TutorialProgress = 0 ;
    private TutorialBattleManager           battleManager = null ;
    /// <summary>
    /// While true, BattlePartLoop skips battleManager.MainLoop, so the battle does not advance that
    /// frame.
    /// </summary>
    private bool                            StopBattle = false ;

    //!< チュートリアルマネージャー
    private TutorialManager                 tutorialManager = null ;   
   
    /*!    初期化
        とりあえず親とCommonDataのインスタンス化を一緒にやっとく
    */
    protected override void Init()
    {
        // The progress is reset before base.Init runs.
        TutorialProgress = 0 ;
        base.Init() ;
    }

    /*!    チュートリアルマネージャーセットするやつ
        @param newTutorialManager セットするマネージャー
    */
    public void SetTutorialManager( TutorialManager newTutorialManager ){
           tutorialManager = newTutorialManager ;
    }

    /*!    共通メニューを開けるかどうかの判定
    */
    protected override int JudgeOpenCommonMenu(){
        //共通メニューはチュートリアルの時はもうひらけない
        return 0 ;
    }

    /*!    アクティブスキルリストを開けるかどうかの判定
    */
    protected override int ActiveSkillWindowOpen(){
        // Returns 0 unless TutorialManager grants active skill use, and only then does the base
        // judgement decide.
        int Result = 0 ;
        //プレイヤーターン移行時に判定
        if( tutorialManager.GetPermissionActiveSkillUse() ){
            Result = JudgeActiveSkillWindowOpen() ;
        }
        return Result ;
    }

    /*!    バトルマネージャの取得
    */
    protected override void BattleManagerLoad()
    {
        //子のスクリプトのインスタンスの作成
        battleManager = GameObject.Find("TutorialBattleManager").GetComponent<TutorialBattleManager>() ;
    }

    /*!    エフェクト管理スクリプトの作成
    */
    protected override void GenerateEffectObject()
    {
        //親の処理
        base.GenerateEffectObject() ;
    }

    /*!    エンディングに飛ばす
    */
    protected override void FieldFriendRequestMain() {
        // Calls GoClear in place of the base friend-request handling.
        GoClear();
        
    }

    /*!    バトルのループ
    */
    protected override void BattlePartLoop() {
        //チュートリアルのボタンを押したときはモーダルを起動するので、その対処
        if( TutorialProgress == 2204 ){
            // At 2204 and 2205 the touch gate runs before MainLoop and sets StopBattle first, so a
            // touch off the target keeps the battle frozen this frame.
            LeaderOpen() ;
        }else if( TutorialProgress == 2205 ){
            ActiveSkillButton() ;
        }

        if( !StopBattle ){
            //バトルの実行.Timeが進まなくなるのでそれをタッチしたら復活できるように対策
            battleManager.MainLoop() ;
        }

        //モーダルを殺して戦闘して終戦したら次の処理へ
        if( TutorialProgress == 2205 ){
            // At 2205, progress advances only when the battle ran this frame and
            // GetActiveSkillUseMember returns 0. A frozen frame instead clears the flag, and the
            // gate sets it again next frame.
            if( !StopBattle ){
                //一度リーダーを開くのでその後のスキルの発動を待つ
                if( GetPartyMenuManager().GetActiveSkillUseMember() == 0 ){
                    Debug.Log( "ProgressingTutorialProgress from WAIT_BOSS_SKILL_BUTTON_ON's BattlePartLoop" ) ;
                    tutorialManager.ProgressingTutorialProgress() ;
                }
            }else{
                StopBattle = false ;
            }
        }

        // At 2204, progress advances only in a frame where the battle ran and OpenSkillWindow is
        // 0.
        if( TutorialProgress == 2204 ){
            if( !StopBattle ){
                //共通メニューがちゃんと開いたら次の説明へ
                if( GetCommonData().OpenSkillWindow == 0 ){
                    tutorialManager.ProgressingTutorialProgress() ;
                }
            }else{
                StopBattle = false ;
            }
        }
    }

    /*!    チュートリアル用のリーダーキャラ一覧を開いたことにする
    */
    private void LeaderOpen(){
        // Hit-tests the touch against the icon of each party slot 0 to 4 whose CharacterID is not
        // -1, stopping at the first rectangle that strictly contains the point. Only a hit on slot
        // 0 unfreezes the battle, so touching another member or empty space leaves StopBattle
        // true.
        int TouchMember = -1 ;
        //タッチ座標を殺す
        StopBattle = true ;
        float x = 0f ;
        float y = 0f ;
        int TouchState = 0 ;
        GetPositionData().GetTouchStateNotStateUpdate( ref TouchState , ref x , ref y ) ;
        for( int i = 0 ; i < 5 ; i ++ ){
            if( GetCommonData().PartyCharacter[ i ].CharacterID != -1 && TouchMember != i ){      //プレイヤーが選択されていないとき
                float Temp_x = 0f ;
                float Temp_y = 0f ;
                GetPartyMenuManager().GetCharaIconPosition( i , ref Temp_x , ref Temp_y ) ;
                float width = GetPartyMenuManager().GetCharaIconSize( i ).x ;
                float height = GetPartyMenuManager().GetCharaIconSize( i ).y ;
                if( Temp_x < x && x < Temp_x + width && Temp_y < y && y < Temp_y + height ){
                    TouchMember = i ;   //選んだキャラを仕舞う
                    break ;
                }
            }
        }
        if( TouchMember == 0 ){
            StopBattle = false ; 
        }
    }
    
    /*!    チュートリアル用のアクティブスキルボタン
    */
    private void ActiveSkillButton(){
        int TouchMember = 0 ;
        //タッチ座標を殺す
        StopBattle = true ;
        float x = 0f ;
        float y = 0f ;
        int TouchState = 0 ;
        GetPositionData().GetTouchStateNotStateUpdate( ref TouchState , ref x , ref y ) ;

        // The touch must lie strictly inside x 147 to 333 and y 494 to 542. For example, (200,
        // 500) unfreezes the battle, while (200, 494) calls SettingTouchPosition and stays frozen.
        if( 147.0f < x && x < 333.0f && 494.0f < y && y < 542.0f ){
            TouchMember = 1 ;
        }
        if( TouchMember == 1 ){
            StopBattle = false ; 
        }else{
            //元にもどす（もどしてなかったバグに合った）
            GetPositionData().SettingTouchPosition() ;
        }
    }

    /*!    バトル開始の演出が終了したことを検知した
        親の処理にチュートリアル用の機能追加
    */
    protected override int FieldStartEffectEnd() {
        //変数初期化
        int Result = 0 ;
        //親の処理
        Result = base.FieldStartEffectEnd() ;
        //チュートリアル処理
        if( Result == 1 ){
            // Progress advances only when the base reports 1, and the base result is returned
            // unchanged.
            tutorialManager.ProgressingTutorialProgress() ;
        }
        
        return Result ;
    }
    
    /*!    戦闘終了の待機
    */
    protected override void EndBattleWait(){
        //親の処理
        base.EndBattleWait() ;
        // Runs after the base wait, and advances only at progress 2090.
        if( TutorialProgress == 2090 ){
            Debug.Log( "ProgressingTutorialProgress from WAIT_BATTLE_END_WAIT's EndBattleWait" ) ;
            tutorialManager.ProgressingTutorialProgress() ;
        }
    }
    
    /*!    ボス戦が開始された
    */
    protected override void BossBattleStart(){
        //ボス戦前の演出が始まったらタッチできるようにする
        Debug.Log( "ProgressingTutorialProgress from BossBattleStart" ) ;
        tutorialManager.ProgressingTutorialProgress() ;
        // Progress advances before the heal. The player is then healed by exactly the missing HP
        // before the base boss start: max 300 and HP 180 gives a heal and effect of 120, while at
        // full HP neither call runs.
        int DiffHP = GetCommonData().PlayerHPMax - GetCommonData().PlayerHP ;
        if( DiffHP > 0 ){
            GetCommonData().HealPlayerHP( DiffHP ) ;
            GetPartyMenuManager().StartHPHealEffect( DiffHP ) ;
        }
        base.BossBattleStart() ;
    }
    
    /*!    ボス戦が終了した
    */
    protected override void EndBossBattleWait(){
        Debug.Log( "ProgressingTutorialProgress from EndBossBattleWait" ) ;
        // Only advances the progress; the base boss-end wait is not called.
        tutorialManager.ProgressingTutorialProgress() ;
    }

    /*!    戦闘中の階層移動エフェクトが終了したを検知した
    */
    protected override void FieldFloorProgressEffectMain()
    {
        //チュートリアルだといきなりリザルト画面に移行するために、ドロップ情報だけは追加処理を行う
        Debug.Log( "Tutorial  FieldFloorProgressEffectMain" ) ;
        //ドロップ情報の処理追加
        GetCommonData().AddDropEnemy() ;
        //ダンジョン外移行へ
        GoResult() ;
    }

    /*!    バトル開始
    */
    protected override void BattleStart( int EncountID ,int newSpecializeType )
    {
        //親の
        base.BattleStart( EncountID , 0 ) ;
    }

    /*!    チュートリアルの進捗を取得するやつ
        @return TutorialProgress 取得する値
    */
    public int GetTutorialProgress(){
        return TutorialProgress ;
    }

    /*!    チュートリアルの進捗を設定するやつ
        @param newValue 取得する値
    */
    public void SetTutorialProgress( int newValue ){
        TutorialProgress = newValue ;
    }

    /*!    バトル停止状態にするか子のセット
        @param newValue セットするフラグ
    */
    public void SetStopBattle( bool newValue ){
        StopBattle = newValue ;
    }

    /*!    バトルを止めているか子の取得
        @return true : バトル一時中 , false : バトル普通
    */
    public bool GetStopBattle(){
        return StopBattle ;
    }

    /*!    フィールドの次の状態に移行するかどうか。親のやつがプライベートなんで変更
    */
    protected override void ChangeFieldStepJacking(){
        // Writes the base m_FieldStep directly.
        if( WaitOpen == 1 ){
           //時間かかっている用に見せかけて、演出にするステップ
           m_FieldStep = 52 ;
           WaitOpen = 0 ;
        }
    }
    
    /*!   条件がある処理で待機しているかどうかの戻す
        @return  1 : 待機中 , 0 : 別状態orノーマル
    */
    public int GetJudgeWaitStep() {
        // Returns 1 only while m_FieldStep is 50; any other step, including the 52 set above,
        // gives 0.
        if( m_FieldStep == 50 ){
            return 1 ;
        }
        return 0 ;
    }


}//end of class
