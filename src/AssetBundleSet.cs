/*
 * Loads an NGUI UIAtlas prefab out of an asset bundle file in streaming assets. The atlas name and
 * its folder are taken from a slash-separated path, and those two values pick the bundle file and
 * the asset path inside it. The platform part of the file name is fixed to "Android". Returns null
 * when the bundle cannot be created.
 */
using UnityEngine;

/// <summary>
/// アセットバンドルからアトラスプレファブ読み込み
/// </summary>
public class AssetBundleSet {
	
	public static UIAtlas ResourcesLoad_AssetBundleAtlas(string setAtlas_name) {
	string pass = string.Empty;
	string pre = string.Empty;
	string name = string.Empty;
	name = "Android";
	
	// パスとプレファブを取得
	char[] delimiterChars = {'/'};
       	// Empty segments are dropped, so "Atlas//UI/AtlasWindow" still gives three parts and the
       	// atlas name "AtlasWindow".
       	string[] split_txt2 = setAtlas_name.Split(delimiterChars,System.StringSplitOptions.RemoveEmptyEntries);
	string Atlas_name = string.Empty;
	string Atlas_dir = string.Empty;
	if( 1 <= split_txt2.Length ) {
		Atlas_name = split_txt2[ split_txt2.Length - 1 ];
	} else {
		Atlas_name = setAtlas_name;
	}
	// The folder is the third part from the end. For "Atlas/Characters/Body/Objects/Hero" that is
	// index 2, "Body", which selects the characters bundle.
	if( 3 <= split_txt2.Length ) {
		Atlas_dir = split_txt2[ split_txt2.Length - 3 ];
	} else {
		Atlas_dir = setAtlas_name;
	}
		
	// 特定のアトラス名、アトラスフォルダの場合
	if( "AtlasBackground" == Atlas_name) {
		pass = Application.streamingAssetsPath + "/Eto." + name + ".AtlasBackground.unity3d";
		pre = "Atlas/Background/"+ Atlas_name;
	} else if( "AtlasStageSelect" == Atlas_name ) {
		pass = Application.streamingAssetsPath + "/Eto." + name + ".AtlasStageSelect.unity3d";
		pre = "Atlas/StageSelect/" + Atlas_name;
	} else if( "AtlasCommonMenu" == Atlas_name || "AtlasWindow" == Atlas_name ) {
		pass = Application.streamingAssetsPath + "/Eto." + name + ".AtlasUI.unity3d";
		pre = "Atlas/UI/" + Atlas_name;
	} else if( "BattleIcon" == Atlas_dir ) {
		pass = Application.streamingAssetsPath + "/Eto." + name + ".AtlasCharacters.unity3d";
		pre = "Atlas/Characters/BattleIcon/Objects/" + Atlas_name;
	} else if( "Body" == Atlas_dir ) {
		pass= Application.streamingAssetsPath + "/Eto." + name + ".AtlasCharacters.unity3d";
		pre = "Atlas/Characters/Body/Objects/" + Atlas_name;
	} else if( "Icon" == Atlas_dir ) {
		pass= Application.streamingAssetsPath + "/Eto." + name + ".AtlasCharacters.unity3d";
		pre = "Atlas/Characters/Icon/Objects/" + Atlas_name;
	}
	Debug.Log( "パス : " + pass );	
	
	// アセットの読み込み
	AssetBundle ab = AssetBundle.CreateFromFile(pass);
	
	// アセットバンドルから指定アセットを読み込み取得
	if( null != ab ) {
		// The atlas-name checks run before the folder checks, so a known atlas name always picks
		// its own bundle, whatever folder it is in.
		GameObject go = ab.Load(pre) as GameObject;
		UIAtlas ret_atlas = go.GetComponent<UIAtlas>(); 
		// Unload(false) frees the bundle but keeps objects already loaded from it, so the returned
		// atlas stays usable.
		ab.Unload(false);			// メモリ解放
		return ret_atlas;
	}
	return null;
	}
}
