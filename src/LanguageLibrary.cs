/*
 * Keeps one shared static table of text entries, each holding English and Japanese strings and
 * keyed by lower-cased key. Load fills the table, converting colour tags with
 * LostInSharpToColorCode, and both GetText overloads return only the Japanese text. Clear and Load
 * both empty this shared table, so every instance works on the same data.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 言語データを管理するクラス
/// </summary>
public class LanguageLibrary : MonoBehaviour {

	// 言語のデータセット
	public class LanguageData
	{
		public string en;
		public string jp;
	}

	// 言語のデータ
	static Dictionary<string, LanguageData> dataList = new Dictionary<string, LanguageData>();

	// データを削除
	public static void Clear() {
		dataList.Clear();
	}


	// 言語データのロード
	public void Load() {
		
		// ランゲージマスターテーブルを参照
		Hashtable hash_table = null;
		// テキスト件数を数える
		int count = 0;

		dataList.Clear();

		foreach(string key in hash_table.Keys) {

			Hashtable param = null;
			LanguageData data = new LanguageData();

			data.jp = LostInSharpToColorCode( param["mTextJ"].ToString() );
			data.en = LostInSharpToColorCode( param["mTextE"].ToString() );
			// Keys are stored lower-cased to match GetText; two keys that differ only in case make
			// Dictionary.Add throw.
			dataList.Add(key.ToLower(), data);
			count++;
		}
	}

	// Keyから言語を取得
	public static string GetText( string key ) {
		key = key.ToLower();

		if(!dataList.ContainsKey(key)) {
			// A missing key returns a message string containing the lower-cased key instead of
			// throwing.
			return "Missing Key: "+key;
		}

		string message = string.Empty;

		message = dataList[key].jp;

		return message;
	}

	// インデックスから言語を取得
	public static string GetText( int index ) {
		
		string message = string.Empty;

		// キーからインデックスを取得
		int count = 0;
		// The index follows the dictionary's enumeration order; an index past the end returns an
		// empty string.
		foreach( LanguageData data in dataList.Values ) {
			if(data != null && index == count) {
				message = data.jp;
				break;
			}

			count++;
		}
		
		return message;
	}
	

	// [#rrggbb]形式を[rrggbb]のカラーコードに変えた文字列を返す
	public static string LostInSharpToColorCode( string str ) {
		
		StringBuilder sb = new StringBuilder( str );
		
		for( int i=0; i<sb.Length; ++i ) {
			
			if( sb[i] != '[' ) {			continue;	}
			// Requires i+8 to fall inside the string, so the full nine-character "[#rrggbb]" tag
			// fits.
			if( (i + 8) >= sb.Length ) {	continue;	}
			
			if( sb[i+1] != '#' ) { continue; }
			
			if( !IsHexadecimal(sb[i+2]) ) { continue; }
			if( !IsHexadecimal(sb[i+3]) ) { continue; }
			if( !IsHexadecimal(sb[i+4]) ) { continue; }
			if( !IsHexadecimal(sb[i+5]) ) { continue; }
			if( !IsHexadecimal(sb[i+6]) ) { continue; }
			if( !IsHexadecimal(sb[i+7]) ) { continue; }
			if( sb[i+8] != ']' ) { continue; }
			
			// Removes only the '#', so "[#ff0000]" becomes "[ff0000]"; the scan then continues at
			// the first hex digit.
			sb.Remove( i + 1, 1 );
		}
		
		return sb.ToString();
	}
	
	// 16進数かどうかを確認する
	static bool IsHexadecimal( char c ) {
		
		// Accepts 0 to 9, a to f and A to F.
		if( c == '0' ) { return true; }
		if( c == '1' ) { return true; }
		if( c == '2' ) { return true; }
		if( c == '3' ) { return true; }
		if( c == '4' ) { return true; }
		if( c == '5' ) { return true; }
		if( c == '6' ) { return true; }
		if( c == '7' ) { return true; }
		if( c == '8' ) { return true; }
		if( c == '9' ) { return true; }
		
		if( c == 'a' ) { return true; }
		if( c == 'b' ) { return true; }
		if( c == 'c' ) { return true; }
		if( c == 'd' ) { return true; }
		if( c == 'e' ) { return true; }
		if( c == 'f' ) { return true; }
		
		if( c == 'A' ) { return true; }
		if( c == 'B' ) { return true; }
		if( c == 'C' ) { return true; }
		if( c == 'D' ) { return true; }
		if( c == 'E' ) { return true; }
		if( c == 'F' ) { return true; }
		
		return false;
	}
}
