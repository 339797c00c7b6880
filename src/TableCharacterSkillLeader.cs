/*
 * Loads the characters' leader-skill table into the inherited hashtable on Awake and makes the
 * first loaded instance reachable through single. Release destroys the object, and OnDestroy
 * clears the read flag and the data while leaving the static slot set.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクターリーダースキルテーブル.
/// </summary>
/// </summary>
public class TableCharacterSkillLeader : DataTable
{
	private bool				bRead		= false;
	
	private static TableCharacterSkillLeader	_single = null;
	public	static TableCharacterSkillLeader	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		/// <summary>
		/// Field names for a leader-skill row; compared with the active-skill table it adds
		/// EffectRace and has no turn or target columns.
		/// </summary>
		public const string ID						= "id";
		public const string NAME					= "Name";
		public const string DESCRIPTION				= "Description";

		public const string EFFECT_TYPE				= "EffectType";

		public const string EFFECT_ELEMENT			= "EffectElemet";
		public const string EFFECT_RACE				= "EffectRace";
		
		public const string EFFECT_VALUE			= "EffectValue";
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
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterSkillLeader", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterSkillLeader" );
		}

		// Set after the load attempt whatever its outcome.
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
