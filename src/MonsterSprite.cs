/*
 * Static helpers that point an NGUI UISprite at the right atlas and sprite for a monster, either
 * its full body or its icon, and resize it by a scale vector or a pixel size. The GameObject
 * overloads look up the "Icon/Background" child (and, for icons, the "Favorite" child) and pass it
 * to the UISprite versions. Those versions take the monster atlases from AtlasData and let
 * SpriteHelper make the change. Element icons come from a separate static atlas. The static
 * constructor loads the common menu atlas, used for the empty icon frame, the first time the class
 * is used.
 */
using UnityEngine;

public class MonsterSprite
{
	public enum SPRITE_TYPE
	{
		BODY 	= 0,	//モンスター本体
		ICON	= 1,	//アイコン
	};
	
	// 飾りアトラス
	public static UIAtlas AtlasIconBg {
		get {return atlasIconBg;} 
	}

	public static void Yomi_CountInit()
	{
	}
	
	// 内部処理
	public static void ChangeSprite( SPRITE_TYPE type, ref UISprite sprite, CharacterParameter param, Vector2 scale )
	{
		// A null sprite or parameter only logs an error, and nothing is changed.
		if( sprite == null || param == null )
		{
			Debug.LogError("NullError! [UISprite]" + sprite + ", [CharacterParameter]" + param );
			return;
		}
		
		// スプライトによってアトラス変更
		string name;
		// BODY takes both the atlas and the sprite name from spriteName; every other type takes
		// them from iconSpriteName.
		if( type == SPRITE_TYPE.BODY )
		{
			sprite.atlas = FieldAndBattle.AtlasData.Single.GetEnemyAtlas( param.spriteName );	// モンスター本体
			name = param.spriteName;
		} else {
			sprite.atlas = FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas( param.iconSpriteName );	// アイコン
			name = param.iconSpriteName;
		}
		
		// スプライト変更
		if( !SpriteHelper.ChangeSprite(ref sprite, name, new Vector3(scale.x, scale.y, 0)) )
		{
			Debug.LogError("Error to SpriteHelper!");
		}
	}
	
	public static void ChangeSprite( SPRITE_TYPE type, ref UISprite sprite, CharacterParameter param, float pixelX, float pixelY )
	{
		if( sprite == null || param == null )
		{
			Debug.LogError("NullError! [UISprite]" + sprite + ", [CharacterParameter]" + param );
			return;
		}
		
		// スプライトによってアトラス変更
		string name;
		if( type == SPRITE_TYPE.BODY )
		{
			sprite.atlas = FieldAndBattle.AtlasData.Single.GetEnemyAtlas( param.spriteName );	// モンスター本体
			name = param.spriteName;
		} else {
			sprite.atlas = FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas( param.iconSpriteName );	// アイコン
			name = param.iconSpriteName;
		}
		
		// スプライト変更
		if( !SpriteHelper.ChangeSprite(ref sprite, name, pixelX, pixelY) )
		{
			Debug.LogError("Error to SpriteHelper!");
		}
	}
	
	// モンスター本体サイズ変更
	public static void ChangeBodySprite( ref UISprite sprite, CharacterParameter param, Vector2 scale )
	{
		ChangeSprite( SPRITE_TYPE.BODY, ref sprite, param, scale );
	}
	public static void ChangeBodySprite( ref GameObject spriteObj, CharacterParameter param, Vector2 scale )
	{
        // Throws if the object has no "Icon/Background" child, because the lookup result is used
        // directly.
        GameObject spriteBg = spriteObj.transform.FindChild("Icon/Background").gameObject;
		UISprite sprite = spriteBg.GetComponent<UISprite>();
		ChangeSprite( SPRITE_TYPE.BODY, ref sprite, param, scale );
	}
	public static void ChangeBodySprite( ref UISprite sprite, CharacterParameter param, float pixelX, float pixelY )
	{
		ChangeSprite( SPRITE_TYPE.BODY, ref sprite, param, pixelX, pixelY );
	}

	// モンスター指定のUISpriteサイズ変更
	public static void ChangeIconSprite( ref UISprite sprite, CharacterParameter param, Vector2 scale )
	{
		ChangeSprite( SPRITE_TYPE.ICON, ref sprite, param, scale );
	}


