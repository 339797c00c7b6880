/*
 * Holds an area ID and five defeat flags. One record can copy another outright, or merge another's
 * flags in so that a set flag is never cleared.
 */
using UnityEngine;

public class AreaRecord{
	public int AreaID;		//Area ID
	public int[] GetFlag;	//エリア別討伐フラグ
	
	
	//クラスコンストラクタ
	public AreaRecord () {
		AreaID = 0;		
		GetFlag = new int[5];		//エリア別討伐フラグ
	}
	
	//==エリアレコード==
	//エリアレコードコピー
	public void SetCopyAreaRecord(AreaRecord newData)
	{
		AreaID = newData.AreaID;
		for (int a= 0; a < 5; a++) 
		{
			GetFlag[a] = newData.GetFlag[a];
		}
	}
	
	
	//コールされたエリアレコードの討伐フラグを更新する関数
	//保存しているエリアレコードよりnewDataのエリアレコード内討伐フラグが１の場合は１で上書き
	public void UpdateGetFlag(AreaRecord newData)
	{
		for (int a= 0; a < 5; a++) 
		{
			//newData側がフラグが立っていたら
			if (newData.GetFlag[a] != 0) 
			{
				// Any nonzero source value is stored as 1 rather than copied as is.
				GetFlag[a] = 1;
			}
		}
	}
}
