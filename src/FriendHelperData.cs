/*
 * Holds one helper player's profile and their leader monster's parameters, and tracks a cooldown
 * that starts when the helper is used. Objects are built either from separate values plus a
 * character data string, or from a saved string. CreateSaveString and GetLoadList turn objects
 * into '@'-separated fields, with list entries joined by '~', and back again.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class FriendHelperData
{
	/// <summary>
	/// Cooldown in seconds (10800 seconds is 3 hours).
	/// </summary>
	private const int E_time = 10800;

	public string name { get; private set; }
	public int userID { get; private set; }
	public int isFriend { get; private set; }
	public int userLv { get; private set; }
	public int friendPoint { get; private set; }
	public int loginTime { get; private set; }
	public DateTime select_time { get; private set; }
	public CharacterParameter param { get; private set; }


	/// ヘルパーのモンスターの種類番号
	public int monsterID
	{
		get { return param.monsterID; }
	}
	
	/// ヘルパーのモンスターのレベル
	public int monsterLv
	{
		get { return param.level; }
	}
	
	/// ヘルパー使用可能フラグ
	public bool isUse 
	{
		// If used at 12:00, the helper becomes usable again at 15:00.
		get { return (DateTime.Now - select_time).TotalSeconds >= E_time; }
	}
	
	/// <summary>
	/// ヘルパーを使用済みステータスにする
	/// </summary>
	public void UseHelper()
	{
		select_time = DateTime.Now;
	}




	/// <summary>
	/// データの新規作成
	/// </summary>
	public FriendHelperData(string name, int userID, int isFriend, int userLv, string leader_data, int friendPoint)
	{
		this.name        = name;
		this.userID      = userID;
		this.isFriend    = isFriend;
		this.userLv      = userLv;
		this.friendPoint = friendPoint;
		this.loginTime   = 0;
		
		// 時間の情報 (最初から使用できる)
		select_time  = (DateTime.Now - TimeSpan.FromSeconds(E_time + 1));
		
		// キャラクター情報
		param = CreateCaracter(leader_data);
	}

	/// <summary>
	/// セーブデータからデータを作成
	/// </summary>
	public FriendHelperData(string local_data_string)
	{
		// The field order must match CreateSaveString: userID, name, userLv, isFriend,
		// friendPoint, character data, select_time, loginTime.
		var strs = local_data_string.Split('@');

		this.userID      = int.Parse(strs[0]);
		this.name        = strs[1];
		this.userLv      = int.Parse(strs[2]);
		this.isFriend    = int.Parse(strs[3]);
		this.friendPoint = int.Parse(strs[4]);
		this.param       = CreateCaracter(strs[5]);
		// Parses the text written by DateTime.ToString in CreateSaveString, so both use the
		// current culture's format.
		this.select_time = DateTime.Parse(strs[6]);
		this.loginTime   = int.Parse(strs[7]);
	}




	/// <summary>
	/// キャラクター作成
	/// </summary>
	private CharacterParameter CreateCaracter(string data_string)
	{
		// Only the first entry of the parsed list is used. Its indexes are 0 no, 1 monster ID, 2
		// level, 3 HP and 6 skill level.
		var param = UserData.ConvertIntArrayList(data_string)[0];
		var mID   = param[1];
		var mLv   = param[2];
		var no    = param[0];
		var hp    = param[3];
		var atk   = param[4];
		var def   = param[5];
		var skill = param[6];

		return new CharacterParameter(mID, mLv, hp){no = no, skillActive = {Level = skill}};
	}

	/// <summary>
	/// セーブ用文字列作成
	/// </summary>
	public static string CreateSaveString(FriendHelperData helper)
	{
		var ret = new StringBuilder();
		
		ret.Append(helper.userID);
		ret.Append('@');
		ret.Append(helper.name);
		ret.Append('@');
		ret.Append(helper.userLv);
		ret.Append('@');
		ret.Append(helper.isFriend);
		ret.Append('@');
		ret.Append(helper.friendPoint);
		ret.Append('@');
		ret.Append(UserData.CreateCharacterListString(helper.param));
		ret.Append('@');
		ret.Append(helper.select_time.ToString());
		ret.Append('@');
		ret.Append(helper.loginTime);
		
		return ret.ToString();
	}

	/// <summary>
	/// セーブ用文字列作成
	/// </summary>
	public string CreateSaveString()
	{
		return CreateSaveString(this);
	}

	/// <summary>
	/// リストを保存用文字列にして返す
	/// </summary>
	public static string CreateSaveString(List<FriendHelperData> list)
	{
		if(list == null)
			return String.Empty;

		var ret = new StringBuilder();
		for (int i = 0; i < list.Count; i++)
		{
			ret.Append(CreateSaveString(list[i]));
			// The separator goes only between entries, so there is no trailing '~'.
			if(i < list.Count - 1)
				ret.Append('~');
		}
		return ret.ToString();
	}

	/// <summary>
	/// 保存用文字列からリストを取得
	/// </summary>
	public static List<FriendHelperData> GetLoadList(string save_string)
	{
		var ret   = new List<FriendHelperData>();
		// Split always returns at least one element, so an empty string still gives one entry to
		// parse.
		var datas = save_string.Split('~');

		for (int i = 0; i < datas.Length; i++)
		{
			ret.Add(new FriendHelperData(datas[i]));
		}

		return ret;
	}
}
