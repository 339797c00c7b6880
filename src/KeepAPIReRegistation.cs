/*
 * Static store for five party strings and one leader string. Each string is paired with a flag
 * that the keeping methods set to 1 and the reset methods set back to 0, along with an empty
 * string. The party index must be 0 to 4, the array length.
 */
using UnityEngine;

public class KeepAPIReRegistation  {
	
	public static int[] KeepPartyStringFlag;		//記録するかしないか
	public static string[] KeepPartyString;			//記録する値
	
	public static int KeepLeaderStringFlag;			//記録するかしないか
	public static string KeepLeaderString;			//記録する値
	
	//スタティック
	static KeepAPIReRegistation() 
	{
		KeepPartyStringFlag = new int[5];	
		KeepPartyString = new string[5];
		// Allocation has to come before the resets, because they write into both arrays.
		ResetKeepParty();
		ResetKeepLeader();
	}
	
	#region リソース記録と初期化
	
	//キャラクターリソースの記録
	public static void KeepingPartyString(string newString,int Index)
	{
		//記録のフラグを立てる
		KeepPartyStringFlag[Index] = 1;
		//記録する値
		KeepPartyString[Index] = newString;
	}
	
	//リーダーリソースの記録
	public static void KeepingLeaderString(string newString)
	{
		//記録のフラグを立てる
		KeepLeaderStringFlag = 1;
		//記録する値
		KeepLeaderString = newString;
	}	
	
	//リソース初期化コール
	public static void ResetKeepParty()
	{
		for(int a = 0; a < 5;a++)
		{
			KeepPartyStringFlag[a] = 0;
			KeepPartyString[a] = string.Empty;
		}
	}
	
	//リーダーリソース初期化コール
	public static void ResetKeepLeader()
	{
		KeepLeaderStringFlag = 0;
		KeepLeaderString = string.Empty;
	}

	#endregion
}
