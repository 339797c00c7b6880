/*
 * Runs a turn-based battle as a per-frame state machine: Update dispatches to one abstract handler
 * per phase, and subclass handlers move between phases by calling the GoTo methods. A single
 * instance is kept through the static instance property. The seven turn phases below MAX form a
 * cycle that GoToNextPhase and GoToPrevPhase step through. Setup and end phases sit outside that
 * cycle and are reached through their own GoTo methods.
 */
using UnityEngine;
 
namespace Rensaren
{
	public abstract class RPGTurnBase : MonoBehaviour
	{	
		public enum PHASE
		{
			MY_INPUT		= 0,		// 自分の番の入力待ち
			MY_INPUT_END	= 1,		// 自分の番の入力終了待ち
			MY_ACTION		= 2,		// 自分の番のアクション終了待ち
			NPC_AI			= 3,		// NPCアクション選択
			NPC_ACTION		= 4,		// NPCの自分の番のアクション終了待ち
			CPU_AI			= 5,		// 敵のアクション選択
			ENEMY_ACTION	= 6,		// 敵のアクション終了待ち
			/// <summary>
			/// MAX bounds the turn cycle; the members after it take values 8 and up, so the step
			/// methods treat them as outside the loop.
			/// </summary>
			MAX				= 7,

			INITIALISE,					// 初期化フェイズ
			START,						// スタートフェイズ

			END_WIN,					// ゲーム終了、プレイヤーの勝利
			END_LOSE,					// ゲーム終了、プレイヤーの敗北

			ERROR,						// エラー状態
		}

		public static RPGTurnBase instance { get; protected set; }
		public		 PHASE		 phase	  { get; protected set; }
		public		 bool		 isNewPhase { get; protected set; }

		//================================================================
		// MonoBehaviour
		//================================================================
		protected virtual void Awake()
		{
			// A second instance removes only this component and returns before touching phase, so
			// the first instance stays in control.
			if(instance == null) { instance = this; }else { Destroy(this); return; } 
			GoToInitialse();
			// Set so that the first UpdatePhase call, which runs the INITIALISE handler, sees a
			// new phase.
			isNewPhase = true;
		}

		protected void Update()
		{
			PHASE oldPhase = phase;
			{
				UpdatePhase();
			}
			// isNewPhase stays true for the whole next frame after a handler changes the phase, so
			// the next handler can run one-time setup. Phase changes made outside this Update are
			// not reflected here.
			isNewPhase = ((phase == oldPhase) ? false : true);
		}

		/*================================================================================
		 * 初期化・開始関数
		 *==============================================================================*/
		public PHASE GoToInitialse()
		{
			phase = PHASE.INITIALISE;
			return phase;
		}

		public PHASE GoToStart()
		{
			phase = PHASE.START;
			return phase;
		}

		/*================================================================================
		 * 敵味方交代関数
		 *==============================================================================*/
		public PHASE GoToMyTurn()
		{
			phase = PHASE.MY_INPUT;
			return phase;
		}

		public PHASE GoToEnemyTurn()
		{
			phase = PHASE.CPU_AI;
			return phase;
		}

		/*================================================================================
		 * フェイズ遷移関数
		 *==============================================================================*/
		public PHASE GoToNextPhase()
		{
			int workPhase = (int)phase;
			int max = (int)PHASE.MAX;
			// Outside the turn cycle (INITIALISE, START, END_WIN, END_LOSE, ERROR) the method
			// reports ERROR and leaves phase unchanged.
			if( workPhase >= max ) {
				return PHASE.ERROR;
			}
			workPhase++;
			if( workPhase >= max ) {
				// Wraps: ENEMY_ACTION (6) steps to 7, which equals MAX, so the phase returns to
				// MY_INPUT (0).
				workPhase = 0;
			}
			phase = (PHASE)workPhase;
			return phase;
		}
		
		public PHASE GoToPrevPhase()
		{
			int workPhase = (int)phase;
			int max = (int)PHASE.MAX;
			if( workPhase >= max ) {
				return PHASE.ERROR;
			}
			workPhase--;
			if( workPhase < 0 ) {
				// Wraps the other way: MY_INPUT (0) becomes -1, so the phase goes to ENEMY_ACTION
				// (6).
				workPhase = max - 1;
			}
			phase = (PHASE)workPhase;
			return phase;
		}

		public PHASE GoToPhaseWin()
		{
			phase = PHASE.END_WIN;
			return phase;
		}
		
		public PHASE GoToPhaseLose()
		{
			phase = PHASE.END_LOSE;
			return phase;
		}

		
		//================================================================
		// フェイズ毎の更新関数
		//================================================================
		protected abstract void UpdatePhase_Initialse();		// 初期化フェイズ
		protected abstract void UpdatePhase_Start();			// スタート

		protected abstract void UpdatePhase_MyInput();			// 自分の番の入力待ち
		protected abstract void UpdatePhase_MyInputEnd();		// 自分の番の入力終了待ち
		protected abstract void UpdatePhase_MyAction();			// 自分の番のアクション終了待ち
		protected abstract void UpdatePhase_NPCAI();			// NPCアクション選択
		protected abstract void UpdatePhase_NPCAction();		// NPCの自分の番のアクション終了待ち

		protected abstract void UpdatePhase_CPUAI();			// 敵のアクション選択
		protected abstract void UpdatePhase_EnemyAction();		// 敵のアクション終了待ち

		protected abstract void UpdatePhase_EndWin();			// プレイヤー勝利
		protected abstract void UpdatePhase_EndLose();			// プレイヤー敗北

		protected abstract void UpdatePhase_Error();

		protected void UpdatePhase()
		{
			switch( phase ) {
			case PHASE.MY_INPUT:		UpdatePhase_MyInput();			break;
			case PHASE.MY_INPUT_END:	UpdatePhase_MyInputEnd();		break;
			case PHASE.MY_ACTION:		UpdatePhase_MyAction();			break;
			case PHASE.NPC_AI:			UpdatePhase_NPCAI();			break;
			case PHASE.NPC_ACTION:		UpdatePhase_NPCAction();		break;
			case PHASE.CPU_AI:			UpdatePhase_CPUAI();			break;
			case PHASE.ENEMY_ACTION:	UpdatePhase_EnemyAction();		break;
			
			case PHASE.INITIALISE:		UpdatePhase_Initialse();		break;
			case PHASE.START:			UpdatePhase_Start();			break;
			case PHASE.END_WIN:			UpdatePhase_EndWin();			break;
			case PHASE.END_LOSE:		UpdatePhase_EndLose();			break;

			// Catches ERROR as well as MAX or any value without a handler.
			default:					UpdatePhase_Error();			break;
			}
		}
	}
}
