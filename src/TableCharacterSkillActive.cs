/*
 * Loads the characters' active-skill table into the inherited hashtable when the object wakes and
 * exposes the first instance as single. isRead turns true at the end of Awake, and Release or
 * destruction turns it off and frees the data. OnDestroy does not clear the static slot in this
 * class.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクターアクティブスキルテーブル.
/// </summary>
/// </summary>
public class TableCharacterSkillActive : DataTable
{
	private bool				bRead		= false;
	
	private static TableCharacterSkillActive	_single = null;
	public	static TableCharacterSkillActive	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		/// <summary>
		/// These strings are the exact field names looked up in the loaded data, so renaming a
		/// constant's value breaks every read made with it.
		/// </summary>
		public const string ID						= "id";
		public const string NAME					= "Name";
		public const string DESCRIPTION				= "Description";
		public const string USE_PART				= "UsePart";
		public const string USE_TURN				= "UseTurn";
		
		public const string MAX_LEVEL				= "MaxLevel";
		
		public const string EFFECT_TYPE				= "EffectType";
		public const string TARGET_TYPE				= "TargetType";

		public const string EFFECT_ELEMENT			= "EffectElemet";
		
		public const string EFFECT_VALUE			= "EffectValue";
		public const string EFFECT_TURN				= "EffectTrun";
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
			// The duplicate keeps running after this call because Unity destroys objects at the
			// end of the frame.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterSkillActive", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterSkillActive" );
		}

		// Raised even if LoadDecodeBandle failed, because only an error is logged on that path.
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
