/*
 * At Start, maps the Atlas path set on this component to an asset bundle file under
 * StreamingAssets and to an asset path inside that bundle. It then loads the bundle and assigns
 * the UIAtlas from the loaded prefab to this object's UISprite. The bundle file name always uses
 * the Android platform name.
 */
using UnityEngine;
using Rensaren;

/// <summary>
/// NGUIのスプライトを初期化するスクリプト
/// </summary>
public class NGUISpriteInitializar : MonoBehaviour
{
	public string Atlas=string.Empty;


	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		string path = string.Empty;
		string assetPath = string.Empty;
		string platformName = string.Empty;

		// 常にAndroid
		platformName = "Android";


		//----------配列用のパスを作成----------
		string[] check = Atlas.Split(new char[]{'/'}, System.StringSplitOptions.RemoveEmptyEntries);
		string check_atlas = string.Empty;
		string check_folder = string.Empty;
		// The last path segment names the atlas, and the segment two before it names the character
		// folder. For example, "Characters/Body/Objects/Hero" gives atlas "Hero" and folder
		// "Body". A path with fewer segments falls back to the whole string.
		if(1 <= check.Length)
		{
			check_atlas = check[check.Length-1];
		}
		else
		{
			check_atlas = Atlas;
		}
		if(3 <= check.Length)
		{
			check_folder = check[check.Length-3];
		}
		else
		{
			check_folder = Atlas;
		}
		// Atlas names are tested before folders, so a matching atlas name wins even inside a
		// character folder.
		if("AtlasBackground" == check_atlas)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasBackground.unity3d";
			assetPath = "Atlas/Background/"+check_atlas;
		}
		else if("AtlasStageSelect" == check_atlas)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasStageSelect.unity3d";
			assetPath = "Atlas/StageSelect/"+check_atlas;
		}
		else if("AtlasCommonMenu" == check_atlas || "AtlasWindow" == check_atlas)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasUI.unity3d";
			assetPath = "Atlas/UI/"+check_atlas;
		}
		else if("BattleIcon" == check_folder)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasCharacters.unity3d";
			assetPath = "Atlas/Characters/BattleIcon/Objects/"+check_atlas;
		}
		else if("Body" == check_folder)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasCharacters.unity3d";
			assetPath = "Atlas/Characters/Body/Objects/"+check_atlas;
		}
		else if("Icon" == check_folder)
		{
			path = Application.streamingAssetsPath+"/Eto."+platformName+".AtlasCharacters.unity3d";
			assetPath = "Atlas/Characters/Icon/Objects/"+check_atlas;
		}


		//----------バンドルデータをロード----------
		AssetBundle ab = AssetBundle.CreateFromFile( path );
		
		//----------データをインスタンス化----------
		if(ab != null)
		{
			// バンドルリソースから取得
			
			//----------インスタンス化----------
			GameObject go = ab.Load( assetPath ) as GameObject;
			
			UIAtlas atlas = go.GetComponent<UIAtlas>();
			UISprite sprite = this.GetComponent<UISprite>();

			sprite.atlas = atlas;
			
			// Unload(false) releases the bundle but keeps objects already loaded from it, so the
			// atlas assigned above stays in use.
			ab.Unload( false );	// これを追加するとデータなくなるので注意
		}
	}
}
