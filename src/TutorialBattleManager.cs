/*
 * Adapts the battle to the tutorial script. Each override reads the progress value held by
 * TutorialFieldManager, then either defers to BattleManagerScript or substitutes scripted
 * behaviour. Several hooks also call TutorialManager.ProgressingTutorialProgress, so the order in
 * which the base class runs them moves the script forward. SetTutorialFieldManager and
 * SetTutorialManager must both be called before the battle runs, because nearly every override
 * dereferences those fields without a null check. At progress 3000, hand input, card placement and
 * element generation go through a BattleExampleManager created in BattleInitStepMain.
 */
using UnityEngine;

/*----------------------------------------------------------*/
/*!    バトル管理クラス
    @file   TutorialBattleManager.cs
    @date   2015.3.
    @brief  バトル管理クラス
        バトルのメインとなるスクリプト
        このスクリプトに結果やターン終了、誰が攻撃対象になるかなどを持たせている
        戦闘中座標を取るのもここ
*/
/*----------------------------------------------------------*/
public class TutorialBattleManager : BattleManagerScript
{
   //チュートリアルのフィールド管理スクリプト
    private TutorialFieldManager        tutorialFieldManager = null ;   

    //チュートリアルのマネジャー
    private TutorialManager             tutorialManager = null ;        

    //チュートリアルの攻撃してみてだけ走るスクリプト
    private BattleExampleManager        battleExampleManager = null ;   //!<チュートリアルバトルの実戦用スクリプト

    //チュートリアル実戦で生成する属性を数えるカウンタ
    private int TutorialExampleGenerateElementCount = 0 ;               

    /*!    チュートリアルマップスクリプトをセットするやつ
        @param newScript 新しくセットするスクリプト
    */
    public void SetTutorialFieldManager( TutorialFieldManager newScript ){
        tutorialFieldManager = newScript ;
    }

    /*!    チュートリアルマネージャースクリプトをセットするやつ
        @param newScript 新しくセットするスクリプト
    */
    public void SetTutorialManager( TutorialManager newScript ){
        tutorialManager = newScript ;
    }
    /// <summary>
    /// Touch positions come from the base class except at progress 3000, where the base touch
    /// update is skipped entirely.
    /// </summary>
    protected override void UpdateTouchPosition(){
        //実践時はタッチの座標取れる
        if( tutorialFieldManager.GetTutorialProgress() != 3000 ){
            base.UpdateTouchPosition();
        }
    }

    /*!    プレイヤーが攻撃されたときの反映＆演出
        @param DamageValue    攻撃されたときのダメージ値
    */
    protected override void ReflectionPlayerDamage( int DamageValue ){
        //被弾効果とHP減少
        m_PartyMenuManager.StartSurviveDamageEffect( DamageValue ) ;
    }

    /*!    戦闘開始時の演出
        ショートカット
    */
    protected override void EndBattleStartEffect(){   
        //所定の処理
        base.EndBattleStartEffect() ;
        //フラグによっては次へ
        if( tutorialFieldManager.GetTutorialProgress() == 2000 || tutorialFieldManager.GetTutorialProgress() == 2201 ){
            // Only progress 2000 and 2201 advance here; at any other value the start effect ends
            // with the base behaviour alone.
            tutorialManager.ProgressingTutorialProgress() ;
        }
    }

    /*!    共通メニューが開けるかどうかの判定
    */
    protected override int JudgeOpenCommonMenu(){
        //共通メニューは開けない
        return 0 ;
    }

    /*!    アクティブスキルリストが開けるかどうかの判定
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

    /*!    戦闘の初期化の細かいところ
        親のやり方で初期化する      
        加えて攻撃してみての準備と戦闘開始のときの手札の属性の確定
    */
    protected override void BattleInitStepMain(){
        //親の処理
        base.BattleInitStepMain() ;

        //攻撃してみてスクリプトの初期化
        battleExampleManager = new BattleExampleManager() ;
        //チュートリアルの手マネージャースクリプトのセット
        battleExampleManager.SetTutorialHandObject( tutorialManager.GetTutorialHand() ) ;
        //自信のセット
        battleExampleManager.SetTutorailBattleManager( this ) ;
        // battleExampleManager has just been rebuilt on every initialisation and linked to the
        // tutorial hand and this manager, so OperationHandCard and JudgePutCardPlace can use it at
        // progress 3000.
        if( tutorialFieldManager.GetTutorialProgress() == 2000 ){
            //攻撃してみての表示用に手札の属性変更
            GetHandCard( 0 ).m_Element = m_CommonData.GetUseElementWeak( m_CommonData.PartyCharacter[ 0 ].Element );
            GetHandCard( 1 ).m_Element = m_CommonData.PartyCharacter[ 0 ].Element ;
            GetHandCard( 2 ).m_Element = m_CommonData.GetUseElementGuard( m_CommonData.PartyCharacter[ 0 ].Element );
            GetHandCard( 3 ).m_Element = m_CommonData.PartyCharacter[ 0 ].Element ;
            GetHandCard( 4 ).m_Element = m_CommonData.GetUseElementGuard( m_CommonData.PartyCharacter[ 0 ].Element );
        }
    }

