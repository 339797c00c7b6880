/*
 * Step codes for the field tutorial's progress state, grouped by range: search hints below 1000,
 * messages from 1000 (battle in the 1100s, treasure in the 1300s, boss in the 1500s, wrap-up in
 * the 1900s), waits from 2000 with boss steps in 2100 to 2212, and 3000 for letting a running
 * example finish. Gaps such as 30 to 100 and 1130 to 1300 allow new steps between existing ones
 * without renumbering.
 */
namespace Constants
{
        /// <summary>
        /// Constants only; each value is one distinct progress step.
        /// </summary>
        public class FieldTutorialProgressDefine
        {
		//スタート時の数秒待ち
		public const int START_WAIT							= 0;

		//探しているコインがどこにあるか等のメッセージを表示
		public const int SEARCHING_COIN						= 20;
		/// <summary>
		/// Enemy search at 30 is followed by a jump to 100 for the heal, egg and key hints.
		/// </summary>
		public const int SEARCHING_ENEMY					= 30;
		public const int SEARCHING_SPHEAL					= 100;
		public const int SEARCHING_HPHEAL					= 110;
		public const int SEARCHING_EGG						= 120;
		/// <summary>
		/// Search hints step by 10 from 100 to 130.
		/// </summary>
		public const int SEARCHING_KEY						= 130;

		//チュートリアルのメッセージ
		public const int MESSAGE_QUESTSTART					= 1000;
		public const int MESSAGE_BOSSSEARCH					= 1010;
		public const int MESSAGE_GETCOIN					= 1020;
		public const int MESSAGE_USESP						= 1030;
		/// <summary>
		/// Field messages step by 10 from 1000 to 1040.
		/// </summary>
		public const int MESSAGE_MASSLOCK					= 1040;

		//戦闘が始まります等のメッセージ
		public const int MESSAGE_BATTLE_START				= 1100;
		//攻撃のタップやり方等のメッセージ
		public const int MESSAGE_EXAMPLE					= 1101;
		/// <summary>
		/// Battle tutorial steps from 1100 to 1105 are consecutive, then jump to 1130 for battle
		/// end.
		/// </summary>
		public const int MESSAGE_ATTACK_EXPLANATION			= 1102;
		//攻撃のタップやり方の実戦へ
		public const int MESSAGE_TRY_ATTACK					= 1103;
		//攻撃が成功したというメッセージ
		public const int MESSAGE_SUCCESS_ATTACK				= 1104;
		//攻撃が直されたメッセージ
		public const int MESSAGE_REVISION_ATTACK			= 1105;
		//戦闘終了メッセージ
		public const int MESSAGE_BATTLE_END					= 1130;


		//宝箱発見のメッセージ
		public const int MESSAGE_SPHEAL						= 1300;
		public const int MESSAGE_HPHEAL						= 1310;
		public const int MESSAGE_EGG						= 1320;
		/// <summary>
		/// Treasure messages step by 10 from 1300 to 1330, and the door touch follows at 1340.
		/// </summary>
		public const int MESSAGE_KEY						= 1330;

		//扉をタップしましょう
		public const int MESSAGE_DOOR_TOUCH					= 1340;

		//ボス戦開始
		public const int MESSAGE_BOSS_BATTLE_START			= 1500;
		//ボスがスキルを使うぞ
		public const int MESSAGE_BOSS_BATTLE_HEAL			= 1501;
		//ボスがスキルを使ったぞ
		public const int MESSAGE_BOSS_BATTLE_HEALED			= 1502;
		//スキルを教えるために待つ

		public const int MESSAGE_SKILL						= 1503;
		public const int MESSAGE_USING_SKILL				= 1504;
		/// <summary>
		/// Skill teaching at 1503 to 1505 follows the boss heal steps, so the boss sequence runs
		/// 1500 to 1506 without gaps.
		/// </summary>
		public const int MESSAGE_USED_SKILL					= 1505;

		/// <summary>
		/// 1506 is the last value in the 1500s boss block.
		/// </summary>
		public const int MESSAGE_BOOST						= 1506;


		//パーティメニューの説明を出す
		public const int MESSAGE_CLEAR						= 1900;
		//結果のメッセージを出す
		public const int MESSAGE_RESULT						= 1901;

		//敵の選択を待つ
		public const int WAIT_ENEMYSELECT					= 2000;
		//最初の敵の最初のターンの軽の表記
		public const int WAIT_FIRSTENEMY_FIRST				= 2010;

		//戦闘終了の待ち
		public const int WAIT_BATTLE_END_WAIT				= 2090;

		//ボスとその者を待つ
		public const int WAIT_BOSSSELECT					= 2100;
		//ボスに肉薄の２秒
		public const int BOSS_START							= 2200;
		//ボスと戦い始める
		public const int WAIT_BOSS_BATTLE_START				= 2201;
		//ボスの第一ターンを経過を見るためのプログレス遷移
		public const int WAIT_BOSS_FIRST_TURN				= 2202;
		//ボスの第二ターンを経過を見るためのプログレス遷移
		public const int WAIT_BOSS_SECOND_TURN				= 2203;
		//アクティブスキルを使う
		public const int WAIT_BOSS_USE_ACTIVESKILL			= 2204;
		//アクティブスキルボタンを入れる
		public const int WAIT_BOSS_SKILL_BUTTON_ON			= 2205;
		//アクティブスキルの硬直が戻るのを待つ
		public const int WAIT_BOSS_ENDEFFECT_SKILL			= 2206;
		//ボスが死ぬのを待つ
		public const int WAIT_BOSS_KILL						= 2210;

		//真のチュートリアル終了
		public const int WAIT_END							= 2212;

		//メッセージが出ているがエフェクトが最中なのでそれを済ませたいので進めて良い。
		public const int PLAYING_EXAMPLE						= 3000;
	}
}
