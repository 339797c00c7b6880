/*
 * Holds five decks of four CharacterParameter slots and a separate friend slot; deckIndex picks
 * the active deck, which monsters exposes. An empty slot is never null here: the constructor,
 * AllClear and RemoveMonster fill it with a placeholder whose monsterID is -1, and the counting
 * and cost code skips such slots. ChangeMonster checks the deck's total cost against UserData.Cost
 * before placing a monster, swaps it if it already sits in the deck, and keeps slot 0, the leader,
 * from being emptied. Clone copies the list but shares its deck arrays and the friend object with
 * the original.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PartyUnits: ICloneable
{
	/// <summary>
    /// 現在０～４まで使用
    /// </summary>
	int _deckIndex;
	/// <summary>
	/// The setter clamps to 0..4, one index per deck: setting 7 stores 4, setting -2 stores 0.
	/// </summary>
	public int deckIndex{
		get{
			return _deckIndex;
		}
		set{
			_deckIndex = value;
			if(_deckIndex < 0){
				_deckIndex = 0;
			}
			if(_deckIndex >= 5){
				_deckIndex = 4;
			}
		}
	}
	/// <summary>
	/// One-based number of the active deck: index 2 gives 3.
	/// </summary>
	public int post_use_deck{
		get{
			return _deckIndex + 1;
		}
	}

    /// <summary>
    /// デッキ
    /// </summary>
	public List<CharacterParameter[]> deckList { get; private set; }

	//現在仕様する編成のパーティ
	public CharacterParameter[] monsters{
		get{
			return deckList[_deckIndex];
		}
	}

    /// <summary>
    /// Every slot starts as a placeholder with monsterID -1, so code that reads monsterID never
    /// meets a null slot from here.
    /// </summary>
    public PartyUnits()
    {
        deckList = new List<CharacterParameter[]>();
        for (int i = 0; i < 5; ++i)
        {
            var parameter = new CharacterParameter[4];
            for (int j = 0; j < 4; ++j)
            {
                parameter[j] = new CharacterParameter(-1, 1);
            }
            deckList.Add(parameter);
        }
    }

	CharacterParameter monsFriend;

	//　フレンド
	public CharacterParameter friend
	{
		get
		{
			return monsFriend;
		}
		set
		{
			monsFriend = value;
		}
	}
	
	//　編成にいるモンスターの数
	public int deckCount()
	{
		// Counts the active deck's slots whose monsterID is not -1; placeholders do not count.
		int count = 0;
		for(int i = 0; i < 4; ++ i)
		{
            if(monsters[i].monsterID == -1)
            {
                continue;
            }

            ++count;
		}
		return count;
	}
	
	//　現在編成されているモンスターの消費コスト合計を算出
	private int	useCost( int excludeIndex , int deckID = -1)
	{
		// With deckID -1 the active deck is used. Slot excludeIndex is left out so ChangeMonster
		// can price replacing it: costs 5, 3, empty, 4 with excludeIndex 1 give 9.
		CharacterParameter[] partyUnits;
		if(deckID == -1){
			partyUnits = deckList[deckIndex];
		}else{
			partyUnits = deckList[deckID];
		}
		int		allUnitCost  = 0;
		
		for( int i = 0; i < 4; ++ i )
		{
			if( i == excludeIndex )
			{
				continue;
			}
			
			// 該当項目がなければ次に移行
			if( partyUnits[i].monsterID == -1 )
			{
				continue;
			}
			allUnitCost += partyUnits[i].cost;
		}
		return allUnitCost;
	}
	
	//　編成をクリア
	public void	AllClear(int deckID = -1)
	{
		// With -1 all five decks are cleared and the active deck goes back to 0; otherwise only
		// the given deck is cleared. The friend is reset in both cases.
		if(deckID == -1){
			for( int j = 0; j < 5; ++ j ) // デッキ数分クリア
			{
				CharacterParameter[] partyUnits = deckList[j];
				for(int u = 0;u < 4;u ++){
					
					partyUnits[u] = new CharacterParameter(-1,1);
					
				}
			}
			
			deckIndex = 0;
		}else{
			CharacterParameter[] partyUnits = deckList[deckID];
			for(int u = 0;u < 4;u ++){
				
				partyUnits[u] = new CharacterParameter(-1,1);
				
			}
		}

		monsFriend = new CharacterParameter(-1,1);
	}
	
	
	//　一覧から編成された場合
	public bool	ChangeMonster(CharacterParameter monster, int Index,int deckID = -1 )
	{
		if(deckID == -1){
			deckID = deckIndex;
		}
		CharacterParameter[] partyUnits = deckList[deckID];

		//入れ替わるならコストが超えないかのチェック
		if(GetInPartyIndex(monster,deckID) < 0 || 4 <= GetInPartyIndex(monster,deckID)){
			int cost = useCost( Index,deckID );
			cost += monster.cost;
			
			if(cost > UserData.Cost)
			{
				Debug.Log( "CostOver" );
				return false;
			}
		}


		//　リーダーとフレンドと入替ならOK
		if(monster == null || monster.monsterID == -1)
		{
			if(Index == 0){
				return false;
			}
		}else if( partyUnits[ Index ] == null || partyUnits[ Index ].monsterID == -1)
		{
			//入れ替え検査
			for(int i = 0;i < 4;++i){
				if(partyUnits[i] == monster){
					if(i == 0){
						return false;
					}
				}
			}
		}
			
		if(monster.monsterID == -1 && partyUnits[Index].monsterID == -1){
			return false;
		}
		
		//入れ替え検査
		for(int i = 0;i < 4;++i){
			if(partyUnits[i] == monster){
				partyUnits[i] = partyUnits[Index];
				break;
			}
		}


		partyUnits[ Index ] = monster;
		
		return true;
	}
	
	//　編成に何番目にいるかを確認
	public int GetInPartyIndex(CharacterParameter monster,int deckID = -1)
	{
		// With deckID -1 every deck is searched and a hit gives 1, not a slot index; with a deckID
		// the result is the slot 0..3, or -1 when not found. Slots are matched with ==.
		if(deckID == -1){
			//近いデッキを叩く
			
			for(int i = 0;i < 5;i ++){
				if(GetInPartyIndex(monster,i) > -1){
					return 1;
				}
			}
		}else{
			CharacterParameter[] partyUnits = deckList[deckID];
	
			for( int i = 0; i < 4; ++ i )
			{
				if( partyUnits[ i ] == monster )
				{
					return i;
				}
			}
		}
		
		return -1;
	}
	
	//　指定したIndexを編成から除外
	public bool	RemoveMonster( int partyID ,int deckID = -1)
	{
		CharacterParameter[] partyUnits;
		if(deckID == -1){
			partyUnits = deckList[deckIndex];
		}else{
			partyUnits = deckList[deckID];
		}

		// Slot 0 and an already empty slot both give false; otherwise the slot is turned back into
		// a placeholder.
		if( partyID == 0 )
		{
			return false;	// リーダー解除できない
		}
		
		if( partyUnits[ partyID ] == null || partyUnits[partyID].monsterID == -1)
		{
			return false;
		}
		CharacterParameter monster = new CharacterParameter(-1,50);
		partyUnits[partyID] = monster;
		return true;
	}


	
	public object Clone()
	{
		return new PartyUnits
		{
			deckIndex = this.deckIndex,
			deckList = new List<CharacterParameter[]>( this.deckList ),
			monsFriend = this.monsFriend
		};
	}
}
