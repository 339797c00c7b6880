/*
 * Loads the event area table into the inherited hashtable when the object wakes and makes the
 * first instance reachable through single. Every setting is a column read by the key strings in
 * TAG. isRead becomes true once Awake ends, and Release or OnDestroy turns it off and frees the
 * data. The static slot is left as it is on destruction.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// イベントエリアデータテーブル
/// </summary>
/// </summary>
public class TableEventArea : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableEventArea	_single = null;
	public	static TableEventArea	single
	{
		get { return _single; }
	}
	
	//=========================================================================
	// 定数.
	//=========================================================================
	public struct TAG
	{
		/// <summary>
		/// Basic area columns: name, type, stamina and experience, then an AreaPanelID and separate
		/// boss and enemy group ids.
		/// </summary>
		public const string NAME = "Name";
		public const string TYPE = "Type";
		public const string STAMINA = "Stamina";
		public const string EXP = "Exp";
		public const string AREA_PANEL_ID = "AreaPanelID";
		public const string BOSS_GROUP_ID = "BossGroupID";
		public const string ENEMY_GROUP_ID = "EnemyGroupID";
		
		/// <summary>
		/// Three per-colour Per columns for red, yellow and blue.
		/// </summary>
		public const string RED_MASS_PER	= "RedMassPer";
		public const string YELLOW_MASS_PER	= "YellowMassPer";
		public const string BLUE_MASS_PER	= "BlueMassPer";
		
		/// <summary>
		/// Min and max bounds come in pairs with matching prefixes, for S, M and L money and for HP
		/// and SP recovery; each Min key has a Max key with the same stem.
		/// </summary>
		public const string S_MONEY_MIN = "SmoneyMin";
		public const string S_MONEY_MAX = "SmoneyMax";
		public const string M_MONEY_MIN = "MmoneyMin";
		public const string M_MONEY_MAX = "MmoneyMax";
		public const string L_MONEY_MIN = "LmoneyMin";
		public const string L_MONEY_MAX = "LmoneyMax";
		public const string HP_REC_MIN = "HPRecMin";
		public const string HP_REC_MAX = "HPRecMax";
		public const string SP_REC_MIN = "SPRecMin";
		public const string SP_REC_MAX = "SPRecMax";
		
		/// <summary>
		/// Five numbered slots, each pairing a GetMonsID column with a GetMonsPer column of the
		/// same index, 0 to 4.
		/// </summary>
		public const string GET_MONS_ID_0 = "GetMonsID0";
		public const string GET_MONS_PER_0 = "GetMonsPer0";
		public const string GET_MONS_ID_1 = "GetMonsID1";
		public const string GET_MONS_PER_1 = "GetMonsPer1";
		public const string GET_MONS_ID_2 = "GetMonsID2";
		public const string GET_MONS_PER_2 = "GetMonsPer2";
		public const string GET_MONS_ID_3 = "GetMonsID3";
		public const string GET_MONS_PER_3 = "GetMonsPer3";
		public const string GET_MONS_ID_4 = "GetMonsID4";
		public const string GET_MONS_PER_4 = "GetMonsPer4";
		
		/// <summary>
		/// BoostPer columns use the same 0 to 4 numbering as the GetMons slots.
		/// </summary>
		public const string BOOST_PER_0 = "BoostPer0";
		public const string BOOST_PER_1 = "BoostPer1";
		public const string BOOST_PER_2 = "BoostPer2";
		public const string BOOST_PER_3 = "BoostPer3";
		public const string BOOST_PER_4 = "BoostPer4";
	};

	// 読み込み完了したかどうか
	public	bool		isRead
	{
		get { return bRead; }
	}
	
	//---------------------------------------------------------------------------
	// Awake.
	//---------------------------------------------------------------------------
	
	private void Awake()
	{
		if( _single == null )
		{
			_single = this;
		}
		else
		{
			// The duplicate is destroyed only after this frame and still continues into the load
			// below.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecodeBandle( "TableEventArea", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableEventArea" );
		}

		// Set regardless of whether the load succeeded.
		bRead = true;
		
	}

	//Table破棄.
	public void Release()
	{
		bRead = false;
		
		GameObject.Destroy( this.gameObject );
	}
	
	
	private void OnDestroy()
	{
		bRead = false;
		
		DestroyData();
	}
}
