/*
 * Fills the inherited hashtable with the character level-up experience table when its object
 * wakes, and publishes the first such instance through the static single property. Release and
 * OnDestroy drop the read flag and the loaded data, but OnDestroy here leaves the static slot
 * pointing at the instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクターレベルアップ経験値テーブル.
/// </summary>
/// </summary>
public class TableCharacterLvUpExp : DataTable
{
	private bool				bRead		= false;
	
	private static TableCharacterLvUpExp	_single = null;
	public	static TableCharacterLvUpExp	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		/// <summary>
		/// Column keys: one level column, plus a NextLevelExp and a SumExp column for each of five
		/// curve names running from QuickVery through Quick, Normal and Slow to SlowVery.
		/// </summary>
		public const string LEVEL					= "Level";
		public const string NEXT_EXP_QUICKVERY		= "QuickVeryNextLevelExp";
		public const string SUM_EXP_QUICKVERY		= "QuickVerySumExp";
		public const string NEXT_EXP_QUICK			= "QuickNextLevelExp";
		public const string SUM_EXP_QUICK			= "QuickSumExp";
		public const string NEXT_EXP_NORMAL			= "NormalNextLevelExp";
		public const string SUM_EXP_NORMAL			= "NormalSumExp";
		public const string NEXT_EXP_SLOW			= "SlowNextLevelExp";
		public const string SUM_EXP_SLOW			= "SlowSumExp";
		public const string NEXT_EXP_SLOWVERY		= "SlowVeryNextLevelExp";
		public const string SUM_EXP_SLOWVERY		= "SlowVerySumExp";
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
			// A duplicate is only scheduled for destruction and does not return here, so it loads
			// its own copy of the table before it goes away.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterLvUpExp", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterLvUpExp" );
		}

		// Set even when LoadDecodeBandle returned false, so isRead tells that Awake ran, not that
		// any rows were loaded.
		bRead = true;
		
	}

	//Table破棄.
	public void Release()
	{
		bRead = false;
		
		GameObject.Destroy( this.gameObject );
	}
	
	
	/// <summary>
	/// Called by Unity once the object is destroyed, including the destruction that Release
	/// requests, so DestroyData runs on both paths.
	/// </summary>
	private void OnDestroy()
	{
		bRead = false;
		
		DestroyData();
	}
}
