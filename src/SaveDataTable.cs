/*
 * Gives typed access to the DataTable hashtable. SwapData writes a value under a key and copies it
 * into the ref variable. The int, float and string versions skip the write when the value equals
 * the ref's current value, while the bool version always writes, storing 1.0 or 0.0. Each getter
 * returns a value together with isClear, which is true when HashCheck passes and the stored type
 * can be read; the overrides taking keyID forward to them and ignore keyID. SaveEnd quits the
 * application when a save reports failure.
 */
using UnityEngine;
using System.Linq;

public class SaveDataTable : DataTable {

	public SaveDataTable(){

	}

	protected void SaveEnd( bool bParfect )
	{
		if( !bParfect )
		{
			Application.Quit();
		}
	}

	protected void SwapData( string key, bool now, ref bool load  )
	{

		if( !hashtable.Contains( key ) )
		{
			// Bools are stored as floats so GetBoolValue can read them back: true → 1.0 → floor 1
			// → greater than 0 → true.
			hashtable.Add( key, (now)? 1.0f:0.0f );
		}
		else
		{
			hashtable[key] = (now)? 1.0f:0.0f;
		}

		load = now;

	}
	
	protected void SwapData( string key, int now, ref int load  )
	{

		int diff = now - load;
		// If now equals the ref's current value, nothing is written; SaveUser's setters rely on
		// this by choosing that starting value.
		if( diff == 0 ) return;
		
		load = now;
		
		if( !hashtable.Contains( key ) )
		{
			hashtable.Add( key, now );
		}
		else
		{
			hashtable[key] = now;
		}
	}

	protected void SwapData( string key, float now, ref float load  )
	{

		float diff = now - load;
		// Differences smaller than float.Epsilon count as equal, and nothing is written.
		if( Mathf.Abs(diff) < float.Epsilon ) return;
		
		load = now;

		if( !hashtable.Contains( key ) )
		{
			hashtable.Add( key, now );
		}
		else
		{
			hashtable[key] = now;
		}
	}

	protected void SwapData( string key, string now, ref string load  )
	{
		if( now == load ) return;

		load = now;

		if( !hashtable.Contains( key ) )
		{
			hashtable.Add( key, now );
		}
		else
		{
			hashtable[key] = now;
		}
	}


	public float GetFloatValue( string key, out bool isClear )
	{
		if( !HashCheck(key) )
		{
			isClear = false;
			return -1.0f;
		}
		
		object obj = hashtable[ key ];
		// Ints are widened to float; a missing key or any other type gives −1 with isClear false.
		if( obj is int )
		{
			isClear = true;
			return (float)(int)obj;
		}
		if( !(obj is float) )
		{
			isClear = false;
			return -1.0f;
		}
		
		isClear = true;
		return (float)obj;
	}

	public int GetIntValue( string key, out bool isClear )
	{
		float rtn = GetFloatValue(key, out isClear );
		Debug.Log ( Mathf.FloorToInt(rtn) );
		// Floors the float: 2.7 gives 2, and a missing key's −1.0 gives −1.
		return Mathf.FloorToInt(rtn);
	}

	public string GetStringValue( string key, out bool isClear )
	{
		if( !HashCheck(key) ){
			isClear = false;
			return string.Empty;
		}
		
		isClear = true;
		// Any stored type is turned into text by concatenation, so a float 3 gives "3".
		return string.Empty + hashtable[ key ];
	}

	public bool GetBoolValue( string key, out bool isClear )
	{
		return ( GetIntValue(key,out isClear) > 0 )? true:false;
	}
	
	public override float GetFloatValue (string key, int keyID, ref bool isClear)
	{
		bool rtn = false;
		float ret = GetFloatValue(key, out rtn );
		isClear = rtn;
		return ret;
	}
	
	public override int GetIntValue (string key, int keyID, ref bool isClear)
	{
		bool rtn = false;
		int ret = GetIntValue(key, out rtn );
		isClear = rtn;
		return ret;
	}
	
	public override string GetStringValue (string key, int keyID, ref bool isClear)
	{
		bool rtn = false;
		string ret = GetStringValue(key, out rtn );
		isClear = rtn;
		return ret;
	}
	
	public override bool GetBoolValue (string key, int keyID, ref bool isClear)
	{
		bool rtn = false;
		bool ret = GetBoolValue(key, out rtn );
		isClear = rtn;
		return ret;
	}


	public override string[] GetStringArray ( string key, int keyID )
	{
		if( !HashCheck(key) ){
			return null;
		}
		
		if( hashtable[ key ] is string[]){
			return (string [])hashtable[ key ];
		}
		
		return null;
	}


	public override float[] GetFloatArray ( string key, int keyID )
	{
		if( !HashCheck(key) ){
			return null;
		}
		
		if( hashtable[ key ] is float[]){
			return (float []) hashtable[ key ];
		}
		
		return null;
	}

	public override int[] GetIntArray ( string key, int keyID )
	{
		if( !HashCheck(key) ){
			return null;
		}

		// Only float[] entries are read and rounded, for example 1.6 becomes 2; an int[] entry
		// returns null.
		if( hashtable[ key ] is float[]){
			float [] tmp = ((float []) hashtable[ key ]);
			int [] rtn = new int[ tmp.Length ];
			for( int i=0 ; i < tmp.Length ; ++i ){
				rtn[ i ] = Mathf.RoundToInt( tmp[ i ] );
			}
			return rtn;
		}
		
		return null;
	}

}
