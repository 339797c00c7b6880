/*
 * Static helpers that map field and battle events to named sound effects and BGM tracks. Most
 * effect calls go through SoundManager.Instance.PlaySE with a volume argument of 0.5, while
 * StopBGM and EndBattleBGM fade tracks out through SoundUtil.instance.SetFadeOut2D. Several events
 * share one clip, so renaming a clip here can change other events too: Cancel serves the No
 * button, skill window close and menu close, and CardTurning and Sp_02 are also shared.
 */
using UnityEngine;
using Rensaren;

namespace FieldAndBattle
{
	public class SoundPlayer {
		public static void PlayCountDownSE( int Num )
		{
			// Counts 1 through 10 all play the same CountDown clip; any other number plays
			// nothing, so TimerScript counts above 10 are silent.
			switch( Num )
			{
			case 1:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 2:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 3:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 4:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 5:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 6:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 7:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 8:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 9:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			case 10:
				SoundManager.Instance.PlaySE( "CountDown", 0.5f );
				break;
			}
		}

		public static void PlayLiftSelectEnemySE()
		{
			SoundManager.Instance.PlaySE( "LiftSelectEnemy", 0.5f );
		}

		public static void PlaySelectEnemySE()
		{
			SoundManager.Instance.PlaySE( "SelectEnemy", 0.5f );
		}

		public static void PlayCardPutSE()
		{
			SoundManager.Instance.PlaySE( "CardTurning", 0.5f );
		}

		public static void PlayEnemyDeadSE()
		{
			SoundManager.Instance.PlaySE( "Disappearance", 0.5f );
		}

		public static void PlayOpenDoorSE()
		{
		}

		public static void PlayGetKeySE()
		{
			SoundManager.Instance.PlaySE( "GetKey", 0.5f );
		}

		public static void PlayButtonYesSE()
		{
			SoundManager.Instance.PlaySE( "OK", 0.5f );
		}

		public static void PlayButtonNoSE()
		{
			SoundManager.Instance.PlaySE( "Cancel", 0.5f );
		}

		public static void PlayLevelUpSE()
		{
			SoundManager.Instance.PlaySE( "LevelUp", 0.5f );
		}

		public static void PlayExpGaugeUpSE()
		{
		}

		public static void PlayClearJingle()
		{
			SoundManager.Instance.PlaySE( "BattleClear", 0.5f );
		}

		public static void PlayInvokeActiveSkillSE()
		{
			SoundManager.Instance.PlaySE( "InvokeSkill", 0.5f );
		}

		public static void PlaySkillWindowCloseSE()
		{
			SoundManager.Instance.PlaySE( "Cancel", 0.5f );
		}

		public static void PlayCommonMenuCloseSE()
		{
			SoundManager.Instance.PlaySE( "Cancel", 0.5f );
		}

		public static void PlaySkillWindowOpenSE()
		{
			SoundManager.Instance.PlaySE( "WindowOpen", 0.5f );
		}

		public static void PlayCommonMenuOpenSE()
		{
			// Uses the CountDown clip, the same one the timer count plays.
			SoundManager.Instance.PlaySE( "CountDown", 0.5f );
		}

		public static void PlayOpenMass()
		{
			SoundManager.Instance.PlaySE( "CardTurning", 0.5f );
		}

		public static void PlayHPHealSE()
		{
			SoundManager.Instance.PlaySE( "Hp_01", 0.5f );
		}

		public static void PlaySPHealSE()
		{
			SoundManager.Instance.PlaySE( "Sp_02", 0.5f );
		}

		public static void PlayCoinGetSE()
		{
			SoundManager.Instance.PlaySE( "Sp_02", 0.5f );	// コインを取るときの音がなかったので既に使っているSPを氷結（仮）
		}
		
		public static void PlayBattleElementPanelAdd()
		{
			SoundManager.Instance.PlaySE( "CardTurning", 0.5f );
		}

		public static void PlayInvokeLeaderSkill()
		{
			SoundManager.Instance.PlaySE( "GetKey", 0.5f );
		}
		
		public static void PlayAttack( int Element )
		{
			// Element indices 0 to 5 map to fire, water, wind, light, dark and void; any other
			// value plays nothing.
			switch( Element )
			{
			case 0:
				PlayAttackFire();
				break;
			case 1:
				PlayAttackWater();
				break;
			case 2:
				PlayAttackWind();
				break;
			case 3:
				PlayAttackLight();
				break;
			case 4:
				PlayAttackDark();
				break;
			case 5:
				PlayAttackVoid();
				break;
			}
		}

		public static void PlayAttackFire()
		{
			SoundManager.Instance.PlaySE( "FireAttack", 0.5f );
		}

		public static void PlayAttackWater()
		{
			SoundManager.Instance.PlaySE( "WaterAttack", 0.5f );
		}

		public static void PlayAttackWind()
		{
			SoundManager.Instance.PlaySE( "WindAttack", 0.5f );
		}

		public static void PlayAttackLight()
		{
			SoundManager.Instance.PlaySE( "LightAttack", 0.5f );
		}

		public static void PlayAttackDark()
		{
			SoundManager.Instance.PlaySE( "DarkAttack", 0.5f );
		}

		public static void PlayAttackVoid()
		{
			SoundManager.Instance.PlaySE( "VoidAttack", 0.5f );
		}

		public static void PlayPlayerDamage()
		{
			// Player damage reuses the PutElementCard clip.
			SoundManager.Instance.PlaySE( "PutElementCard", 0.5f );
		}

		/// <summary>
		/// Fades out each of six named BGM tracks in turn: battle, title, top, field menu, field
		/// and encounter.
		/// </summary>
		public static void StopBGM()
		{
			// バトル
			SoundUtil.instance.SetFadeOut2D( "battle_sample", 0.5f );
			// タイトル
			SoundUtil.instance.SetFadeOut2D( "Title", 0.5f );
			// トップ
			SoundUtil.instance.SetFadeOut2D( "BGM02", 0.5f );
			// フィールドメニュー
			SoundUtil.instance.SetFadeOut2D( "Field_Menu", 0.5f );
			// フィールド
			SoundUtil.instance.SetFadeOut2D( "BGM05", 0.5f );
			// 遭遇（エンカウント）
			SoundUtil.instance.SetFadeOut2D( "M_BGM03_2mix", 0.5f );
		}

		public static void PlayStartBossBattleSE()
		{
			// Passes a jingle name, then a BGM name; BattleBoss and BattleZako are the two tracks
			// that EndBattleBGM fades out.
			SoundManager.Instance.JinglePlayBGM( "Warning", "BattleBoss" );
		}

		public static void PlayEncountJingle()
		{
			SoundManager.Instance.JinglePlayBGM( "Encount", "BattleZako");
		}

		public static void PlayFieldAndBattleBGM()
		{
			// Field_Menu is also one of the tracks that StopBGM fades out.
			SoundManager.Instance.PlayBGM( "Field_Menu" );
		}

		public static void StartNormalBattleBGM()
		{
		}

		public static void StartBossBattleBGM()
		{
		}

		public static void EndBattleBGM()
		{
			// 雑魚戦BGM
			SoundUtil.instance.SetFadeOut2D( "BattleZako", 0.5f );
			// ボス戦BGM
			SoundUtil.instance.SetFadeOut2D( "BattleBoss", 0.5f );
		}
	}
}