	public static void ChangeIconSprite( ref GameObject spriteObj, CharacterParameter param, Vector2 scale ,bool flame)
	{
		// The background sprite is re-enabled on every call, since the null-parameter branch also
		// shows it, as a frame.
		UISprite sprite = spriteObj.transform.FindChild("Icon/Background").gameObject.GetComponent<UISprite>();
		sprite.enabled = true;
		if(param != null)
		{
			MonsterSprite.ChangeSprite( SPRITE_TYPE.ICON, ref sprite, param, scale );

			// The Favorite child must exist; its sprite follows param.favorite.
			UISprite favorite_flag = spriteObj.transform.FindChild("Favorite").GetComponent<UISprite>();
			favorite_flag.enabled = param.favorite;
		}
		else
		{
			// With no monster, the background shows the "waku_08" frame from the common menu atlas
			// and the favourite mark is hidden.
			sprite.atlas = MonsterSprite.atlasIconBg;
			SpriteHelper.ChangeSprite( ref sprite, "waku_08");
			flame = false;
			
			UISprite favorite_flag = spriteObj.transform.FindChild("Favorite").GetComponent<UISprite>();
			favorite_flag.enabled = false;
		}
	}

	public static void ChangeIconSprite( ref UISprite sprite, CharacterParameter param, float sizeX, float sizeY )
	{
		ChangeSprite( SPRITE_TYPE.ICON, ref sprite, param, sizeX, sizeY );
	}
	// モンスター指定属性スプライト変更
	public static void ChangeElementIconSprite( ref UISprite sprite, CharacterParameter param, Vector2 scale )
	{
		if( sprite == null || param == null )
		{
			Debug.LogError("NullError! [UISprite]" + sprite + ", [CharacterParameter]" + param );
			return;
		}
		
		// アトラス変更
        sprite.atlas = MonsterSprite.atlasOther;

		// スプライトによって変更
		string name = string.Empty;
		// Elements 0 to 4 each map to one coloured sprite, and 5 reuses the sprite of 4. Any other
		// value matches no case.
		switch( param.element )
		{
			case 0: // 火
				name = "red_element";		
				break;
				
			case 1: // 水
				name = "blue_element";		
				break;
				
			case 2: // 草
				name = "green_element";		
				break;
				
			case 3: // 光
				name = "yellow_element";		
				break;
				
			case 4: // 闇
				name = "purple_element";		
				break;

			case 5: // 神
				name = "purple_element";		
				break;
		}
		
		// スプライト変更
		if( !SpriteHelper.ChangeSprite(ref sprite, name, new Vector3(scale.x, scale.y, 0)) )
		{
			Debug.LogError("Error to SpriteHelper!");
		}
	}

	// モンスター指定属性スプライト変更
	public static void ChangeElementIconSprite( ref UISprite sprite, CharacterParameter param, float sizeX, float sizeY )
	{
		if( sprite == null || param == null )
		{
			Debug.LogError("NullError! [UISprite]" + sprite + ", [CharacterParameter]" + param );
			return;
		}
		
		// アトラス変更
        sprite.atlas = MonsterSprite.atlasOther;

		// スプライトによって変更
		string name = string.Empty;
		// Uses the same element-to-sprite mapping as the scale overload above.
		switch( param.element )
		{
			case 0: // 火
				name = "red_element";		
				break;
				
			case 1: // 水
				name = "blue_element";		
				break;
				
			case 2: // 草
				name = "green_element";		
				break;
				
			case 3: // 光
				name = "yellow_element";		
				break;
				
			case 4: // 闇
				name = "purple_element";		
				break;

			case 5: // 神
				name = "purple_element";		
				break;
		}
		
		// スプライト変更
		if( !SpriteHelper.ChangeSprite(ref sprite, name, sizeX, sizeY) )
		{
			Debug.LogError("Error to SpriteHelper!");
		}
	}
	/// <summary>
	/// Compares strings exactly, in order. Returns true at the first match and false for an empty
	/// array.
	/// </summary>
	private static bool CheckStrings(string str,string[] sArray)
	{
		for(int i=0;i<sArray.Length; i++)
		{
			if(str==sArray[i])
			{
				return true;
			}
		}
		return false;
		
	}
	static UIAtlas atlasOther;
	static UIAtlas atlasIconBg;
	
	static MonsterSprite()
	{
		// Runs once, before the class is first used. The loaded prefab must carry a UIAtlas
		// component.
		GameObject obj = Resources.Load("Atlas/UI/AtlasCommonMenu") as GameObject;
		atlasIconBg = obj.GetComponent<UIAtlas>();
	}
}