    /*!    手札操作の処理
    */
    protected override void OperationHandCard(){
        // At progress 3000 the example driver runs Main and then MoveSelectCard in place of the
        // base hand handling.
        if( tutorialFieldManager.GetTutorialProgress() == 3000 ){
            //攻撃してみての時の処理
            battleExampleManager.Main() ;
            battleExampleManager.MoveSelectCard() ;
        }else{
            //親の処理
            base.OperationHandCard() ;
        }
    }

    /*!    カードの置く場所判定の処理
    */
    protected override int JudgePutCardPlace(){
        if( tutorialFieldManager.GetTutorialProgress() == 3000 ){
            // At progress 3000, placement is judged from the example driver's state through the
            // base JudgePutCardPlaceMain rather than from the base input path.
            return JudgePutCardPlaceMain( battleExampleManager.GetState() ) ;
        }
        return base.JudgePutCardPlace() ;       //親の処理
    }

    /*!    次のターンにナニするかの処理
        @param Index 敵を識別する番号
    */
    protected override void SetActionRemnantTurn( int Index ){
        // The enemy countdown is scripted: 2000 gives 99 turns, while 2200 gives 1 turn and
        // advances the progress in the same call. Every other value uses the base rule.
        if( tutorialFieldManager.GetTutorialProgress() == 2000 ){
            //カウントテキスト説明前の攻撃は99ターン後に攻撃してくる
            GetBattleEnemyData( Index ).m_ActionRemnantTurn = 99 ;
        }else if( tutorialFieldManager.GetTutorialProgress() == 2200 ){
            GetBattleEnemyData( Index ).m_ActionRemnantTurn = 1 ;
            //カウント進めてボタンが押せるように
            tutorialManager.ProgressingTutorialProgress() ;
        }else{
            base.SetActionRemnantTurn( Index ) ;
        }
    }

    /*!    ターン終了時の演出
    */
    protected override void ClearTurnEnd(){           
        //親の処理
        base.ClearTurnEnd() ;   
        // These are separate ifs, not else-ifs, and each one rereads the progress, so an advance
        // made by one block is already visible to every later block in the same call.
        if( tutorialFieldManager.GetTutorialProgress() == 2202 ){
            //ターンの終了を判定して終了したら管理用の進捗を進める
            tutorialManager.ProgressingTutorialProgress() ;
            // After advancing from 2202, all five cards become heal elements. Element, sprite name
            // ("Panel_" + element) and the recorded before-element are set together, so display
            // and stored state match until ReSetHandCardAll regenerates them at 2203 via
            // GenerateElement(i).
            HandChardAllChangeForHeal() ;                
        }
        
        //回復演出になった次のターン
        if( tutorialFieldManager.GetTutorialProgress() == 2203 ){
            //ターンの終了を判定して終了したら管理用の進捗を進める
            tutorialManager.ProgressingTutorialProgress() ;
            //手札表示用の向きを戻す
            ReSetHandCardAll() ;
        }

        //ターン終了後少し待って表示された
        if( tutorialFieldManager.GetTutorialProgress() == 2204 ){
            //進捗を進める
            tutorialManager.ProgressingTutorialProgress() ;
        }

        if( tutorialFieldManager.GetTutorialProgress() == 2206 ){
            //進捗
            tutorialManager.ProgressingTutorialProgress() ;
        }

        //攻撃してみての後も進捗を進める
        if( tutorialFieldManager.GetTutorialProgress() == 3000 ){
            // The first turn end reached at progress 3000 advances past it.
            tutorialManager.ProgressingTutorialProgress() ;
        }

        // 2010 is checked last, after all the other progress values.
        if( tutorialFieldManager.GetTutorialProgress() == 2010 ){
            tutorialManager.ProgressingTutorialProgress() ;
        }
    }

