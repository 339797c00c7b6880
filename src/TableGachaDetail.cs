/*
 * Turns the gacha detail table into weighted draw lists for one gacha id. Awake registers the
 * singleton and loads "TableGachaDetail" into the inherited hashtable. Both public methods then
 * scan the rows from 0 until GachaId is -1, and for every row whose id matches they add its
 * MonsterId Rate times to a shared buffer. The list method returns that buffer itself, while the
 * array method returns a copy of it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


/// <summary>
/// ガチャ詳細テーブル
/// </summary>
public class TableGachaDetail : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================

	private bool bRead = false;

	private static TableGachaDetail _single = null;
	public static TableGachaDetail single
	{
		get { return _single; }
	}

	/// <summary>
	/// Shared buffer that each public method clears and refills on every call.
	/// </summary>
	private List<int> monsterIDLotteryList = new List<int>();

	// 読み込み完了したかどうか
	public bool isRead
	{
		get { return bRead; }
	}

	public struct TAG
	{
		public const string GACHA_ID = "GachaId";
		public const string MONSTERID = "MonsterId";
		public const string RATE = "Rate";
	}





	//---------------------------------------------------------------------------
	// Awake.
	//---------------------------------------------------------------------------

	private void Awake()
	{
		if ( _single == null )
		{
			_single = this;
		}
		else
		{
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if ( JsonTxtDecoder.LoadDecodeBandle( "TableGachaDetail", this ) == false )
		{
			Debug.LogError( "TableLoadError - TableGachaDetail" );
		}

		bRead = true;

	}

	//Table破棄.
	public void Release()
	{
		bRead = false;

		GameObject.Destroy( this.gameObject );
	}





	public void OnDestroy()
	{
		bRead = false;

		DestroyData();
	}



	/// <summary>
	/// Rows (id 2, monster 10, rate 3) and (id 2, monster 11, rate 1) give [10,10,10,11], so a
	/// uniform pick lands on 10 three times in four. The list returned is the field itself, so the
	/// next call to either method empties it under the caller. An id with no matching rows gives an
	/// empty list.
	/// </summary>
	public List<int> GetGachaDetailDataList( int capsuleToysType )
	{

		if ( monsterIDLotteryList.Count > 0 )
		{
			//カプセルトイガチャ購入直後はリストをクリア
			monsterIDLotteryList.Clear();
		}

		bool loop = true;
		int line = 0;
		int targetValue = capsuleToysType;



		bool flag;

		while ( loop )
		{
			flag = false;

			int gachaId = single.GetIntValue( "GachaId", line, ref flag );

			// GachaId -1 marks the end of the rows. Non-matching rows are skipped but still
			// advance the line counter.
			if ( gachaId == -1 )
			{
				loop = false;
				break;
			}



			if ( targetValue == gachaId )
			{
				int monsterId = single.GetIntValue( "MonsterId", line, ref flag );
				int rate = single.GetIntValue( "Rate", line, ref flag );

				//レートに応じたモンスターIDをリストに格納
				if ( rate != 0 )
				{
					// A zero or negative rate adds nothing, because the loop condition fails at
					// once.
					for ( int i = 0; i < rate; i++ )
					{
						monsterIDLotteryList.Add( monsterId );
					}
				}




			}

			line++;
		}

		return monsterIDLotteryList;

	}

	/// <summary>
	/// Same scan as GetGachaDetailDataList, but ToArray copies the buffer, so the returned array is
	/// unaffected by later calls.
	/// </summary>
	public int[] GetGachaDetailDataArray( int capsuleToysType )
	{

		if ( monsterIDLotteryList.Count > 0 )
		{
			//カプセルトイガチャ購入直後はリストをクリア
			monsterIDLotteryList.Clear();
		}

		bool loop = true;
		int line = 0;
		int targetValue = capsuleToysType;



		bool flag;

		while ( loop )
		{
			flag = false;

			int gachaId = single.GetIntValue( "GachaId", line, ref flag );

			if ( gachaId == -1 )
			{
				loop = false;
				break;
			}



			if ( targetValue == gachaId )
			{
				int monsterId = single.GetIntValue( "MonsterId", line, ref flag );
				int rate = single.GetIntValue( "Rate", line, ref flag );

				//レートに応じたモンスターIDをリストに格納
				if ( rate != 0 )
				{
					for ( int i = 0; i < rate; i++ )
					{
						monsterIDLotteryList.Add( monsterId );
					}
				}




			}

			line++;
		}

		return monsterIDLotteryList.ToArray();

	}



}
