/*
 * Holds one battle enemy's stats, turn countdown, one debuff slot, death timer and draw position
 * as public fields that other code reads and writes directly. SetDefault fills sentinel values: -1
 * for IDs, stats and turn counts, and an X position of -5000. SetCopyEnemyData overwrites most
 * fields from another instance, but leaves m_AttackDamage and m_AttackWeak alone. Each turn,
 * Action counts m_ActionRemnantTurn down to zero. While that count is zero, ActionEffect spends
 * m_ActionEffectTime, and RevivalActionRemnantTurn reloads the count from m_ActionRemnantTurnMax.
 * The debuff arrays and the death timer tick down on their own.
 */
using UnityEngine;

public class BattleEnemyData
{
	public int m_ID;									// ID
	public int m_CharacterID;							// CharacterID
	public int m_Attack;								// 攻撃力
	public int m_Defense;								// 防御力
	public int m_Element;								// 属性
	public int m_HP;									// 現在のHP
	public int m_HPMax;									// HPの最大値
	public int m_Drop;									// ドロップボーナス
	public int m_ActionRemnantTurn;						// 行動までの残りターン
	public int m_ActionRemnantTurnMax;					// 行動までのターン
	public int m_ActionEffectTime;						// 行動にかかるウェイト時間
	public int m_RareRank;								// レア度
	public string	m_GraphicName;						// グラフィック
	public string	m_IconName;							// アイコンのグラフィック
	public int[] DebuffValue;							// デバフの効果量
	public int[] DebuffTurn;							// デバフの残りターン

	// 攻撃関連
	public int m_AttackDamage = 0;						// ダメージ
	public int m_AttackWeak = 0;						// 有利不利

	// 死亡関連
	public int m_Dead = 0;								// 死亡フラグ
	public int m_DeadEffectTime = 0;					// 死亡時エフェクトタイム

	// グラフイック描画関連
	public float m_PositionX;							// X座標
	public float m_PositionY;							// Y座標
	public float m_Scale;								// スケール
		

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public BattleEnemyData()
	{
		// Both arrays must exist before SetDefault runs, because it loops over DebuffTurn.Length
		// and writes into DebuffValue at the same indices.
		DebuffValue	= new int[1];
		DebuffTurn	= new int[1];

		SetDefault();
	}

	/// <summary>
	/// データを初期化
	/// </summary>
	public void SetDefault()
	{
		m_ID = -1;
		m_CharacterID = -1;
		m_Attack = -1;
		m_Defense = -1;
		m_Element = -1;

		m_HP = -1;
		m_HPMax = -1;
		m_Drop = 0;

		m_ActionRemnantTurn = -1;
		m_ActionRemnantTurnMax = -1;
		// Only ActionEffect decrements this, and only SetDefault and SetCopyEnemyData set it back
		// to a full value.
		m_ActionEffectTime = 18;

		m_PositionX = -5000.0f;
		m_PositionY = 0.0f;
		m_Scale = 1.0f;

		m_RareRank = 0;

		m_GraphicName = string.Empty;
		m_IconName = string.Empty;

		m_Dead = 0;
		m_DeadEffectTime = 0;

		// DebuffValue is indexed by DebuffTurn's length, so the two arrays must stay the same
		// size.
		for(int i=0; i<DebuffTurn.Length; i++){
			DebuffValue[i] = 0;
			DebuffTurn[i] = 0;
		}
	}
	
	/// <summary>
	/// 残りターンを進行させる
	/// </summary>
	public void Action()
	{
		// The count stops at zero. A count below zero, such as the -1 default, is left unchanged.
		if(m_ActionRemnantTurn > 0){
			m_ActionRemnantTurn--;
		}
	}

	/// <summary>
	/// 行動演出にかかる時間を進行させる
	/// </summary>
	public int ActionEffect()
	{
		// Returns 1 for each tick spent and only while the turn count is zero. Starting from 18,
		// it returns 1 eighteen times and then 0.
		if(m_ActionEffectTime > 0 && m_ActionRemnantTurn == 0){
			m_ActionEffectTime--;
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// 死亡演出タイムをセットする
	/// </summary>
	public void SetDeadEffectTime()
	{
		// After 39 calls to DeadEffect the timer reaches zero.
		m_DeadEffectTime = 39;
	}

	/// <summary>
	/// 死亡演出のタイムを進行させる
	/// </summary>
	public void DeadEffect()
	{
		if(m_DeadEffectTime > 0){
			m_DeadEffectTime--;
		}
	}


	/// <summary>
	/// 引数に指定したデータをコピー
	/// </summary>
	public void SetCopyEnemyData(BattleEnemyData newData)
	{
		m_ID = newData.m_ID;
		m_CharacterID = newData.m_CharacterID;
		m_Attack = newData.m_Attack;
		m_Defense = newData.m_Defense;
		m_Element = newData.m_Element;

		m_HP = newData.m_HP;
		m_HPMax = newData.m_HPMax;
		m_Drop = newData.m_Drop;
		
		m_ActionRemnantTurn = newData.m_ActionRemnantTurn;
		m_ActionRemnantTurnMax = newData.m_ActionRemnantTurnMax;
		m_ActionEffectTime = newData.m_ActionEffectTime;
		
		m_RareRank = newData.m_RareRank;
		
		m_GraphicName = newData.m_GraphicName;
		m_IconName = newData.m_IconName;

		m_Dead = newData.m_Dead;
		m_DeadEffectTime = newData.m_DeadEffectTime;

		m_PositionX = newData.m_PositionX;
		m_PositionY = newData.m_PositionY;
		m_Scale = newData.m_Scale;

		// Copies element values into this instance's existing arrays rather than sharing newData's
		// arrays. Because the bound comes from this instance, newData's arrays must be at least as
		// long.
		for(int i=0; i<DebuffTurn.Length; i++){
			DebuffValue[i] = newData.DebuffValue[i];
			DebuffTurn[i] = newData.DebuffTurn[i];
		}
	}

	/// <summary>
	/// 行動残りターンを復活させる
	/// </summary>
	public int RevivalActionRemnantTurn()
	{
		// A count of zero or less is reloaded from the max and the call returns 1. For example,
		// with a max of 3, after Action has taken the count to 0 this sets it to 3. A positive
		// count returns 0 and is left unchanged.
		if(m_ActionRemnantTurn <= 0){
			m_ActionRemnantTurn = m_ActionRemnantTurnMax;
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// デバフ残りターンを進行させる
	/// </summary>
	public void DebuffTurnProgress()
	{
		for(int i=0; i<DebuffTurn.Length; i++){
			// A debuff with turns left loses one turn, and its value is cleared when the turns
			// reach 0. For example, turn 1 with value 20 becomes turn 0 with value 0. A positive
			// value with no turns left is cleared at once.
			if(DebuffTurn[i] > 0){
				DebuffTurn[i]--;
				if(DebuffTurn[i] == 0){
					DebuffValue[i] = 0;
				}
			}else if(DebuffValue[i] > 0){
				DebuffValue[i] = 0;
			}
		}
	}
}