    /*!    敵のHPをチュートリアル用に変更する処理
        @param i 敵のテーブルのインデックス
    */  
    protected override void EnemyHPAid( int i ){
        // Adjusts enemy i by progress. At 2202, HP is raised to at least m_HPMax - 1 (for example,
        // max 500 and HP 120 becomes 499, while HP already at 499 or 500 is kept). At 2206, 3000
        // and 2010, HP is forced to 1.
        if( tutorialFieldManager.GetTutorialProgress() == 2202 ){
            //カウントが終わったあとHPを最大手前に
            if( GetBattleEnemyData( i ).m_HP < GetBattleEnemyData( i ).m_HPMax - 1 ){
                GetBattleEnemyData( i ).m_HP = GetBattleEnemyData( i ).m_HPMax - 1 ;
            }
        }

        //ターン終了後HPが全快に戻っていたら直す
        if( tutorialFieldManager.GetTutorialProgress() == 2206 )
        {
            GetBattleEnemyData( i ).m_HP = 1 ;
        }
        if( tutorialFieldManager.GetTutorialProgress() == 2206 ){
            GetBattleEnemyData( i ).m_HP = 1 ;
        }

        //攻撃してみての時はHPプレゼント
        if( tutorialFieldManager.GetTutorialProgress() == 3000 )
        {
            GetBattleEnemyData( i ).m_HP = 1 ;
        }

        if( tutorialFieldManager.GetTutorialProgress() == 2010 ){
            GetBattleEnemyData( i ).m_HP = 1 ;
        }
    }

    /*!    属性生成の処理
        @param Index敵のParam
    */
    protected override int SetElement(  int Index  )
    {
               //カウントが終わったあとは回復
               if( tutorialFieldManager.GetTutorialProgress() == 2203  ){
                        // At 2203 every generated element is a heal element, and at 3000 the
                        // counted sequence below applies; other values go to the base rule.
                        return m_CommonData.GenerateHealElement() ;
               }

               //攻撃してみての時はチュートリアル生成
               if( tutorialFieldManager.GetTutorialProgress() == 3000 ){
                        return ExampleGenerateElement() ;
               }

               return base.SetElement( Index ) ;                        //親の処理
    }

    /*!    攻撃して見ての時の属性判定
        手番通りに来るわけでもないので実行した回数で判定する
    */
    private int ExampleGenerateElement(){
               // The counter counts calls, not turns. Calls 0 and 1 give the guard element and
               // call 2 gives the leader's element. Call 3 falls to the weak element, calls 4 to 8
               // give the leader's element again, and call 9 onward gives the weak element.
               // Nothing in this class resets the counter, so it keeps counting for the life of
               // the instance.
               int Result ;
               //手番判定
               if( TutorialExampleGenerateElementCount <= 1  ){
                        Result = m_CommonData.GetUseElementGuard( 
                                               m_CommonData.PartyCharacter[ 0 ].Element
                        );
               }else if( TutorialExampleGenerateElementCount == 2  ){
                        Result = m_CommonData.PartyCharacter[ 0 ].Element ;
               }else if( 4 <= TutorialExampleGenerateElementCount && TutorialExampleGenerateElementCount <= 8  ){
                        Result = m_CommonData.PartyCharacter[ 0 ].Element ;
               }else{
                        Result = m_CommonData.GetUseElementWeak( 
                                               m_CommonData.PartyCharacter[ 0 ].Element
                        );
               }

               //カウンタ増加     ほんとはターン数なんだけど
               TutorialExampleGenerateElementCount ++ ;

               return Result ;
    }

    /*!    手札を回復カードに変える処理
    */
    public void HandChardAllChangeForHeal(){
        //すべてのカード
        for( int i = 0 ; i < 5 ; i ++ ){
            //カードの属性を回復に設定
            GetHandCard( i ).m_Element = m_CommonData.GenerateHealElement() ;
            //カードの画像を同じように変える
            GetHandCardSprite( i ).spriteName = "Panel_" + GetHandCard( i ).m_Element ;
            //今のカードを記録
            SetBeforeElement( i , GetHandCard( i ).m_Element ) ;
        }
    }

    /*!    属性変更演出後の表示手札を戻す
    */
    public void ReSetHandCardAll(){
        //すべてのカード
        for( int i = 0 ; i < 5 ; i ++ ){
            //カード属性を設定通りにセット
            GetHandCard(  i  ).m_Element = m_CommonData.GenerateElement( i ) ;
            //カードの手札見た目を変更
            GetHandCardSprite(  i  ).spriteName = "Panel_" + GetHandCard( i ).m_Element ;
            //今のカードを記録
            SetBeforeElement( i , GetHandCard( i ).m_Element ) ;
        }
    }

}//end of class
