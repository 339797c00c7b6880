/*
 * Reads and writes the save files User.sav and Option.sav in a "Preservation" folder under
 * persistentDataPath. Save turns a table's hashtable into JSON-like text, encodes it as UTF-16
 * bytes, scrambles each byte and writes the file. Load reverses the scrambling, decodes the bytes
 * and passes the characters to JsonTxtDecoder to fill the table. Both are coroutines that finish
 * in one step and report success through the CallBack. Delete removes the user file and then calls
 * SaveUser.Single.DestroyData and Rensaren.Save.DeleteAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SaveData {

	const string DIRECTORY = "Preservation";
	const byte SAVE_KEY = 0x74;

	public SaveData () {

	}

	public static IEnumerator Save( SAVEFILE file, SaveDataTable tableObj, CallBack judge ){

		// A null table or an unknown SAVEFILE leaves the result false; the callback is optional
		// here.
		bool bJudge = false;
		if( tableObj != null )
		{
			string fileName = GetFileName(file);
			if( fileName != string.Empty )
			{
				bJudge = WriteFile( fileName, tableObj );
			}
			else
			{
				bJudge = false;
			}
		}

		if( judge != null )
		{
			judge( bJudge );
		}

		yield break;
	}

	static bool WriteFile( string filename, SaveDataTable tableObj )
	{
		string pass = System.IO.Path.Combine( Application.persistentDataPath, DIRECTORY);
		
		// File.Exists is false for a directory, so CreateDirectory runs on every save; it does
		// nothing when the folder already exists.
		if(!System.IO.File.Exists(pass))
		{
			System.IO.Directory.CreateDirectory(pass);
		}
		
		string fullPath = System.IO.Path.Combine( pass, filename );

		string json = ConvertJSON( tableObj.getHash );
		Debug.Log( "UserData SaveData | pass : " + pass +"/" + filename);
		byte[] bStr = System.Text.Encoding.Unicode.GetBytes(json);

		Encryption(ref bStr);

		System.IO.File.WriteAllBytes( fullPath, bStr );


		// Returns true whenever no exception escapes; an exception from WriteAllBytes propagates
		// to the caller.
		return true;

	}

	static string ConvertJSON( System.Collections.Hashtable hash )
	{	
		string store  = "";
		string sValue = "";
		const char CHANGE_CHAR = '"';
		string quote = CHANGE_CHAR.ToString();

		// Output shape is one object inside an array: keys a=1 and b="x" give [{"a":1,"b":"x"},],
		// in the hashtable's enumeration order.
		string output = "[{";

		int _count = 1;
		foreach( string str in hash.Keys )
		{		
			store = quote + str + quote;
			
			if( hash[ str ] is int [] ){
				sValue = "[";
				
				int [] intArray = (int [])hash[ str ];
				for( int i=0 ; i < intArray.Length ; ++i ){
					sValue += intArray[ i ];
					if( i < intArray.Length - 1 ){
						sValue += ",";
					}
				}
				
				sValue += "]";
			}else if( hash[ str ] is float [] ){
				sValue = "[";
				
				float [] floatArray = (float [])hash[ str ];
				for( int i=0 ; i < floatArray.Length ; ++i ){
					// InvariantCulture keeps '.' as the decimal separator, so 1.5 is written as
					// "1.5" in any locale.
					sValue += floatArray[ i ].ToString( System.Globalization.CultureInfo.InvariantCulture );
					if( i < floatArray.Length - 1 ){
						sValue += ",";
					}
				}
				
				sValue += "]";
			}else if( hash[ str ] is string [] ){
				sValue = "[";
				
				string [] stringArray = (string [])hash[ str ];
				for( int i=0 ; i < stringArray.Length ; ++i ){
					// String array elements are written without quotes, so {"a","b"} becomes
					// [a,b].
					sValue += stringArray[ i ];
					if( i < stringArray.Length - 1 ){
						sValue += ",";
					}
				}
				
				sValue += "]";
			}else{
				// Floats use invariant formatting and other scalars use string concatenation;
				// anything that is neither float nor int is wrapped in quotes, so a bool true is
				// written as "True".
				sValue = ( hash[ str ] is float ) ? ((float)hash[ str ]).ToString( System.Globalization.CultureInfo.InvariantCulture ) : string.Empty + hash[ str ];
				if( !( hash[ str ] is float ) && !( hash[ str ] is int ) ){
					sValue = quote + sValue + quote;
				}
			}
			output += store + ":" + sValue;
			// Adds a comma after every entry except the last, counted by _count.
			if( _count < hash.Keys.Count )
			{
				output += ",";
			}
			_count++;
		}
		output += "},]";
		return output;
	}

	public static IEnumerator Load( SAVEFILE file, SaveDataTable tableObj, CallBack judge ){

		bool bJudge = false;

		if( tableObj != null )
		{
			string fileName = GetFileName(file);
			if( !fileName.Equals(string.Empty) )
			{
				bJudge = ReadFile( fileName, tableObj );
			}
			else
			{
				bJudge = false;
			}
		}

		// The callback is invoked without a null check, so Load needs a non-null judge.
		judge( bJudge );

		yield break;
	}

	static bool ReadFile( string fileName, SaveDataTable tableObj )
	{
		string pass = Application.persistentDataPath + "/" + DIRECTORY;
		System.IO.Directory.CreateDirectory(pass);
		
		System.IO.FileStream file;
		try {
			// OpenOrCreate creates an empty file when none exists; its zero bytes are then handed
			// to the decoder.
			file = new System.IO.FileStream( pass +"/" + fileName, System.IO.FileMode.OpenOrCreate );
		} catch {
			Debug.Log ("ファイルの読み込みに失敗 / pass : " + pass );
			return false;
		}
		
		file.Seek (0, System.IO.SeekOrigin.Begin);
		// Reads the whole file with a single Read call, using the length cast to int.
		byte[] bStr = new byte[file.Length];
		file.Read (bStr, 0, (int)file.Length);

		Decryption(ref bStr);

		char[] json = (System.Text.Encoding.Unicode.GetString (bStr)).ToCharArray ();
		Debug.Log("UserData LoadData | pass : " + pass +"/" + fileName);

    	if (!JsonTxtDecoder.Decode(json, tableObj)) {
			file.Close();
			return false;
		}
		
		file.Close();
		
		return true;
	}

	static string GetFileName( SAVEFILE file )
	{
		switch( file )
		{
		case SAVEFILE.USERDATA: return "User.sav";
		case SAVEFILE.OPTION: return "Option.sav";
		default: return string.Empty;
		}
	}

	/// <summary>
	/// Each byte is XORed with SAVE_KEY and then inverted; Decryption applies the same two steps in
	/// reverse order, and because both steps undo themselves, the round trip restores the bytes.
	/// </summary>
	static bool Encryption(ref byte[] bStr)
	{
		for (int i = 0; i < bStr.Length; i++)
		{
			//XOR
			bStr[i] = (byte)(bStr[i] ^ SAVE_KEY);
			//×
			bStr[i] = (byte)(~(bStr[i]));
		}

		return true;
	}

	static bool Decryption(ref byte[] bStr)
	{
		for (int i = 0; i < bStr.Length; i++)
		{
			//×
			bStr[i] = (byte)(~(bStr[i]));
			//XOR
			bStr[i] = (byte)(bStr[i] ^ SAVE_KEY);
		}
		return true;
	}

	public static void Delete()
	{
		string pass = Application.persistentDataPath + "/" + DIRECTORY;
		string fileName = GetFileName( SAVEFILE.USERDATA );
		string fullPath = pass + "/" + fileName;

		Debug.Log("SaveData : " + fullPath);

		if( System.IO.File.Exists( fullPath ) )
		{
			Debug.Log("SaveData : Exists");
			System.IO.File.Delete( fullPath );
			// The second check only logs; the method goes on whether or not the file is still
			// there.
			if( System.IO.File.Exists( fullPath ) )
			{
				Debug.Log("SaveData : Exixts");
			}
		}

		SaveUser.Single.DestroyData();
		
		
		
		Rensaren.Save.DeleteAll();
	}

}
