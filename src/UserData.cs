/*
 * Keeps the whole player state in static fields: currencies, level and experience, stamina, the
 * monster box, five decks with a friend slot, the picture book, stage progress and per-area
 * records. Most numeric properties store the value plus a random offset from RandomInt and
 * subtract it on read, clamping at zero. Server data enters through SetUserDataWithDictonary and
 * packed "a,b,c;" strings parsed by ConvertIntArrayList, and leaves through
 * CreateCharacterListString and the underscore-joined text built by SetTutorialText. Every box
 * insertion or removal ends in ReRegistationUniqueID, so each monster's no runs 0..Count-1 in no
 * order, and decks refer to monsters by that no. Deck strings that name a no beyond the current
 * box are held in KeepAPIReRegistation and replayed by ReRegistationMonsterBoxFromAPI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using LitJson;

/// <summary>
/// Every member is static, so one process holds one player; Clear resets raw fields directly, while
/// Initialize goes through the property setters and takes limits from the user level table.
/// </summary>
public class UserData
{
	public enum SCENE { TITLE = 0, MAIN_MENU = 1, FIELD_AND_BATTLE = 2 }

	/// <summary>
	/// These three values bound the language setter, which accepts 0 through 2 and ignores anything
	/// else.
	/// </summary>
	public struct LANGUAGE
	{
		public const int JAPANESE = 0;
		public const int ENGLISH = 1;
		public const int KOREAN = 2;
	}

	/// <summary>
	/// The numeric values are the case labels of MonsterListSort; GET_TIME (0) dispatches to the
	/// sort by box number no, not to a sort by acquisition time.
	/// </summary>
	public enum MONSTER_LIST_SORT
	{
		GET_TIME = 0,
		LEVEL = 1,
		REALITY = 2,
		TYPE = 3,
		HP = 4,
		ATK = 5,
		COST = 6,
		INDEX = 7,
	}

	public const uint maximumPlayerID = 999999999u;

	public const long maximumCrystal = 9999;

	public const long maximumFriendpoint = 9999;
	
	public const long maximumCapsuleToyPoint = 999999999;

	public const int maximumTicket = 9999;

	public const long maximumMoney = 999999999;

	public const long maximumNextlevel = 999999999;
	
	public const int maximumLevel = 9999;

	public const int maximumStamina = 9999;

	public const int maximumCost = 9999;

	public const int maximumFriend = 100;

	public const int maximumAddFriendList = 10;

	public const int maximumMonster = 600;


	public const uint minimumPlayerID = 1u;

	public const long minimumCrystal = 0;

	public const long minimumFriendpoint = 0;
	
	public const long minimumFCapsuleToyPoint = 0;
	
	public const int minimumTicket = 0;
		
	public const long minimumMoney = 0;

	public const long minimumNextlevel = 0;

	public const int minimumLevel = 1;

	public const int minimumStamina = 0;

	public const int minimumCost = 30;
	
	public const int minimumFriend = 0;
	
	public const int minimumAddFriendList = 0;
	
	public const int minimumMonster = 5;
	// 10 分かかる(秒計算)
	private const int StaminaRecoveryTime = 600;
	// スタミナ減った時間
	private static DateTime staminaSubTime = DateTime.MinValue;
	// スタミナ満タン時間
	private static DateTime staminaFullTime = DateTime.MinValue;

	//================================================================================
	// static var
	//================================================================================
	private static int     lang = 0;
	/// <summary>
	/// Set true once a box or deck has been built or loaded; while it is true, CreateParty returns
	/// without rebuilding anything.
	/// </summary>
	private static bool    CreatedParty = false;
	/// <summary>
	/// Null until CreateParty, CreateFirstParty or MemberDataTransformation creates a PartyUnits;
	/// Clear sets it back to null, so code reaching myParty after Clear needs one of those to run
	/// first.
	/// </summary>
	private static PartyUnits party = null;
	/// <summary>
	/// The monster box. Its order follows SortType, but after each add or remove through this class
	/// the no values run 0..Count-1 when read in no order.
	/// </summary>
	private static List<CharacterParameter> my_monsterlist = new List<CharacterParameter> ();
	/// <summary>
	/// Picture-book monster ids; AddPictureBook keeps entries unique, while GetTutorialText and
	/// SetUserDataWithDictonary replace the list with the ids exactly as received.
	/// </summary>
	public static List<int> myPictureBookList = new List<int>();
	public static List<int> myFriendList = new List<int>();

	private static bool IsStageClear = false;
	private static int SelectPartnerElement = 0;

	// 友達フレンド申請情報
	private static int ToTakeFriendID = 0;
	private static int ToTakeFriendState = 0;
	private static int ToTakeMonsterID = 0;
	private static int ToTakeUserLv = 0;
	private static string ToTakeName = string.Empty;

	// 最初に登録した編成
	private static string keepPartyString = string.Empty;


	//================================================================================
	//================================================================================
	
	//================================================================================
	//  プロパティ
	//================================================================================

	public static int language
	{
		// Values outside JAPANESE..KOREAN (0..2) are dropped silently, leaving the previous
		// language in place.
		set
		{
			if(LANGUAGE.JAPANESE <= value && value <= LANGUAGE.KOREAN)
			{
				lang = value;
			} 
		}
		get
		{
			return lang;
		}
	}

	public static PartyUnits myParty {
		get{
			return party;
		}
		set{
			// Stores a Clone of the assigned party instead of the caller's object, so later edits
			// to the caller's PartyUnits do not reach this field; assigning null throws on the
			// Clone call.
			party = (PartyUnits)value.Clone();
		}
	}
	//================================================================================
	//  パブリックメソッド群
	//================================================================================

	//================================================================================
	// UserID
	//================================================================================
	//////////////////
	//  userID
	//////////////////
	private static uint __userID = 0;
	private static uint userID
	{
		set
		{
			// Every write is logged with the old and new value.
			Debug.Log("NowValue : " + __userID + ", NextValue : " + value);
			__userID = value;
		} 
		get
		{
			return __userID;
		}
	}
	
	public static uint UserID
	{
		set
		{
			userID = value;

			// Any non-zero user id sets TutorialNum to 100; assigning 0 leaves TutorialNum as it
			// was.
			if(userID > 0)
			{
				TutorialNum = 100;
			}
		}
		get
		{
			return userID;
		}
	}



	//////////////////
	//  playerID
	//////////////////
	// バレないようにしなければならないよ
	private static ulong playerID = 0;
	public static ulong PlayerID
	{
		set
		{
			playerID = value;
		}
		get
		{
			return playerID;
		}
	}


	//////////////////
	//  playerName
	//////////////////
	private static string playerName = string.Empty;
	public static string PlayerName
	{
		get
		{
			return playerName;
		}
		set
		{
			playerName = value;
		}
	}

	//////////////////
	//  password
	//////////////////
	private static string password = "password";
	public static string Password
	{
		get
		{
			return password;
		}
		set
		{
			password = value;
		}
	}


	//////////////////
	//  fbid
	//////////////////
	private static long fbid = -1;
	public static long FaceBookID
	{
		set
		{
			fbid = value;
		}
		get
		{
			return fbid;
		}
	}


	//////////////////
	//  tutorialid
	//////////////////
	private static long tutorialid = 0;
	public static long TutorialID
	{
		set
		{
			tutorialid = value;
		}
		get
		{
			return tutorialid;
		}
	}


	//////////////////
	//  tutorialnum
	//////////////////
	private static long tutorialnum = 0;
	public static long TutorialNum
	{
		set
		{
			tutorialnum = value;
		}
		get
		{
			return tutorialnum;
		}
	}

	
	//////////////////
	//  tutorialtext
	//////////////////
	private static string tutorialtext = null;
	public static string TutorialText
	{
		set
		{
			tutorialtext = value;
		}
		get
		{
			return tutorialtext;
		}
	}

	
	//////////////////
	//  playerConstellation
	//////////////////
	private static int playerConstellation = 0;
	public static int PlayerConstellation
	{
		set
		{
			playerConstellation = value;
		}
		get
		{
			return playerConstellation;
		}
	}
	


	//////////////////
	//  nextsceneIndex
	//////////////////
	private static int nextsceneIndex = -1;
	public static int NextSceneIndex
	{
		set
		{
			nextsceneIndex = value;
		}
		get
		{
			return nextsceneIndex;
		}
	}
	


	//////////////////
	//  isDivination
	//////////////////
	private static int isDivination = 1;
	public static int IsDivination
	{
		set
		{
			isDivination = value;
		}
		get
		{
			return isDivination;
		}
	}
	//================================================================================

	//================================================================================
	//  Friend
	//================================================================================

	// フレンドポイント
	private static long friendPoint = 990;
	private static long capsuleToyPoint = 0;
	
	public static void InitTutorialText()
	{
		Debug.Log("InitTutorialText(1)============================================");

		// Sixteen underscore-separated fields in the order SetTutorialText writes: partner element
		// 0, money 3300, level 1, both crystal counts 0, friend points 100, then zeros for capsule
		// points, tickets, constellation, box, five decks and picture book. A "0" in the box, deck
		// and picture-book fields tells GetTutorialText to skip them.
		TutorialText = "0_3300_1_0_0_100_0_0_0_0_0_0_0_0_0_0";

		Debug.Log("InitTutorialText(2)============================================");
	}

	/// <summary>
	/// Reverses SetTutorialText: splits on '_' and reads fields 0 to 15 by fixed position, so the
	/// text must carry all sixteen. Numeric fields that fail to parse fall back to defaults (level
	/// 1, friend points 100, others 0). Box, deck and picture-book fields equal to "0" are skipped;
	/// other values go to ConvertIntArrayList or ConvertIntArrayListOne. Null or empty text returns
	/// before any state changes.
	/// </summary>
	public static void GetTutorialText()
	{
		if(string.IsNullOrEmpty(TutorialText))
		{
			return;
		}

		Debug.Log("GetTutorialText(1)=============================================");

		string data = TutorialText;
		string[] strAry = data.Split(new char[] { '_' });

		int tmpI = 0;
		long tmpL = 0;

        if (int.TryParse(strAry[0], out tmpI))
        {
        	selectPartnerElement = tmpI;
        }
        else
		{
           	selectPartnerElement = 0;
        }

        if (long.TryParse(strAry[1], out tmpL))
        {
        	Money = tmpL;
        }
        else
		{
        	Money = 0;
        }
        
		
        if(int.TryParse(strAry[2], out tmpI))
        {
            Level = tmpI;
        }
        else
        {
            Level = 1;
        }
		

        if(long.TryParse(strAry[3], out tmpL))
        {
            CrystalPay = tmpL;
        }
        else
        {
            CrystalPay = 0;
        }

		
        if(long.TryParse(strAry[4], out tmpL))
        {
            CrystalFree = tmpL;
        }
        else
        {
            CrystalFree = 0;
        }
		

        if(long.TryParse(strAry[5], out tmpL))
        {
            FriendPoint = tmpL;
        }
        else
        {
            FriendPoint = 100;
        }


        if(long.TryParse(strAry[6], out tmpL))
        {
            CapsuleToyPoint = tmpL;
        }
        else
        {
            CapsuleToyPoint = 0;
        }

        
        if(int.TryParse(strAry[7], out tmpI))
        {
            Ticket = tmpI;
        }
        else
        {
            Ticket = 0;
        }


		if(int.TryParse(strAry[8], out tmpI))
		{
		    PlayerConstellation = tmpI;
		}
		else
		{
		    PlayerConstellation = 0;
		}

		// モンスターボックス
		if("0" != strAry[9])
		{
			// The box is rebuilt before the decks because the deck fields name monsters by box no,
			// which MemberDataTransformation uses as a direct index into the box.
			List<int[]> MonsterBox = ConvertIntArrayList(strAry[9]);
			MonsterDataTransformation(MonsterBox);
		}

		// Cost is taken from the level table for the Level just read, before the decks are
		// rebuilt; nothing happens if TableUserLevel is not loaded.
		FixCost();

		// パーティー
		if("0" != strAry[10])
		{
			List<int[]> PartyMember = ConvertIntArrayList(strAry[10]);
			// Deck index 0; fields 11 to 14 fill decks 1 to 4 the same way, each replacing only
			// its own deck.
			MemberDataTransformation(PartyMember, 0);
		}

		// パーティー２
		if("0" != strAry[11])
		{
			List<int[]> PartyMember = ConvertIntArrayList(strAry[11]);
			MemberDataTransformation(PartyMember, 1);
		}

		// パーティー3
		if("0" != strAry[12])
		{
			List<int[]> PartyMember = ConvertIntArrayList(strAry[12]);
			MemberDataTransformation(PartyMember, 2);
		}

		// パーティー4
		if("0" != strAry[13])
		{
			List<int[]> PartyMember = ConvertIntArrayList(strAry[13]);
			MemberDataTransformation(PartyMember, 3);
		}

		// パーティー5
		if("0" != strAry[14])
		{
			List<int[]> PartyMember = ConvertIntArrayList(strAry[14]);
			MemberDataTransformation(PartyMember, 4);
		}

		// 図鑑
		if("0" != strAry[15])
		{
			// Replaces the picture-book list with the comma-separated ids as given, with no
			// duplicate check.
			myPictureBookList = ConvertIntArrayListOne(strAry[15]);
		}

		// Both table lookups below use row Level - 1, so level 1 reads row 0.
		bool error = false;
	
		// スタミナ最大値
		MaxStamina = TableUserLevel.single.GetIntValue("MaxStamina", Level - 1, ref error);
		// コスト最大値
		Cost = TableUserLevel.single.GetIntValue("MaxCost", Level - 1, ref error);

		Debug.Log("GetTutorialText(2)=============================================");
	}

	/// <summary>
	/// Builds the text GetTutorialText reads back: sixteen fields joined with '_', where box and
	/// deck fields use the "a,b,...;" records of CreateCharacterListString and the picture book
	/// uses IntListString. Those inner formats contain no '_', so the outer split stays aligned. An
	/// empty box or deck produces an empty field rather than "0". It reads deckList[0] to
	/// deckList[4], so myParty must exist with five decks.
	/// </summary>
	public static void SetTutorialText()
	{
		Debug.Log("SetTutorialText(1)=============================================");

		string MonsterBox = CreateCharacterListString(my_monsterlist);
		string Party1 = CreateCharacterListString(myParty.deckList[0]);
		string Party2 = CreateCharacterListString(myParty.deckList[1]);
		string Party3 = CreateCharacterListString(myParty.deckList[2]);
		string Party4 = CreateCharacterListString(myParty.deckList[3]);
		string Party5 = CreateCharacterListString(myParty.deckList[4]);
		string PictureBook = IntListString(myPictureBookList);

		string data = string.Empty;
		// This field order is the contract with the fixed indices in GetTutorialText; inserting a
		// field means shifting every index there as well.
		data += selectPartnerElement  + "_"; // パートナーエレメント

		data += Money + "_";
		data += Level + "_";
		data += CrystalPay + "_";
		data += CrystalFree + "_";
		data += FriendPoint + "_";
		data += CapsuleToyPoint + "_";
		data += Ticket + "_";
		data += PlayerConstellation + "_";
		data += MonsterBox + "_";
		data += Party1 + "_";
		data += Party2 + "_";
		data += Party3 + "_";
		data += Party4 + "_";
		data += Party5 + "_";
		data += PictureBook;

		TutorialText = data;

		Debug.Log("SetTutorialText(2)=============================================");
	}
	
	//////////////////
	// カプセルトイ 1
	//////////////////
	
	private static int capsuletoy_type = 0;
	private static int convert_capsuletoy_type = 0;
	/// <summary>
	/// Stored as value plus a fresh RandomInt offset, like the currency properties below; the
	/// getter subtracts the offset and returns 0 if the result is negative.
	/// </summary>
	public static int capToyKind
	{
		set
		{
			capsuletoy_type = value;
			convert_capsuletoy_type = RandomInt();
			capsuletoy_type += convert_capsuletoy_type;
		}
		get
		{
			return capsuletoy_type - convert_capsuletoy_type < 0 ? 0 : capsuletoy_type - convert_capsuletoy_type;
		}
	}
	
	
	//////////////////
	// カプセルトイ 2
	//////////////////
	
	private static int capsuletoy_playnum = 0;
	private static int convert_captoy_playnum = 0;
	public static int capToyPlayNum
	{
		set
		{
			capsuletoy_playnum = value;
			convert_captoy_playnum = RandomInt();
			capsuletoy_playnum += convert_captoy_playnum;
		}
		get
		{
			return capsuletoy_playnum - convert_captoy_playnum < 0 ? 0 : capsuletoy_playnum - convert_captoy_playnum;
		}
	}

	/// <summary>
	/// These initial values carry a zero offset, so the raw field equals the reported value until a
	/// setter runs.
	/// </summary>
	private static long crystalPay = 10;
	private static long crystalFree = 10;
	private static long convert_FriendPoint = 0;
	private static long convert_Money = 0;
	private static long convert_CapsuleToyPoint = 0;
	private static long convert_CrystalPay = 0;
	private static long convert_CrystalFree = 0;
	/// <summary>
	/// Each write draws a new offset from RandomInt and stores value + offset; each read subtracts
	/// the current offset. Example: setting 500 with offset 40000 stores 40500 and reads back 500.
	/// A negative value such as -3 reads back as 0. Because the raw field never holds the plain
	/// number, code must go through the property, except Clear, which zeroes field and offset
	/// together.
	/// </summary>
	public static long FriendPoint
	{
		set
		{
			convert_FriendPoint = RandomInt();			
			friendPoint = value;
			friendPoint += convert_FriendPoint;
		}
		get
		{
			return friendPoint - convert_FriendPoint < 0 ? 0 : friendPoint - convert_FriendPoint;
		}
	}
	
	public static long Money
	{
		set
		{
			convert_Money = RandomInt();			
			money = value;
			money += convert_Money;
		}
		get
		{
			return money - convert_Money < 0 ? 0 : money - convert_Money;
		}
	}

	public static long CapsuleToyPoint
	{
		set
		{
			convert_CapsuleToyPoint = RandomInt();			
			capsuleToyPoint = value;
			capsuleToyPoint += convert_CapsuleToyPoint;
		}
		get
		{
			return capsuleToyPoint - convert_CapsuleToyPoint < 0 ? 0 : capsuleToyPoint - convert_CapsuleToyPoint;
		}
	}
	
	/// <summary>
	/// Sum of paid and free crystals, each read through its own offset-removing getter.
	/// </summary>
	public static long Crystal
	{
		get
		{
			return CrystalPay + CrystalFree;
		}
	}
	
	public static long CrystalPay
	{
		set
		{
			convert_CrystalPay = RandomInt();			
			crystalPay = value;
			crystalPay += convert_CrystalPay;
		}
		get
		{
			return crystalPay - convert_CrystalPay < 0 ? 0 : crystalPay - convert_CrystalPay;
		}
	}
	
	public static long CrystalFree
	{
		set
		{
			convert_CrystalFree = RandomInt();			
			crystalFree = value;
			crystalFree += convert_CrystalFree;
		}
		get
		{
			return crystalFree - convert_CrystalFree < 0 ? 0 : crystalFree - convert_CrystalFree;
		}
	}
	
	//================================================================================

	private static List<CharacterParameter> temp_lotteryList = new List<CharacterParameter>();

	/// <summary>
	/// Returns the live list, not a copy; SetTempLotteryList swaps it out.
	/// </summary>
	public static List<CharacterParameter> lottery_chche{
		get{
			return temp_lotteryList;
		}
	}
		
	/// <summary>
	/// The previous list object is emptied before the reference is swapped, so anyone still holding
	/// the old list from lottery_chche sees it become empty. The new list is stored as given, not
	/// copied.
	/// </summary>
	public static void SetTempLotteryList (List<CharacterParameter> lotteryList)
	{
		if(temp_lotteryList != null)
		{
			temp_lotteryList.Clear();
		}
		
		temp_lotteryList = lotteryList;
	}
	
	/// <summary>
	/// Highest rank among the cached lottery results; an empty list gives 0.
	/// </summary>
	public static int GetMostHighRank ()
	{
		int mostHighRank = 0;
		
		foreach(CharacterParameter cp in temp_lotteryList)		
		{
			Debug.Log("Rank" + cp.rank );
			if(cp.rank >= mostHighRank)
			{
				mostHighRank = cp.rank;
			}
		}
		
		return mostHighRank;
	}
	
	// ユーザデータ初期化
	public static void Initialize()
	{
		// Skipped entirely while LockUserDataInitialize is true. Otherwise loads the level table
		// if absent and resets values through the property setters, so every offset-stored field
		// gets a fresh offset.
		if(LockUserDataInitialize == false)
		{
			TableUserLevel tUserLevel = TableUserLevel.single;
			
			if(tUserLevel == null)
			{
				TableGenerator.single.GenerateTable<TableUserLevel>();
				tUserLevel = TableUserLevel.single;
			}
			
			bool error = false;
			userID = 0;
			playerID = 0;
			// Name, password, MaxMonster and MaxAddFriendList come from the init fields, which
			// Clear rewrites; stamina, cost and friend limits come from table row 0 instead.
			password = initPassword;
			playerName = initPlayerName;
			CrystalPay = 0;
			CrystalFree = 0;
			FriendPoint = 100;
			CapsuleToyPoint = 0;
			Ticket = 0;
			Money = 3300;
			Level = 1;
			// NextLv and NextLvMax both start at the full experience needed from level 1, matching
			// Exp = 0 below.
			NextLv = tUserLevel.GetIntValue("NextLevelExp", Level - 1, ref error);
			NextLvMax = tUserLevel.GetIntValue("NextLevelExp", Level - 1, ref error);
			Stamina = tUserLevel.GetIntValue("MaxStamina", Level - 1, ref error);
			Cost = tUserLevel.GetIntValue("MaxCost", Level - 1, ref error);
			MaxMonster = initMonsterNum;
			MaxFriend = tUserLevel.GetIntValue("MaxFriend", Level - 1, ref error);
			MaxAddFriendList = initAddFriendList;
			addFriendSum = 0;
			MaxStamina = tUserLevel.GetIntValue("MaxStamina", Level - 1, ref error);
			Exp = 0;
			
			// MonsterBoxClear calls myParty.AllClear, so a party must already exist here.
			MonsterBoxClear();	

			myPictureBookList.Clear();
			myFriendList.Clear();

			// Resetting CreatedParty first forces CreateParty to rebuild the preset box and decks
			// instead of returning early.
			CreatedParty = false;
			CreateParty();
			CrystalFree = 0;					
		}
	}

	// モンスターBOXクリア
	public static void MonsterBoxClear()
	{
		// Empties the box, then calls AllClear(-1) on the party.
		my_monsterlist.Clear();
		myParty.AllClear(-1);
	}

	// クリスタル消費
	public static bool UseCrystal(int num)
	{		
		// Spends free crystals first and takes any shortfall from paid ones; returns false without
		// change when num exceeds the total. Example: free 5, paid 10, num 8 gives a remainder of
		// -3, so free becomes 0 and paid 7.
		Debug.Log("UseCrystal " + num);
		long usecrystalPay = 0;
		// 持ってないでしょ
		if(num > Crystal)
		{
			return false;
		}

		// 無償から消費
		long restCrystalFree = CrystalFree - num;
		// CrystalFree briefly holds the negative remainder; the block below overwrites it with 0
		// whenever the remainder is below zero.
		CrystalFree = restCrystalFree;
	
		// 無償が足りなかったら有償から消費
		if(restCrystalFree < 0)
		{
			usecrystalPay = restCrystalFree * (-1);
			CrystalFree = 0;
			CrystalPay -= usecrystalPay;
		}

		return true;		
	}
	
	
	// クリスタル消費
	public static bool calcUseCrystalInfo(int num , ref int useFreeCrystal , ref int usePayCrystal)
	{		
		// Computes the same free-first split as UseCrystal but only reports it through the ref
		// arguments and changes no balance; the incoming ref values are only logged. Example: free
		// 5, paid 10, num 8 gives useFreeCrystal 5 and usePayCrystal 3; with free 12 it gives 8
		// and 0. When num exceeds the total, returns false and leaves the refs as passed.
		Debug.Log("ref int useFreeCrystal " + useFreeCrystal);
		Debug.Log("ref int usePayCrystal " + usePayCrystal);
		Debug.Log(" use value " + num);
		
		int tFree = (int) CrystalFree;
		int tPay = (int) CrystalPay;
			
		long UseCompCrystalPay = 0;
		// 持ってないでしょ
		if(num > Crystal)
		{
			return false;
		}

		// 無償から消費
		long tempCrystalFree = CrystalFree;
		long tempCrystalPay = CrystalPay;
		tempCrystalFree -= num;
	
		// 無償が足りなかったら有償から消費
		if(tempCrystalFree < 0)
		{
			useFreeCrystal = (int) CrystalFree;
			UseCompCrystalPay = tempCrystalFree * (-1);
			usePayCrystal = (int) UseCompCrystalPay;
		}else{
			useFreeCrystal = num;
			usePayCrystal = 0;
		}

		return true;		
	}

	// クリスタル購入
	public static void AddCrystalPay(int num)
	{
		// Goes through the property, so the sum is computed on the plain value and stored under a
		// new offset.
		CrystalPay += num;
	}
	
	// クリスタル獲得
	public static void AddCrystalFree(int num)
	{
		CrystalFree += num;
	}



	// コイン加算
	public static void AddCoin(int Value)
	{
		// Negative amounts are ignored; zero passes and still redraws the offset.
		if(Value < 0)
		{
			return;
		}
		Money += Value;
	}
	


	//================================================================================
	// 引き継ぎコードID
	public static string GetStrPlayerID()
	{
		// Formats the saved player id as three groups of three digits, most significant first; an
		// unparsable id becomes 0, giving "000-000-000". Example: 1234567890 gives put1 890, put2
		// 567, put3 234, so "234-567-890"; digits above the ninth are dropped.
		ulong tempPlayerID = 0;
		
		UInt64 result;
		if (UInt64.TryParse(SaveUser.PlayerId, out result))
			tempPlayerID = result;
		else
			tempPlayerID = 0;
		
		ulong put1 = tempPlayerID % 1000;
		ulong put2 = (tempPlayerID / 1000) % 1000;
		ulong put3 = ((tempPlayerID / 1000) / 1000) % 1000;
		
		Debug.Log("put1 : "+ put1);
		Debug.Log("put2 : "+ put2);
		Debug.Log("put3 : "+ put3);
		
		return string.Format("{0:D3}-{1:D3}-{2:D3}", put3, put2, put1);

	}
	
	
	
	//////////////////
	//  情報ログID格納リスト
	//////////////////
	private static List<long> infoIDList = new List<long>();
	/// <summary>
	/// Each read first asks SaveUser.Single to load information ids, so this getter has a side
	/// effect and needs SaveUser.Single to exist.
	/// </summary>
	public static List<long> InfoIDList
	{
		get
		{
			SaveUser.Single.LoadInformationID();
			
			return infoIDList;
		}
	}
	/// <summary>
	/// Ids that fail to parse are ignored and duplicates are not added. Once the list holds six or
	/// more ids it is cleared before the new one goes in, so it never exceeds six; adding a seventh
	/// leaves a single entry.
	/// </summary>
	public static void AddInfoID(string str_id)
	{
		long put_id = 0;
		
		// パースに成功したら
		bool isParse = long.TryParse(str_id , out put_id);
		
		if(infoIDList.Count > 5 && isParse == true)
		{
			infoIDList.Clear();
			// 重複はさせない
			if(!infoIDList.Contains(put_id))
			{
				infoIDList.Add(put_id);
			}
			
		}else if(isParse == true){
			// 重複はさせない
			if(!infoIDList.Contains(put_id))
			{
				infoIDList.Add(put_id);
			}
		}
		
	}



	
	//////////////////
	//  情報ログ格納文字列
	//////////////////
	private static string str_information = string.Empty;
	public static string str_Information
	{
		set
		{
			str_information = value;
		}
		get
		{
			return str_information;
		}
	}
	
	
	//================================================================================

	//================================================================================
	// コイン
	//================================================================================
	private static long money = 0;

	//================================================================================
	// national
	//================================================================================
	private static int nextLevel = 100; // 次のレベルまで
	/// <summary>
	/// The raw fields below start with zero offsets, so their initial values read back unchanged
	/// until a setter writes them.
	/// </summary>
	private static int nextLevelMax = 100;
	private static int level = 1; // レベル
	private static int stamina = 20; // スタミナ
	private static int cost = 20; // コスト
	private static int maxFriend = 10; // フレンドLimit
	private static int maxMonster = 30; // モンスター所持number
	
	/// <summary>
	/// stageProgress and areaProgress mark the furthest unlocked stage and area; stageSelect and
	/// areaSelect hold the current choice, with -1 meaning none chosen.
	/// </summary>
	private static int stageProgress = 0;
	private static int areaProgress = 0;
	private static int stageSelect = -1;
	private static int areaSelect = -1;
	
	
	private static int addFriendList =  0;
	private static int addFriendSum = 0;	//  フレンド追加分
	private static int maxStamina = 20;
	private static int exp = 0;


	
	//////////////////
	//  AreaRecord
	//////////////////

	private static List<AreaRecord> AreaRecord = new List<AreaRecord>();
	/// <summary>
	/// Event records are kept apart from normal ones; methods taking RefrectionType use AreaRecord
	/// for 0 and this list for any other value.
	/// </summary>
	private static List<AreaRecord> EventAreaRecord = new List<AreaRecord>();
	
	
	//////////////////
	//  sortType
	//////////////////
	// モンスター一覧のソートタイプ、セーブをしない
	private static MONSTER_LIST_SORT sortType = MONSTER_LIST_SORT.GET_TIME;
	
	/// <summary>
	/// Clear rewrites these with 21 stamina, 51 cost and 20 friends; Initialize reads only the
	/// player name, password, monster count and add-friend count from here.
	/// </summary>
	private static string initPlayerName = string.Empty;
	private static string initPassword = "password";
	private static int initStamina = 20;
	private static int initCost = 20;
	private static int initMonsterNum = 30;
	private static int initFriendNum = 10;
	private static int initAddFriendList = 0;
	private static int initSkillPt = 99;
	
	// タイトルシーンでデータチェックする際に対象としない
	public static bool LockUserDataInitialize = false;
	/// <summary>
	/// Set true after ReRegistationMonsterBoxFromAPI loads a box, and set false again by
	/// ReRegistationPartyMemberFromAPI.
	/// </summary>
	private static bool ReRegistationedMonsterBox = false;


	//////////////////
	//  convert_~
	//////////////////
	private static int convert_Ticket = 0;
	/// <summary>
	/// Per-field offsets paired with the raw fields above; each setter replaces its own offset, and
	/// only Clear sets them back to 0.
	/// </summary>
	private static int convert_Exp = 0;
	private static int convert_NextLv = 0;
	private static int convert_NextLvMax = 0;
	private static int convert_Level = 0;
	private static int convert_Cost = 0;
	private static int convert_MaxFriend = 0;
	private static int convert_MaxAddFriendList = 0;
	private static int convert_AddFriendSum = 0;
	private static int convert_MaxStamina = 0;
	private static int convert_MaxMonster = 0;
	private static int convert_Stamina = 0;


	//================================================================================
	//  プロパティ
	//================================================================================

		
	//////////////////
	//  ticket
	//////////////////
	// チケット制限かかるから
	private static int ticket = 0;
	/// <summary>
	/// Same offset scheme as FriendPoint: value plus a fresh RandomInt on write, subtracted and
	/// clamped at 0 on read.
	/// </summary>
	public static int Ticket
	{
		set
		{
			convert_Ticket = RandomInt();
			ticket = value;
			ticket += convert_Ticket;
		}
		get
		{
			return ticket - convert_Ticket < 0 ? 0 : ticket - convert_Ticket;
		}
	}
	
	//////////////////
	//  exp
	//////////////////
	public static int Exp
	{
		set
		{
			convert_Exp = RandomInt();
			exp = value;
			exp += convert_Exp;
		}
		get
		{
			return exp - convert_Exp < 0 ? 0 : exp - convert_Exp;
		}
	}
	
	
	//////////////////
	//  nextLevel
	//////////////////
	public static int NextLv
	{
		set
		{
			convert_NextLv = RandomInt();
			nextLevel = value;
			nextLevel += convert_NextLv;
		}
		get
		{
			return nextLevel - convert_NextLv < 0 ? 0 : nextLevel - convert_NextLv;
		}
	}


	
	//////////////////
	//  nextLevelMax
	//////////////////
	public static int NextLvMax
	{
		set
		{
			convert_NextLvMax = RandomInt();
			nextLevelMax = value;
			nextLevelMax += convert_NextLvMax;
		}
		get
		{
			return nextLevelMax - convert_NextLvMax < 0 ? 0 : nextLevelMax - convert_NextLvMax;
		}
	}



	//////////////////
	//  level
	//////////////////
	public static int Level
	{
		set
		{
			convert_Level = RandomInt();			
			level = value;
			level += convert_Level;
		}
		get
		{
			return level - convert_Level < 0 ? 0 : level - convert_Level;
		}
	}
	

	
	//////////////////
	//  cost
	//////////////////
	public static int Cost
	{
		set
		{
			convert_Cost = RandomInt();
			cost = value;
			cost += convert_Cost;
		}
		get
		{
			return cost - convert_Cost < 0 ? 0 : cost - convert_Cost;
		}
	}
	


	//////////////////
	//  maxFriend
	//////////////////
	public static int MaxFriend
	{
		set
		{
			convert_MaxFriend = RandomInt();			
			maxFriend = value;
			maxFriend += convert_MaxFriend;
		}
		get
		{
			// Adds AddFriendSum on top of the stored limit; a stored limit that reads negative
			// counts as 0. Example: limit 20 with AddFriendSum 5 reads 25.
			return maxFriend - convert_MaxFriend < 0 ? 0 + AddFriendSum : maxFriend - convert_MaxFriend + AddFriendSum;
		}
	}
	

	
	//////////////////
	//  maxAddFriendList
	//////////////////
	public static int MaxAddFriendList
	{
		set
		{
			convert_MaxAddFriendList = RandomInt();
			// Kept apart from AddFriendSum; SetUserDataWithDictonary sets it to one fifth of that
			// sum.
			addFriendList =  value;
			addFriendList += convert_MaxAddFriendList;
		}
		get
		{
			return addFriendList - convert_MaxAddFriendList < 0 ? 0 : addFriendList - convert_MaxAddFriendList;
		}
	}
	

	
	//////////////////
	//  addFriendSum
	//////////////////
	public static int AddFriendSum
	{
		set
		{
			convert_AddFriendSum = RandomInt();			
			addFriendSum = value;
			addFriendSum += convert_AddFriendSum;
		}
		get
		{
			return addFriendSum - convert_AddFriendSum < 0 ? 0 : addFriendSum - convert_AddFriendSum;
		}
	}

	//////////////////
	//  maxStamina
	//////////////////
	public static int MaxStamina
	{
		set
		{
			convert_MaxStamina = RandomInt();			
			maxStamina = value;
			maxStamina += convert_MaxStamina;
		}
		get
		{
			return maxStamina - convert_MaxStamina < 0 ? 0 : maxStamina - convert_MaxStamina;
		}
	}

	

	
	//////////////////
	//  maxMonster
	//////////////////
	public static int MaxMonster
	{
		set
		{
			convert_MaxMonster = RandomInt();			
			maxMonster = value;
			maxMonster += convert_MaxMonster;
		}
		get
		{
			return maxMonster - convert_MaxMonster < 0 ? 0 : maxMonster - convert_MaxMonster;
		}
	}

	
	
	//////////////////
	//  stamina
	//////////////////
	
	public static int Stamina
	{
		set
		{
			convert_Stamina = RandomInt();
			stamina = value;
            // The comparison uses the plain value, before the offset is added at the end. Below
            // the maximum, full recovery is projected at one StaminaRecoveryTime per missing
            // point: with MaxStamina 20 and value 15, staminaFullTime becomes now + 3000 seconds.
            // At or above the maximum both timestamps are set to now.
            if ( stamina < MaxStamina )
			{
                staminaSubTime  = DateTime.Now;
                staminaFullTime = DateTime.Now.AddSeconds( (MaxStamina - stamina) * StaminaRecoveryTime );
			}
			else
			{
				staminaSubTime = DateTime.Now;
				staminaFullTime = DateTime.Now;
			}
			// The offset is added only after the timing calculation, which needs the plain value.
			stamina += convert_Stamina;
		}
		get
		{
			return stamina - convert_Stamina < 0 ? 0 : stamina - convert_Stamina;
		}
	}

	
	public static bool isStageClear {
		get{
			return IsStageClear;
		}
		set{
			IsStageClear = value;
		}
	}
	
	

	
	//////////////////
	//  partnerElement
	//////////////////
	public static int selectPartnerElement
	{
		// Plain field with no offset; GetTutorialText and SetUserDataWithDictonary write it, and
		// CreateFirstParty reads it to pick the partner column.
		set
		{
			
			SelectPartnerElement = value;
		}
		get
		{
			
			return SelectPartnerElement;
		}
	}

	
	//////////////////
	//  Stamina
	//////////////////
	
	
	/**
	 * スタミナ情報の更新
	 */
	public static void CallStamina()
	{
        // Recomputes stamina from staminaFullTime and writes it only when the derived value
        // differs; nothing happens at or above MaxStamina.
        int nowStamina = Stamina;
        if (nowStamina >= MaxStamina)
		{
			return;
		}

		TimeSpan recoveryToMine = staminaFullTime - DateTime.Now;
		// Whole seconds left until full; TimeSpan components share the span's sign, so a time in
		// the past gives a negative total.
		int totalSeconds = recoveryToMine.Days * 3600 * 24 + recoveryToMine.Hours * 3600 +
			recoveryToMine.Minutes * 60 + recoveryToMine.Seconds;
        // One point per StaminaRecoveryTime seconds is still missing, and a partial interval
        // counts as one more missing point. Example: MaxStamina 20 with 1250 seconds left gives
        // delta 2, remainder 50, so stamina 17.
        int newStaminaDelta = totalSeconds / StaminaRecoveryTime;
        int seconds = totalSeconds % StaminaRecoveryTime;
		int newStamina = MaxStamina - newStaminaDelta;
		if (seconds > 0)
		{
			newStamina--;
		}
		if (nowStamina != newStamina)
		{
		    Stamina = newStamina;
			nowStamina = Stamina;
            // A past staminaFullTime can derive more than the maximum, e.g. -1300 seconds gives 22
            // with MaxStamina 20, which is cut back to 20 here.
            if (nowStamina > MaxStamina)
			{
				Stamina = MaxStamina;
			}

			staminaSubTime = DateTime.Now;
			// The Stamina setter above moved both timestamps using the rounded point count (17
			// points left projects 1800 seconds); they are set again so staminaFullTime keeps the
			// actual 1250 seconds.
			staminaFullTime = DateTime.Now.AddSeconds(totalSeconds);
		}
	}
	
	
	/**
	 * 「次回スタミナ回復まで」の取得
	 * -> 対戦、勧誘、クエストで使うため、戻り値で返す
	 */
	public static string GetStaminaRecoveryTime()
	{
		// At full stamina the countdown is "00:00"; otherwise it counts down one interval from
		// staminaSubTime, formatted from the span's Minutes and Seconds components only.
		if (Stamina >= MaxStamina)
		{
			return "00:00";
		}
		
		// staminaSubTime is set to now whenever stamina is written or recomputed, so this measures
		// one interval from the last such write.
		DateTime recoveryTime = staminaSubTime.AddSeconds(StaminaRecoveryTime);
        System.TimeSpan timeSpan = recoveryTime - System.DateTime.Now;	
        
		return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
	}
	
	
	/**
	 * 完全回復時間の取得
	 * -> 対戦、勧誘、クエストで使うため、戻り値で返す
	 */
	public static string GetStaminaFullRecoveryTimeStr()
	{
		// Returns an empty string at full stamina, otherwise hours:minutes:seconds until
		// staminaFullTime; only the Hours component is shown, with no days.
		if (Stamina >= MaxStamina)
		{
			return string.Empty;
		}
		
		System.TimeSpan timeSpan = staminaFullTime - System.DateTime.Now;	

		return  string.Format("{0:D2}:{1:D2}:{2:D2}"
			, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
	}
	
	
	/**
	 * 完全回復時間の取得
	 */
	public static DateTime GetStaminaFullRecoveryTime()
	{
		// Raw timestamp; DateTime.MinValue after Clear.
		return staminaFullTime;
	}
	
	/**
	 * 完全回復時間の設定
	 */
	public static void SetStaminaFullRecoveryTime(DateTime newValue)
	{
		// 現時刻より前だったら、スタミナ全快
		if (newValue <= DateTime.Now)
		{
			// A full-recovery moment at or before now means stamina is full; both timestamps
			// become now.
			Stamina = MaxStamina;
			staminaFullTime = DateTime.Now;
			staminaSubTime = DateTime.Now;
		}
		else
		{
			// スタミナ使用時刻を設定し、時刻からスタミナを算出
			staminaFullTime = newValue;
			// Same derivation as CallStamina: MaxStamina minus the full intervals remaining, minus
			// one more for a partial interval. Example: MaxStamina 20 and 610 seconds left gives
			// 20 - 1 - 1 = 18.
			TimeSpan recoveryToMine = staminaFullTime - DateTime.Now;
			int totalSeconds = recoveryToMine.Days * 3600 * 24 + recoveryToMine.Hours * 3600 +
				recoveryToMine.Minutes * 60 + recoveryToMine.Seconds;
			int newStaminaDelta = totalSeconds / StaminaRecoveryTime;
			int newStamina = MaxStamina - newStaminaDelta;
			if ((totalSeconds % StaminaRecoveryTime) > 0)
			{
				newStamina--;
			}

			// In that example the setter projects full recovery 1200 seconds ahead from the
			// rounded value; the reassignment below puts back the exact newValue.
			Stamina = newStamina;

			/*
			 * staminaFullTimeを
			 * staminaSubTimeの計算に使うので
			 * ここで代入しないとズレる
			 */
			staminaFullTime = newValue;
			staminaSubTime = DateTime.Now;
		}	
	}

	public static void RecoverStamina()
	{
		// Goes through the Stamina setter, which also sets both recovery timestamps to now.
		Stamina = MaxStamina;
	}

	//================================================================================
	//================================================================================

	// sort type以外リセット
	public static void Clear()
	{
		// Writes raw fields directly and zeroes every offset, so each getter afterwards returns
		// exactly the literal set here. sortType is reset to GET_TIME as well, party becomes null,
		// and lang, AreaRecord and EventAreaRecord keep their values.
		CreatedParty = false;			// パーティを持っているか？
		party = null;
		ReRegistationedMonsterBox = false;	// モンスターBOX初期化用
		
		
		
		my_monsterlist = new List<CharacterParameter> ();
		myFriendList = new List<int>();
		myPictureBookList = new List<int> ();
		IsStageClear = false;
		SelectPartnerElement = 0;
		
		// 友達フレンド申請情報
		ToTakeFriendID = 0;
		ToTakeFriendState = 0;
		ToTakeMonsterID = 0;
		ToTakeUserLv = 0;
		ToTakeName = string.Empty;
		
		// 最初に登録した編成
		keepPartyString = string.Empty;

		
		__userID = 0;
		playerID = 0;
		password = "password";
		playerName = string.Empty;
		playerConstellation = 0;		
		nextsceneIndex = -1;		
		isDivination = 1;
		fbid = -1;
		tutorialid = 0;	
		tutorialnum = 0;	// tutorial status
		tutorialtext = null;
		// Starting crystals here are 10 paid and 10 free, and friend points 990, unlike the values
		// Initialize applies.
		crystalPay = 10;
		crystalFree = 10;

		friendPoint = 990;
		capsuleToyPoint = 0;
		ticket = 0;
		money = 0;
		nextLevel = 100;
		nextLevelMax = 100;
		level = 1;
		stamina = 21;
		cost = 51;
		maxFriend = 20;
		maxMonster = 30;
		stageProgress = 0;
		areaProgress = 0;
		stageSelect = -1;
		areaSelect = -1;
		addFriendList =  0;
		addFriendSum = 0;
		maxStamina = 21;
		exp = 0;
		sortType = MONSTER_LIST_SORT.GET_TIME;
		
		initPlayerName = string.Empty;
		initPassword = "password";
		initStamina = 21;
		initCost = 51;
		initMonsterNum = 30;
		initFriendNum = 20;
		initAddFriendList = 0;
		initSkillPt = 99;
		
		// タイトルシーンでデータチェックする際に対象としない
		LockUserDataInitialize = false;
		ReRegistationedMonsterBox = false;
		
		// Offsets are zeroed together with their raw fields; an offset left in place would be
		// subtracted from the literal and shift or clamp the value read back.
		convert_FriendPoint = 0;
		convert_Money = 0;
		convert_CapsuleToyPoint = 0;
		convert_CrystalPay = 0;
		convert_CrystalFree = 0;
		convert_Ticket = 0;
		convert_Exp = 0;
		convert_NextLv = 0;
		convert_NextLvMax = 0;
		convert_Level = 0;
		convert_Cost = 0;
		convert_MaxFriend = 0;
		convert_MaxAddFriendList = 0;
		convert_AddFriendSum = 0;
		convert_MaxStamina = 0;
		convert_MaxMonster = 0;
		convert_Stamina = 0;
				
		// Recovery timestamps return to DateTime.MinValue until the next stamina write sets them.
		staminaSubTime = DateTime.MinValue;
		staminaFullTime = DateTime.MinValue;
		
		capsuletoy_type = 0;
		convert_capsuletoy_type = 0;
		capsuletoy_playnum = 0;
		convert_captoy_playnum = 0;
		temp_lotteryList = new List<CharacterParameter>();
		infoIDList = new List<long>();
		str_information = string.Empty;
	}
	

	//================================================================================
	// public func
	//================================================================================

	public static void CreateFirstParty()
	{

		// Builds the starting box from the tutorial table: one partner chosen by
		// SelectPartnerElement (0, 1 or 2) and up to three companions, all at level 1. It clears
		// the box, picture book and friends, draws a new random playerID, replaces the party and
		// places the first four box entries in deck slots 0 to 3. Loads TableTutorialSetting if it
		// has not been generated yet.
		int partnerIndex = SelectPartnerElement;
		
		MonsterBoxClear();	 // モンスター初期化
		myPictureBookList.Clear(); // 図鑑削除
		myFriendList.Clear();
		CreatedParty = false;
		Money = 3300;
		FriendPoint = 100;
		Debug.Log("======== createFirstParty  Element = "+partnerIndex + " start ========");
		
		// A new random id on every call; playerID is a plain field with no offset.
		playerID = (uint)UnityEngine.Random.Range(0.0f, 4294967295.0f);
		myFriendList.Clear();
		
		// 初期所持デッキ
		party = new PartyUnits ();

		// 所持モンスターリスト
		CharacterParameter[] mons = new CharacterParameter[4];

		TableTutorialSetting tTutorialSetting = TableTutorialSetting.single;
		
		if(tTutorialSetting == null)
		{
			TableGenerator.single.GenerateTable<TableTutorialSetting>();
			tTutorialSetting = TableTutorialSetting.single;
		}
		
		bool error = false;
		string str_monsterID = string.Empty;
						
		// Each partner element has its own column holding a comma-separated list of companion
		// monster ids.
		switch(partnerIndex)
		{
		case 0: 
			str_monsterID = tTutorialSetting.GetStringValue("mPartnerID_A_PartyMember" , 0 , ref error);
			break;
		case 1:
			str_monsterID = tTutorialSetting.GetStringValue("mPartnerID_B_PartyMember" , 0 , ref error);
			break;
		case 2:
			str_monsterID = tTutorialSetting.GetStringValue("mPartnerID_C_PartyMember" , 0 , ref error);
			break;
		}
		
		string[] splitData = str_monsterID.Split(new char[] { ',' });
		
		int[] str_Members = new int[3];
		// At most three companion ids are read; slots without an entry keep -1.
		for(int i=0; i<3; i++)
		{
			str_Members[i] = -1;
			if(i>= splitData.Length){break;}
			
			str_Members[i] = int.Parse(splitData[i]);
		}
				
		// 初期モンスタ−作成
		for(int i=0; i < 4; i++)
		{
			if(i == 0)
			{	
				switch(partnerIndex)
				{
				case 0: 
					mons[0] = new CharacterParameter(tTutorialSetting.GetIntValue("mPartnerID_A", 0 , ref error) , 1);
					break;
				case 1:
					mons[0] = new CharacterParameter(tTutorialSetting.GetIntValue("mPartnerID_B", 0 , ref error) , 1);
					break;
				case 2:
					mons[0] = new CharacterParameter(tTutorialSetting.GetIntValue("mPartnerID_C", 0 , ref error) , 1);
					break;
				}			
			} else {
				
				if(i-1 >= 3){break;}
				mons[i] = new CharacterParameter(str_Members[i-1] , 1);
			}
		}
		
		

		// そして再登録,状態もセーブしていく
		for (int i=0; i<mons.Length; i++) 
		{			

				// Numbering 0 to 3 in creation order makes the partner box no 0 and the companions
				// 1 to 3 when AddMyMonsterList renumbers.
				mons[i].no = i;

				AddMyMonsterList( mons[i] );
				AddPictureBook(mons[i].monsterID);
		}
		party.deckIndex = 0;
		
		// 先ほどの初期リスト代入
		for(int i = 0; i < 4; i++) 
		{
			// 引き継ぎ時、null検査の確認を行う
			if (i >= mons.Length)
				continue;
			
			// Slot i takes box position i after the additions above.
			party.ChangeMonster(my_monsterlist[i] , i , -1);
		}
		
		// フレンド
		party.friend = new CharacterParameter (-1, 1);
		// The friend slot holds a placeholder with monster id -1; marking the party as created
		// keeps a later CreateParty from replacing this box.
		CreatedParty = true;

	}

	// ユーザデータをクリアする
	public static void CreateCommonUserData()
	{
		// Draws a new random player id, sets money to 3300 and empties the friend list; all other
		// fields are left as they are.
		playerID = (uint)UnityEngine.Random.Range(0.0f, 4294967295.0f);
		Money = 3300;
		myFriendList.Clear();
		
	}

	
	// 初回パーティ生成ロジック
	public static void CreateParty()
	{
		
		// Runs only while CreatedParty is false. Builds a fixed box of twenty monsters at set
		// levels, friend ids 10 and 12, picture-book ids 1 to 272, deck slots 0 to 3 from creation
		// entries 4 to 7, and a friend with monster id 5.
		if(CreatedParty == true){return;}
		
		Debug.Log("======== createDeck start ========");
		
		playerID = (uint)UnityEngine.Random.Range(0.0f, 4294967295.0f);
		Money = 3300;
		myFriendList.Clear();
		myFriendList.Add(10);
		myFriendList.Add(12);
		
		// 初期所持デッキ
		party = new PartyUnits ();
		party.deckIndex = 0;
		
		// 初期モンスタ−作成
		
		CharacterParameter[] mons = new CharacterParameter[30];
		
		// Array slots are filled out of order and slots 20 to 29 stay null; the loop below skips
		// nulls, so box order follows array index.
		mons[0] = new CharacterParameter(29, 20);
		mons[1] = new CharacterParameter(30 , 25);
		mons[2] = new CharacterParameter(31 , 30);
		mons[3] = new CharacterParameter(31 , 30);
		mons[4] = new CharacterParameter(103 , 20);
		mons[5] = new CharacterParameter(134 , 20);
		mons[8] = new CharacterParameter(167 , 20);
		mons[9] = new CharacterParameter(168 , 25);
		mons[10] = new CharacterParameter(169 , 30);
		mons[11] = new CharacterParameter(170 , 35);
		mons[12] = new CharacterParameter(170 , 35);
		mons[6] = new CharacterParameter(175 , 20);
		mons[7] = new CharacterParameter(217 , 20);
		mons[13] = new CharacterParameter(254 , 25);
		mons[14] = new CharacterParameter(255 , 30);
		mons[15] = new CharacterParameter(255 , 30);
		mons[16] = new CharacterParameter(271 , 1);
		mons[17] = new CharacterParameter(271 , 1);
		mons[18] = new CharacterParameter(271 , 1);
		mons[19] = new CharacterParameter(271 , 1);
		
		// そして再登録,状態もセーブしていく
		for(int i = 0; i < mons.Length; i++)
		{
			if(mons[i] != null)
			{
                Debug.Log("mons[ " + i + " ].level is " + mons[i].level);
				AddMyMonsterList( mons[i] );
			}
		}
		// Each AddMyMonsterList already renumbers; this repeats it once the whole set is in.
		ReRegistationUniqueID();
        Money = 3300;
		// Registers ids 1 through 272; 273 is the exclusive bound.
		for(int i=1; i < 273; i++)
		{
			AddPictureBook(i);
		}
		
		// 先ほどの初期リスト代入
		for(int i = 0; i < 4; i++) 
		{
			// Uses the creation array, so slots 0 to 3 are mons[4] to mons[7] whatever the current
			// sort order.
			party.ChangeMonster(mons[4 + i] , i , -1);
		}
		
		// フレンド
		party.friend = new CharacterParameter (5, 1);
		CreatedParty = true;
	}
	
	
	
	public static void ReCalcNextExp()
	{
		// Generates the level table if needed, sets NextLvMax from the current level's row (Level
		// - 1) and NextLv to what remains after Exp. Example: a row value of 100 with Exp 30 gives
		// NextLv 70.
		if(TableUserLevel.single == null)
		{
			TableGenerator.single.GenerateTable<TableUserLevel>();
		}
		
		bool error = false;
		NextLvMax = TableUserLevel.single.GetIntValue("NextLevelExp"  , Level - 1 , ref error);
		NextLv = NextLvMax - Exp;
	}

	public static void AddPossessUnits(int UnitID, int UnitLevel, int RegistPictureBook , bool isTutorialMaterial = false)
	{
		// With isTutorialMaterial the unit is flagged through ThisTutorialMaterial before it is
		// stored.
		CharacterParameter tp = new CharacterParameter (UnitID, UnitLevel);	
		if(isTutorialMaterial == true){
			tp.ThisTutorialMaterial();
		}
		// -1 makes AddMyMonsterList give it no = Count, placing it last in no order.
		tp.no = -1;
		AddMyMonsterList (tp);
		if (1 == RegistPictureBook) 
		{
			AddPictureBook (tp.monsterID);
		}
	}
	
	public static void AddPossessUnits(CharacterParameter param, int RegistPictureBook)
	{
		param.no = -1;
		AddMyMonsterList (param);
		if (1 == RegistPictureBook) 
		{
			AddPictureBook (param.monsterID);
		}
	}

	public static void ReplacePossessUnits( List<CharacterParameter> newMember)
	{
		// Empties the box and re-adds each unit rebuilt from monsterID, level and exp only, so
		// other state on the passed objects is not carried over; every id also enters the picture
		// book.
		my_monsterlist.Clear();

		for (int i=0; i < newMember.Count; i ++)
		{
			AddPossessUnits(newMember[i].monsterID , newMember[i].level , newMember[i].exp, 1);
		}
	}

	public static void AddPossessUnits(int UnitID, int UnitLevel, int UnitExp, int RegistPictureBook)
	{
		// Unlike the other overloads this does not set no to -1, so placement depends on the no
		// the constructor assigns.
		CharacterParameter tp = new CharacterParameter (UnitID, UnitLevel, UnitExp);
		AddMyMonsterList (tp);
		
		if (1 == RegistPictureBook) 
		{
			AddPictureBook (tp.monsterID);
		}

	}


	// 経験値追加
	public static int AddExp(int addExp, out int upStamina, out int upCost, out int upFriend)
	{
		// Adds experience, levelling up as many times as it covers, and returns the number of
		// levels gained; the out values report how much max stamina, cost and friend limit rose.
		// Zero or negative addExp changes nothing and returns 0.
		upStamina = 0;
		upCost = 0;
		upFriend = 0;

		// Refreshes NextLv = NextLvMax - Exp so the comparison below uses the current shortfall.
		ReCalcNextExp();
		
		if(TableUserLevel.single == null)
		{
			TableGenerator.single.GenerateTable<TableUserLevel>();
		}
		// 現在ステータス保存
		int lv = Level;
		int max_sta = MaxStamina;
		int max_cost = Cost;
		int max_fri = MaxFriend;
		
		if (0 < addExp) 
		{
            // Example: level 1 needing 100 with Exp 30 has NextLv 70; adding 50 just raises Exp to
            // 80.
            if (addExp < NextLv)
			{
				// 追加EXPが不足分の経験値より大きくなければ
				// 単純にEXP追加
				Exp += addExp;
				ReCalcNextExp();
			}
			else
			{
                // なんらかのLv１引き上げ
                if (0 == NextLvMax)
                {
                    // A table value of 0 stops levelling and discards the rest of the experience.
                    addExp = 0;
                }
                else
                {
                    // The first level-up consumes only the shortfall; later ones in the loop
                    // consume a full NextLvMax each. Example: NextLv 70 and addExp 250 leave 180;
                    // if level 2 needs 150, the loop levels once more and leaves 30.
                    addExp -= NextLv;
                    LevelUp();
                }
				// Exp追加
				if (0 < addExp)
				{
					while(true)
					{
						if (addExp < NextLvMax)
						{
							break;
						}
						else
						{
						    if (0 == NextLvMax)
						    {
						        addExp = 0;
						        break;
						    }
                            addExp -= NextLvMax;
							LevelUp();
						}
					}
				}
				
				// The leftover becomes Exp within the reached level: in the example, Exp 30 at
				// level 3 if level 3 needs more than 30, and the method returns 2.
				Exp = addExp;
				if (Exp < 0)
					Exp = 0;
				ReCalcNextExp();
			}
		}
		
		// Differences are taken after all level-ups; LevelUp has already refilled stamina.
		int addLv = Level - lv;
		upStamina = MaxStamina - max_sta;
		upCost = Cost - max_cost;
		upFriend = MaxFriend - max_fri;
		
		return addLv;
	}
	
	// Lv上げ
	private static void LevelUp()
	{
		// Reads every per-level limit from table row Level - 1 after the increment, resets both
		// experience targets to that row and refills stamina to the new maximum.
		bool error = false;
		// レベルUP
		Level++;
		// Stamina,コスト,フレンド上限UP
		MaxStamina = TableUserLevel.single.GetIntValue("MaxStamina" , Level - 1 , ref error);
		Cost = TableUserLevel.single.GetIntValue("MaxCost" , Level - 1 , ref error);
		MaxFriend = TableUserLevel.single.GetIntValue("MaxFriend" , Level - 1 , ref error);
		// 経験次回分&経験値リセット
		NextLv = TableUserLevel.single.GetIntValue("NextLevelExp" , Level - 1 , ref error);
		NextLvMax = NextLv;
		// スタミナ全快
		Stamina = MaxStamina;
	}
	
	// パーティ再登録関数
	public static void ReRegistationUniqueID()
	{
		
		// Sorts by no, renumbers 0..Count-1, then reapplies the chosen sort. Example: entries with
		// no 0, 2 and 5 become 0, 1 and 2 in the same relative order; equal no values are ordered
		// by monsterID.
		MonsterListSort(0); 			// 並び戻しておく
		for(int i = 0; i < my_monsterlist.Count; i++)
		{
			my_monsterlist[i].no = i;
		}
		
		if (sortType !=  MONSTER_LIST_SORT.GET_TIME)
			MonsterListSort((int) sortType);	// 戻す
	}
	
	//合成用の同時置き換え
	public static void EvolutionUnitReRegistationParty(CharacterParameter BaseUnit, CharacterParameter EvolUnit)
	{
		// パーティからも削除するよ
		EvolUnit.no = -1;
        
		// Replaces BaseUnit with EvolUnit in each of the five decks where it appears; when
		// ChangeMonster returns false that slot is emptied instead. BaseUnit then leaves the box
		// and EvolUnit is appended at the end.
		for(int i=0; i<5; i++)
		{
			int no = party.GetInPartyIndex(BaseUnit, i);
			if(no != -1)
			{
				bool res = party.ChangeMonster(EvolUnit, no, i);
				if(!res)
				{
					//デッキ内に進化後のユニットが存在していたら、外す
					party.RemoveMonster(no, i);
				}
			}
		}
		// ストックリストからベースとなるキャラを削除
		UserData.RemoveStockList(BaseUnit);
		
		AddMyMonsterList(EvolUnit);
	}

	// ストックリスト解除
	public static void RemoveStockList(CharacterParameter monParam, bool connect = true)
	{
		// Removes by reference, then renumbers the remaining entries so the no values stay
		// contiguous.
		my_monsterlist.Remove(monParam);
		
		ReRegistationUniqueID();
	}
	
	
	// 図鑑創造 
	public static void AddPictureBook(int id)
	{
		// -1 is the placeholder id and is never recorded; ids already present are skipped, so each
		// id appears once.
		if (id == -1)
			return;
		
		foreach(int tid in myPictureBookList)
		{
			if(tid == id)
			{
				return;
			}
		}
		
		myPictureBookList.Add(id);
		
	}
	
	// ソートリスト
	public static void MonsterListSort( int sort)
	{
		// Values outside 0 to 7 leave the list unchanged.
		switch( sort )
		{
		case 0 :
			UniqueIDSortStockList();
			break;
		case 1:
			LevelSortStockList();
			break;
		case 2:
			RealitySortStockList();
			break;
		case 3:
			TypeSortStockList();
			break;
		case 4:
			HpSortStockList();
			break;
		case 5:
			AtkSortStockList();
			break;
		case 6:
			CostSortStockList();
			break;
		case 7:
			BookIndexSortStockList();
			break;
		default:
			 break;
		}
	}

	public static MONSTER_LIST_SORT SortType
	{
		// The list is re-sorted before the new type is stored, and ReRegistationUniqueID reapplies
		// the stored type after each renumbering.
		set
		{
			MonsterListSort( (int) value );
			sortType = value;
		}
		
		get
		{
			return sortType;
		}
		
	}
	
	public static string GetMonstarListSortStr()
	{
		// Localized label for the current SortType; each enum value maps to its own localization
		// key.
		string sortStr = string.Empty;
		switch (SortType)
		{
		case MONSTER_LIST_SORT.GET_TIME:
			sortStr = Localization.Localize("Sort_GetTime");
			break;
		case MONSTER_LIST_SORT.LEVEL:
			sortStr = Localization.Localize("Sort_Lv");
			break;
		case MONSTER_LIST_SORT.REALITY:
			sortStr = Localization.Localize("Sort_Rarity");
			break;
		case MONSTER_LIST_SORT.TYPE:
			sortStr = Localization.Localize("Sort_Attri");
			break;
		case MONSTER_LIST_SORT.HP:
			sortStr = Localization.Localize("Sort_Hp");
			break;
		case MONSTER_LIST_SORT.ATK:
			sortStr = Localization.Localize("Sort_Atc");
			break;
		case MONSTER_LIST_SORT.COST:
			sortStr = Localization.Localize("Sort_Cost");
			break;
		case MONSTER_LIST_SORT.INDEX:
			sortStr = Localization.Localize("PB_sortbutton");
			break;
		}
		
		return sortStr;
	}


	/*-------------------
		Sort
	-------------------*/
	private static void BookIndexSortStockList()
	{
		// monsterID ascending, then level descending, then no ascending.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.monsterID == mon2.monsterID)
			{
				if (mon1.level == mon2.level)
				{
					return mon1.no - mon2.no;
				}
				return mon2.level - mon1.level;
			}
			return mon1.monsterID - mon2.monsterID;
		});
	}
	
	//記入時間ソート
	private static void TimeSortStockList()
	{
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		{
			// 普通に降順(新しい順)
			if(mon1.getTime.Year != mon2.getTime.Year)
				return mon2.getTime.Year - mon1.getTime.Year;
			
			if(mon1.getTime.Month != mon2.getTime.Month)
				return mon2.getTime.Month - mon1.getTime.Month;
			
			if(mon1.getTime.Day != mon2.getTime.Day)
				return mon2.getTime.Day - mon1.getTime.Day;
			
			if(mon1.getTime.Hour != mon2.getTime.Hour)				
				return mon2.getTime.Hour - mon1.getTime.Hour;
			
				if(mon1.getTime.Minute != mon2.getTime.Minute)
				return mon2.getTime.Minute - mon1.getTime.Minute;
			
			if(mon1.getTime.Second != mon2.getTime.Second)
				return mon2.getTime.Second - mon1.getTime.Second;
			
			if(mon1.getTime.Millisecond != mon2.getTime.Millisecond)
				return mon2.getTime.Millisecond - mon1.getTime.Millisecond;
			
			//以下RealitySortStockListコピー
			if(mon1.rank == mon2.rank)
			{
				return mon2.monsterID - mon1.monsterID;
			}
			return mon2.rank - mon1.rank;
		});
	}		
	
	// 並び戻し
	private static void UniqueIDSortStockList()
	{
		// Restores insertion order: no ascending, with monsterID ascending for equal no.
		my_monsterlist.Sort ( delegate(CharacterParameter mon1, CharacterParameter mon2) 
		                     {
			if(mon1.no == mon2.no)
			{
				return mon1.monsterID - mon2.monsterID;
			}
			return mon1.no - mon2.no;
		});
	}

	//レアリティソート
	private static void RealitySortStockList()
	{
		// Rank descending, then monsterID descending, level descending and no ascending; the stat
		// sorts below reuse this tail after their first key.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.rank == mon2.rank)
			{
				if (mon1.monsterID == mon2.monsterID)
				{
					if (mon1.level == mon2.level)
					{
						return mon1.no - mon2.no;
					}
					return mon2.level - mon1.level;
				}
				return mon2.monsterID - mon1.monsterID;
			}
			return mon2.rank - mon1.rank;
		});
	}
	
	//属性ソート
	private static void TypeSortStockList()
	{
		// Element ascending, unlike the other sorts whose first key runs descending.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.element == mon2.element)
			{
				if(mon1.rank == mon2.rank)
				{
					if (mon1.monsterID == mon2.monsterID)
					{
						if (mon1.level == mon2.level)
						{
							return mon1.no - mon2.no;
						}
						return mon2.level - mon1.level;
					}
					return mon2.monsterID - mon1.monsterID;
				}
				return mon2.rank - mon1.rank;
			}
			return mon1.element - mon2.element;
		});
	}
	
	//Lvソート
	private static void LevelSortStockList()
	{
		// Level descending, then rank descending, monsterID descending and no ascending.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.level == mon2.level)
			{
				if(mon1.rank == mon2.rank)
				{
					if (mon1.monsterID == mon2.monsterID)
					{
						return mon1.no - mon2.no;
					}
					return mon2.monsterID - mon1.monsterID;
				}
				return mon2.rank - mon1.rank;
			}
			return mon2.level - mon1.level;
		});
	}
	
	//HPソート
	private static void HpSortStockList()
	{
		// hitpoint descending first, then the rank, monsterID, level and no tail.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.hitpoint == mon2.hitpoint)
			{
				if(mon1.rank == mon2.rank)
				{
					if (mon1.monsterID == mon2.monsterID)
					{
						if (mon1.level == mon2.level)
						{
							return mon1.no - mon2.no;
						}
						return mon2.level - mon1.level;
					}
					return mon2.monsterID - mon1.monsterID;
				}
				return mon2.rank - mon1.rank;
			}
			return mon2.hitpoint- mon1.hitpoint;			
		});
	}
	
	// attackソート
	private static void AtkSortStockList()
	{
		// atkpoint descending first, then the same tail.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.atkpoint == mon2.atkpoint)
			{
				if(mon1.rank == mon2.rank)
				{
					if (mon1.monsterID == mon2.monsterID)
					{
						if (mon1.level == mon2.level)
						{
							return mon1.no - mon2.no;
						}
						return mon2.level - mon1.level;
					}
					return mon2.monsterID - mon1.monsterID;
				}
				return mon2.rank - mon1.rank;
			}
			return mon2.atkpoint- mon1.atkpoint;
		});
	}
	
	// コストソート
	private static void CostSortStockList()
	{
		// cost descending first, then the same tail.
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		                    {
			if(mon1.cost == mon2.cost)
			{
				if(mon1.rank == mon2.rank)
				{
					if (mon1.monsterID == mon2.monsterID)
					{
						if (mon1.level == mon2.level)
						{
							return mon1.no - mon2.no;
						}
						return mon2.level - mon1.level;
					}
					return mon2.monsterID - mon1.monsterID;
				}
				return mon2.rank - mon1.rank;
			}
			return mon2.cost- mon1.cost;
		});
	}


	// スキルソート
	private static void SkillSortStockList()
	{
		my_monsterlist.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		{
			return mon1.monsterID - mon2.monsterID;
		});
	}

	/*---------------------------------------
		Sort End
	---------------------------------------*/

	// スレッド用アクセッサ
	public static List<CharacterParameter> GetMonsterList()
	{
		// Returns the live box, not a copy.
		return my_monsterlist;
	}
	// スレッド用アクセッサ
	public static int GetMonsterListEmptyAmount()
	{
		// Free box slots; negative when the box holds more than MaxMonster, e.g. 32 monsters with
		// MaxMonster 30 gives -2.
		return MaxMonster - my_monsterlist.Count;
	}

	public static List<CharacterParameter> GetPostDBMonsterList()
	{
	
		// A new list sorted by no, holding the same CharacterParameter objects as the box, so the
		// box keeps its current sort order.
		List<CharacterParameter> PostMonsterList = new List<CharacterParameter>();
		for (int i=0; i< my_monsterlist.Count; i++)
		{
			PostMonsterList.Add(my_monsterlist[i]);		
		}
		
		PostMonsterList.Sort(delegate(CharacterParameter mon1, CharacterParameter mon2)
		{
			if(mon1.no == mon2.no)
			{
				return mon1.monsterID - mon2.monsterID;
			}
			return mon1.no - mon2.no;
		});
		
		return PostMonsterList;
		
		
		
	}
	
	public static void SetMonsterList(List<CharacterParameter> list)
	{
		// Replaces the box and writes no = index into each passed object, so the caller's order
		// becomes the no order.
		my_monsterlist.Clear();
		
		for (int i=0; i<list.Count; i++)
		{
			list[i].no = i;
			my_monsterlist.Add(list[i]);
		}
	}
	
	
	/// <summary>
	/// ゲーム進捗関連
	/// </summary>
	/// <param name="stageID">stageID</param>
	/// <param name="mapID">mapID</param>
	public static void SetStageProgress(int stageID, int mapID)
	{
		// Negative ids are clamped to 0.
		if (stageID < 0) 
		{
			stageID = 0;
		}
		
		if (mapID < 0) 
		{
			mapID = 0;
		}
		
		stageProgress = stageID;
		areaProgress = mapID;
	}
	public static int GetStageProgress()
	{
		return stageProgress;
	}
	public static int GetAreaProgress()
	{
		return areaProgress;
	}
	public static void GetStageProgress(ref int stageID, ref int mapID)
	{
		stageID = stageProgress;
		mapID = areaProgress;
	}
	
	public static void GetDispStage(ref int stageID, ref int mapID)
	{
		// When the stored stage has no areas, shows the last area of the previous stage instead.
		int dispStage = stageProgress;
		int dispArea = areaProgress;
		AreaData areaData = new AreaData(dispStage);
		if (areaData.AreaNum <= 0)
		{
			dispStage--;
			AreaData areaData2 = new AreaData(dispStage);
			dispArea = areaData2.AreaNum - 1;
		}
		
		stageID = dispStage;
		mapID = dispArea;
	}
	
	public static int GetDispAreaNum(int stageID)
	{
		// Earlier stages show all their areas; the frontier stage shows areas up to and including
		// areaProgress.
		if (stageID < stageProgress)
		{
			return AreaData.GetAreaCount(stageID);
		}
		return (areaProgress + 1);
	}
	
	public static void SetStageSelect(int stageID, int mapID)
	{
		stageSelect = stageID;
		areaSelect = mapID;
	}
	public static int GetStageSelect()
	{
		return stageSelect;
	}
	public static int GetAreaSelect()
	{
		return areaSelect;
	}
	public static void GetStageSelect(ref int stageID, ref int mapID)
	{
		stageID = stageSelect;
		mapID = areaSelect;
	}
	public static int NextStage()
	{
		// Advances progress after the selected area is cleared and returns 1 only when that
		// finished the frontier stage. Stages at or above Macros.EVENT_SERIAL_NUM, earlier stages
		// and non-frontier areas return 0 without change.
		IsStageClear = false;
		if (Macros.EVENT_SERIAL_NUM <= stageSelect)
		{
			Debug.Log("Clear Event");
			return 0;
		}
		
		if (stageSelect < stageProgress)
		{
			return 0;
		}
		
		// Example: progress at stage 2 area 3 with four areas in stage 2; clearing area 3 raises
		// areaProgress to 4, which reaches AreaNum, so progress moves to stage 3 area 0 and the
		// method returns 1.
		if (areaSelect == areaProgress)
		{
			areaProgress++;
			AreaData areaData = new AreaData(stageSelect);
			if (areaData.AreaNum <= areaProgress)
			{
				stageProgress++;
				areaProgress = 0;
				IsStageClear = true;
				return 1;
			}
		}
		
		return 0;
	}


	// パーティを持っているか？
	public static bool GetCreatedParty()
	{
		return CreatedParty;
	}


	//
	// Func
	//
	
	// ランダムのInt値を生成
	public static int RandomInt()
	{	

		// Unity's integer Range excludes the upper bound, so offsets fall in 12345 to 1234566.
		int random = UnityEngine.Random.Range(12345 , 1234567);
		return random;
	}
	
	// 通常の入り方はこちら
	private static void AddMyMonsterList( CharacterParameter addParam )
	{		
        // Null entries and the -1 placeholder id are ignored.
        if (null == addParam || addParam.monsterID == -1)
        {
			return;
        }
		
		// A -1 no gets the current count, which places it after every existing entry in no order.
		if (addParam.no == -1)
		{
			// 入れる前に検査
			addParam.no = my_monsterlist.Count;
		}

				
		my_monsterlist.Add(addParam);
		// Renumbering after each add keeps no values contiguous.
		ReRegistationUniqueID();
		 
	}

	public static void AllClearMyMonsterList()
	{
		my_monsterlist.Clear();
	}
	
	
	// 友達申請情報登録
	public static void RegistToTakeFriend(int ID , int State)
	{
		// Stores a pending friend request id and state for GetToTakeFriend to read back.
		ToTakeFriendID = ID;
		ToTakeFriendState = State;
	}
	
	
	// 友達申請情報の取得
	public static void GetToTakeFriend(ref int ID , ref int State)
	{
		ID = ToTakeFriendID;
		State = ToTakeFriendState;
	}
	
	/// <summary>
	/// Stores the requester's monster, level and name for GetToTakeFriendData.
	/// </summary>
	public static void RegistToTakeFriendData(int monsterID, int userLv, string name)
	{
		ToTakeMonsterID = monsterID;
		ToTakeUserLv = userLv;
		ToTakeName = name;
	}
	
	public static void GetToTakeFriendData(ref int monsterID, ref int userLv, ref string name)
	{
		monsterID = ToTakeMonsterID;
		userLv = ToTakeUserLv;
		name = ToTakeName;
	}


	// 「[[] , [] , [] , []]」型の文字列を渡し、
	// 「[ { , , , } , { , , , } , { , , , } , { , , , }]」型に変換する
	public static List<int[]> ConvertIntArrayList(string str)
	{
		// モンスター所持情報もしくはパーティ情報の文字列
		char[] ListData = str.ToCharArray();
	
		// リストインスタンス生成
		List<int[]> tempList = new List<int[]>();
		// Parses ';'-terminated records of ','-separated integers into one int array per record.
		// Example: "0,29,20;1,30,25;" gives [0,29,20] and [1,30,25]. Empty numbers are skipped, so
		// "1,,2" gives [1,2], empty records are not added, and an empty string gives an empty
		// list. Every other character is collected and passed to Int32.Parse.
		List<int> tempUnitList = new List<int>(); // tempListに加えるTemporaryList
		
		System.Text.StringBuilder TempInt = new System.Text.StringBuilder();

		for(int i=0; i<ListData.Length; i++)
		{
			if(ListData[i].Equals( ';' ))
			{
				if(TempInt.Length > 0)
				{
					int addData = Int32.Parse(TempInt.ToString());
					tempUnitList.Add (addData);
					TempInt.Remove(0, TempInt.Length);
				}
				
				if(tempUnitList.Count > 0)
				{
					tempList.Add(tempUnitList.ToArray());
					tempUnitList.Clear();
				}
			} 
			else if(ListData[i].Equals( ',' ))
			{
				if(TempInt.Length > 0)
				{
					int addData = Int32.Parse(TempInt.ToString());
					tempUnitList.Add (addData);
					TempInt.Remove(0, TempInt.Length);
				}
			} 
			else
			{
				// それ以外は数字ユニットNo追加
				TempInt.Append(ListData[i]);
			}
		}

		// ここまで行くと、コメたのデータがないパターンもあり得る
		if(TempInt.Length > 0)
		{
			// A last record without a closing ';' is still added here, e.g. "5,6" yields [5,6].
			int addData = Int32.Parse(TempInt.ToString());
			tempUnitList.Add (addData);
			TempInt.Remove(0, TempInt.Length);
		}

		// 空でないか確認
		if(tempUnitList.Count > 0)
		{
			tempList.Add(tempUnitList.ToArray());
			tempUnitList.Clear();
		}
		
		Debug.Log("data : " + str + ", count : " + tempList.Count);

		return tempList;
	}

	// 「[[] , [] , [] , []]」型の文字列を渡し、
	// 「[{,,,},{,,,},{,,,},{,,,}]」型に変換する
	public static List<int> ConvertIntArrayListOne(string str)
	{
		// Input must be digits separated by single commas, since every element goes to int.Parse.
		// Example: "3,7,9" gives [3,7,9].
		List<int> list = new List<int>();
		
		string[] split = str.Split(new char[]{','});
		
		foreach(string data in split)
		{
			list.Add( int.Parse(data) );
		}
		
		return list;
	}



	// モンスター情報登録
	// UnitのIDがモンスターBOXのno、とはならない。
	// モンスターBOXのなかを確認して、適切なものを探し登録
	public static void MonsterDataTransformation(List<int[]> UnitList)
	{

		// Replaces the box from parsed records, using each record's no field; AddMyMonsterList
		// then compacts the numbers while keeping their order. Marks the party as created.
		AllClearMyMonsterList();
		
		for (int i = 0; i < UnitList.Count; i++)
		{			
			// arrayの確認
			int[] arrayUnit = UnitList[i];			
			int getIndex = arrayUnit[(int) MonsterListGetIndex.MonsterNo];

			int     lv = arrayUnit[(int) MonsterListGetIndex.Lv];
			int unitID = arrayUnit[(int) MonsterListGetIndex.MonsterID];
			int     ex = arrayUnit[(int) MonsterListGetIndex.Exp];
			int addSkillLv = arrayUnit[(int) MonsterListGetIndex.SkilLv];

			// Skill level is set after construction; the favorite field is not read here, unlike
			// ReRegistationMonsterBoxFromAPI.
			CharacterParameter param = new CharacterParameter(unitID, lv, ex);
			// ユニット化が終わったので再登録
			param.no = getIndex;
			// ここで情報を追加
			param.skillActive.Level = addSkillLv;

			AddMyMonsterList(param);
		}
		
		CreatedParty = true;
	}

	// モンスター情報登録
	// UnitのIDがモンスターBOXのno、とはならない。
	// モンスターBOXのなかを確認して、適切なものを探し登録
	public static void MemberDataTransformation(List<int[]> UnitList, int deckID)
	{
		// Creates the party if missing and clears only the given deck. Record i fills slot i, and
		// its no is used as a direct index into the box; an out-of-range no puts a placeholder
		// with monster id -1 in that slot.
		if(myParty == null)
		{
			myParty = new PartyUnits ();
		}
		myParty.AllClear(deckID);
		
		for (int i = 0; i < UnitList.Count; i++)
		{			
			// arrayの確認
			int[] arrayUnit = UnitList[i];			
			int selfNo = arrayUnit[(int) MonsterListGetIndex.MonsterNo];
			Debug.Log ("selfNo : " + selfNo);
			// モンスターのno検査に入る
			// でもunitIDとして送られてきてるケース見つかった
			if(0 <= selfNo && selfNo < my_monsterlist.Count)
			{                
                myParty.ChangeMonster(my_monsterlist[selfNo] , i, deckID);
            }
			else
			{
				CharacterParameter tp = new CharacterParameter(-1 , 1);
				myParty.ChangeMonster(tp, i, deckID);
			}
		}
		
		CreatedParty = true;
		
	}

	public static void ReRegistationMonsterBoxFromAPI(string ServerParam)
	{
        Debug.Log("ReRegistationMonsterBoxFromAPI() ::  " + ServerParam);
		// Replaces the box from the server string, then replays any deck and leader strings held
		// in KeepAPIReRegistation because they named box numbers that were not loaded yet. Both
		// held sets are reset afterwards.
		FixCost();
		AllClearMyMonsterList();
		List<int[]> UnitList = ConvertIntArrayList(ServerParam);
        Debug.Log(ServerParam);
        for (int i = 0; i < UnitList.Count; i++)
        {			
            // arrayの確認
            int[] arrayUnit = UnitList[i];			
            int getIndex = arrayUnit[(int) MonsterListGetIndex.MonsterNo];
            int     lv = arrayUnit[(int) MonsterListGetIndex.Lv];
            int unitID = arrayUnit[(int) MonsterListGetIndex.MonsterID];
            int     ex = arrayUnit[(int) MonsterListGetIndex.Exp];
            int addSkillLv = arrayUnit[(int)MonsterListGetIndex.SkilLv];
            int favorite = 0;
            // Records too short to hold the favorite field count as not favorite.
            if (arrayUnit.Length > (int)MonsterListGetIndex.Favorite)
                favorite = arrayUnit[(int)MonsterListGetIndex.Favorite];

            CharacterParameter param = new CharacterParameter(unitID, lv, ex);  
            param.no = getIndex;
            if (favorite == 1)
                param.SetFavorite(true);
            else
                param.SetFavorite(false);
            param.skillActive.Level = addSkillLv;
            AddMyMonsterList(param);            
        }
        ReRegistationedMonsterBox = true;

        // モンスターBOX登録が最初にきているので、
        // 保留していたパーティ情報をここで登録する
        for (int i = 0; i < 5; i++)
        {
            // Decks held by ReRegistationPartyMemberFromAPI have flag 1; each is replayed into its
            // own deck index.
            if (KeepAPIReRegistation.KeepPartyStringFlag[i] == 1)
            {
                ReRegistationPartyMemberFromAPI(KeepAPIReRegistation.KeepPartyString[i], i);
            }
        }
        
        if (KeepAPIReRegistation.KeepLeaderStringFlag == 1)
        {
            ReRegistationLeaderFromAPI(KeepAPIReRegistation.KeepLeaderString);
        }
        KeepAPIReRegistation.ResetKeepParty();
        KeepAPIReRegistation.ResetKeepLeader();
		CreatedParty = true;
	}
	
	
	public static void ReRegistationPartyMemberFromAPI(string ServerParam, int deckID)
	{
		// Sorts the box by no so lookups see a stable order, then restores SortType at the end. A
		// record whose no is beyond the box holds the whole string in KeepAPIReRegistation for
		// that deck and stops; a negative no leaves its slot cleared.
		List<int[]> UnitList = ConvertIntArrayList(ServerParam);
        Debug.Log(ServerParam);
		if(myParty == null)
		{
			myParty = new PartyUnits ();
		}
		myParty.AllClear(deckID);
        FixCost();
		MonsterListSort(0);
		for (int i = 0; i < UnitList.Count; i++)
		{			
			// arrayの確認
			int[] arrayUnit = UnitList[i];			
			int selfNo = arrayUnit[(int) MonsterListGetIndex.MonsterNo];
			// モンスターのno検査に入る
			// 一覧の整理番号で検索
			if(0 <= selfNo)
			{
				// Matches on the no field across the whole box, so the slot receives the monster
				// with that no wherever the sort placed it.
				if(selfNo < my_monsterlist.Count)
				{
					for (int j = 0; j < my_monsterlist.Count; j++) 
					{
						if (my_monsterlist[j].no == selfNo) 
						{
							myParty.ChangeMonster(my_monsterlist[j] , i, deckID);
						}	
					}
				}
				else
				{
					// The break leaves later slots empty until ReRegistationMonsterBoxFromAPI
					// replays the string.
					KeepAPIReRegistation.KeepingPartyString(ServerParam, deckID);
					break;
				}
			}
		}
		MonsterListSort((int) SortType);
		CreatedParty = true;
		// Set false here; ReRegistationMonsterBoxFromAPI sets it true again.
		ReRegistationedMonsterBox = false;
	}


	public static void ReRegistationLeaderFromAPI(string ServerParam)
	{
		// Reads only the first record's no and puts that monster in slot 0 with deck argument -1.
		// A no beyond the box holds the string for ReRegistationMonsterBoxFromAPI. After the sort
		// by no and contiguous renumbering, no equals list index, which the direct indexing below
		// relies on.
		List<int[]> UnitList = ConvertIntArrayList(ServerParam);
        Debug.Log(ServerParam);
        FixCost();
		MonsterListSort(0);
        int[] arrayUnit = UnitList[0];
        int selfNo = arrayUnit[(int)MonsterListGetIndex.MonsterNo];
        // モンスターのno検査に入る
        // リーダー未設定だと「-1」が送られてくるので「0」に変更する(API側の変更対応前の対策)
        if (selfNo == -1)
        {
            selfNo = 0;
        }
        // 一覧の整理番号で検索
        if (selfNo < my_monsterlist.Count)
        {
            myParty.ChangeMonster(my_monsterlist[selfNo], 0, -1);
        }
        else
        {
            KeepAPIReRegistation.KeepingLeaderString(ServerParam);
        }
        		
		MonsterListSort((int) SortType);
		CreatedParty = true;
	}
	
	// リスト情報を「[],[],[],[]」型に変換する
	public static string IntListString(List<int> list)
	{
		// Joins with commas and no trailing comma; an empty list gives an empty string. Example:
		// [3,7,9] gives "3,7,9".
		int i;
		string temp = string.Empty;

		for (i=0; i<list.Count; i++)
		{
			temp += list[i].ToString() ;
			if(i < list.Count - 1)
				temp += ",";
		}

		return temp;
	}
	
	// モンスター所持BOXを送信用文字列に変換する
	public static string CreateCharacterListString(List<CharacterParameter> list)
	{
		// Copies the list to an array and uses the array overload.
		return CreateCharacterListString(list.ToArray());
	}
	
	// 所持モンスター情報を文字列にする
	public static string CreateCharacterListString(CharacterParameter[] list)
	{
		// Writes eight comma-separated fields per monster, each record closed by ';' including the
		// last: no, monsterID, level, exp, two zero fields, skill level and favorite as 1 or 0.
		// Example: no 0, id 29, level 20, exp 0, skill 1, not favorite gives "0,29,20,0,0,0,1,0;".
		// The result parses back through ConvertIntArrayList.
		string data = string.Empty;
		
		for(int i = 0; i < list.Length; i++)
		{			
			data += list[i].no.ToString() + ",";			// no
			data += list[i].monsterID.ToString() + ",";		// monsterID
			data += list[i].level.ToString() + ",";			// Lv
			data += list[i].exp + ","; 						// 経験値
			// 本来はHP、ATK情報だが、現在増加値を使用していないため、ダミー値を送信しておく。
			data += "0,";										// hp
			data += "0,";										// atk
			data += list[i].skillActive.Level + ",";		// SkillLv
			int favorite = 0;
			if (list[i].favorite )
			{
				favorite = 1;
			}
			data += favorite + ";";
		}
		
		return data;
	}
	
	// モンスター所持情報を文字列にする
	public static string CreateCharacterListString(CharacterParameter param)
	{
		// Same record layout as the array overload, for a single monster.
		string data = string.Empty;
		data += param.no.ToString() + ",";			// no
		data += param.monsterID.ToString() + ",";		// monsterID
		data += param.level.ToString() + ",";			// Lv
		data += param.exp + ","; 						// 経験値
		// 本来はHP、ATK情報だが、現在増加値を使用していないため、ダミー値を送信しておく。
		data += "0,";										// hp
		data += "0,";										// atk
		data += param.skillActive.Level + ",";		// SkillLv
		int favorite = 0;
		if (param.favorite )
		{
			favorite = 1;
		}
		data += favorite + ";";
		
		return data;
	}

	// 図鑑情報をコンマ区切りの文字列にする
	public static string CreatePictureBookString()
	{
		// Same join as IntListString, applied to the picture book.
		string data = string.Empty;

		for (int i = 0; i < myPictureBookList.Count; i++)
		{
			data += myPictureBookList[i].ToString();
			if (i < myPictureBookList.Count - 1)
				data += ",";
		}

		return data;
	}
	
	public static bool JsonDecodeSimple(string json)
	{
		// Returns false as soon as a token equal to "error_text" is followed by a non-empty value,
		// otherwise true after reading the whole input; any token with that text triggers the
		// check.
		JsonReader reader = new JsonReader(json);
		while( reader.Read() )
		{
			string val = ((reader.Value != null) ? reader.Value.ToString() : string.Empty);
			if (val.Equals("error_text") )
			{
				reader.Read();
				if (!string.IsNullOrEmpty(reader.Value.ToString()))
				{
					return false;
				}
			}
		}
		
		return true;
	}
	
	public static bool ConnectEndCommon(bool result , object notice , Func<string, bool> jsonDecodeAction)
	{
		// Returns true only when result is true, notice is a WWW with an empty error, and
		// jsonDecodeAction accepts its text; every other path returns false.
		if(!result	|| notice == null)
		{
			return false;
		}
        
		WWW www = notice as WWW;
		if(www != null)
		{
			Debug.Log(www.text);
			// エラーが帰ってこなかったら
			if(string.IsNullOrEmpty(www.error))
			{
				if(!jsonDecodeAction(www.text))
				{
					//乱数列解析失敗
					return false;
				}
			}
			else
			{
				//投稿失敗エラー
				return false;
			}
		}
		else
		{
			//このへんもエラー
			return false;
		}
		
		return true;
	}
	
	// foreachのネストや`delegate`がキツいので、
	// ここでまとめて計算
	public static void SetProgressingAreaIDAndConversion(int newAreaID)
	{
		// Finds which stage and area hold the given area id, scanning stages from 0 upward, and
		// stores them as progress. If the id is never found, the scan stops at the first stage
		// with no areas and sets progress to that stage, area 0.
		for (int progress = 0;; progress++)
		{
			AreaData areaData = new AreaData(progress);
			if (areaData.AreaNum <= 0)
			{
				SetStageProgress(progress, 0);
				break;
			}
			
			for (int progression = 0; progression < areaData.AreaNum; progression++)
			{
				int getID = areaData.GetAreaID(progression);
				if (newAreaID == getID)
				{
					SetStageProgress(progress, progression);

					return;
				}
			}
		}
	}
	
	
	public static int GetConversionProgressingAreaID()
	{
		// Inverse of SetProgressingAreaIDAndConversion: returns the area id at the stored
		// progress. When that lookup gives -1, it returns the last area id of the previous stage
		// plus one.
		int progressionID = 0;
		AreaData areaData = new AreaData(GetStageProgress());
		progressionID = areaData.GetAreaID(GetAreaProgress());
		if (progressionID == -1)
		//最終エリアに行ったら、最後に選んだエリアの次のエリアが足りないので補う
		{
			int progress = GetStageProgress();
			progress--;
			AreaData areaData2 = new AreaData(progress);
			progressionID = areaData2.GetAreaID(areaData2.AreaNum - 1);
			progressionID++;
		}
		return progressionID;
	}

	
	public static bool CheckBoxFromServer(string jsontext, List<CharacterParameter> sendlist, string funcName = "")
	{
		// Compares the server text with a fresh serialization of sendlist, so it matches only if
		// the server echoes the exact CreateCharacterListString layout and order.
		if(jsontext == CreateCharacterListString(sendlist))
		{
			return true;
		}
		
		Debug.Log("CheckBoxFromServer was called by " + funcName);
		Debug.Log("Send data isn't same data from api.");
		
		return false;
	}
	
	// コンマ区切りの文字列を作る
	public static string CreateCommaSplitString(List<int> list)
	{
		// Same output as IntListString: commas between ids, none at the end.
		string str = string.Empty;

		for(int i = 0; i < list.Count; i++)
		{
			int data = list[i];		
			str += data.ToString();
			
			if(i != list.Count - 1)
			{
				str += ",";
			}
		}
		
		return str;
	}
	

    /// <summary>
    /// ここに渡された用要素を元にユーザーデータを代入する
    /// </summary>
    /// <param name="userDic"></param>
    public static void SetUserDataWithDictonary(Dictionary<string, object> userDic , bool isTitle = false)
    {
        // Applies each key present and leaves the rest untouched, then saves through SaveUser
        // unless isTitle is true. Order matters: monster_list_have is handled before the deck and
        // leader keys so they can resolve box numbers.
        if (userDic.ContainsKey("user_id"))
        {
            //UserData用
            UserID = uint.Parse(userDic["user_id"].ToString());
            //SavePlayer用
            SaveUser.UserId = UserID.ToString();
            
        }
        if (userDic.ContainsKey("user_type"))
        {
            selectPartnerElement = int.Parse(userDic["user_type"].ToString());
        }
        if (userDic.ContainsKey("user_name"))
        {
            PlayerName = userDic["user_name"].ToString();
        }
        if (userDic.ContainsKey("lv"))
        {
            // Level is written without refreshing Cost or next-level targets here; FixCost runs
            // when the box or decks load below.
            Level = int.Parse(userDic["lv"].ToString());
        }
        if (userDic.ContainsKey("exp"))
        {
            Exp = int.Parse(userDic["exp"].ToString());
        }
        if (userDic.ContainsKey("max_stamina"))
        {
            MaxStamina = int.Parse(userDic["max_stamina"].ToString());
        }       
        if (userDic.ContainsKey("money"))
        {
            Money = long.Parse(userDic["money"].ToString());
        }
        
        // Unparsable area ids are ignored.
        if (userDic.ContainsKey("area_id"))
        {
            int area_id = 0;
            bool res = int.TryParse(userDic["area_id"].ToString(), out area_id);
            if (res == true)
            {
                SetProgressingAreaIDAndConversion(area_id);
            }
        }
        
        if (userDic.ContainsKey("crystals"))
        {
            CrystalPay = long.Parse(userDic["crystals"].ToString());
        }       
        if (userDic.ContainsKey("crystals_free"))
        {
            CrystalFree = long.Parse(userDic["crystals_free"].ToString());
        }
        if (userDic.ContainsKey("max_monsters"))
        {
            MaxMonster = int.Parse(userDic["max_monsters"].ToString());
        }
        // Replaces the whole box and replays held deck strings before the deck keys below run.
        if (userDic.ContainsKey("monster_list_have"))
        {
            ReRegistationMonsterBoxFromAPI(userDic["monster_list_have"].ToString());
        }
        
        if (userDic.ContainsKey("use_deck"))
        {
            int deckID = int.Parse(userDic["use_deck"].ToString());
            
            // The server deck number runs 1 to 5; anything else falls back to 1, stored as index 0
            // to 4.
            if (deckID < 1 || deckID > 5) { deckID = 1; }
            
            if (myParty == null)
            {
                myParty = new PartyUnits();
            }
            myParty.deckIndex = deckID - 1;
        }
        // Each deck key rebuilds only its own deck; a deck naming a box number not yet loaded is
        // held in KeepAPIReRegistation.
        if (userDic.ContainsKey("deck1"))
        {
            ReRegistationPartyMemberFromAPI(userDic["deck1"].ToString(), 0);
        }
        if (userDic.ContainsKey("deck2"))
        {
            ReRegistationPartyMemberFromAPI(userDic["deck2"].ToString(), 1);
        }
        if (userDic.ContainsKey("deck3"))
        {
            ReRegistationPartyMemberFromAPI(userDic["deck3"].ToString(), 2);
        }
        if (userDic.ContainsKey("deck4"))
        {
            ReRegistationPartyMemberFromAPI(userDic["deck4"].ToString(), 3);
        }
        if (userDic.ContainsKey("deck5"))
        {
            ReRegistationPartyMemberFromAPI(userDic["deck5"].ToString(), 4);
        }
        if (userDic.ContainsKey("leader_monster"))
        {
            ReRegistationLeaderFromAPI(userDic["leader_monster"].ToString());
        }
        if (userDic.ContainsKey("monster_list_picture_books"))
        {
            // Takes only the first record, so the ids must arrive as one comma-separated run.
            int[] addPictureNos = ConvertIntArrayList(userDic["monster_list_picture_books"].ToString())[0];
            myPictureBookList.Clear();
            for (int i = 0; i < addPictureNos.Length; i++)
            {
                myPictureBookList.Add(addPictureNos[i]);
            }
        }
        
        if (userDic.ContainsKey("max_friends"))
        {
            // The MaxFriend getter adds AddFriendSum, so it is taken off here to keep the total
            // equal to max_friends. The max_friends_add sent with it is taken first.
            if (userDic.ContainsKey("max_friends_add")) AddFriendSum = int.Parse(userDic["max_friends_add"].ToString());
            MaxFriend = int.Parse(userDic["max_friends"].ToString()) - AddFriendSum;
        }
        if (userDic.ContainsKey("max_friends_add"))
        {
            // Example: 12 added friends gives MaxAddFriendList 2 by integer division.
            int addSum = int.Parse(userDic["max_friends_add"].ToString());
            AddFriendSum = addSum;
            //パーティーに入れられる最大友達フレンド数＝追加フレンド数合計÷５
            MaxAddFriendList = addSum / 5;
        }
        if (userDic.ContainsKey("friend_points"))
        {
            FriendPoint = long.Parse(userDic["friend_points"].ToString());
        }
        
        // The parsed id is also written back to SaveUser as text.
        if (userDic.ContainsKey("game_id"))
        {
            PlayerID = ulong.Parse(userDic["game_id"].ToString());
            //SavePlayer用
            SaveUser.PlayerId = PlayerID.ToString();
        }
        
        if (userDic.ContainsKey("zodiac_sign"))
        {
            PlayerConstellation = int.Parse(userDic["zodiac_sign"].ToString());
        }

        if (userDic.ContainsKey("id"))
        {
            TutorialID = long.Parse(userDic["id"].ToString());
            SaveUser.TutorialId = TutorialID.ToString();
        }
        
        if (userDic.ContainsKey("app_type"))
        {

        }
        if (userDic.ContainsKey("app_version"))
        {

        }
        
        if (userDic.ContainsKey("tutorial_num"))
        {
            TutorialNum = long.Parse(userDic["tutorial_num"].ToString());  // tutorial status
        }
        if (userDic.ContainsKey("tutorial_text"))
        {
            TutorialText = userDic["tutorial_text"].ToString();
        }
        
        // The save runs only when a SaveUser instance exists and the call is not from the title
        // flow.
        if (SaveUser.Single != null && !isTitle)
        {
            SaveUser.Single.Save();
        }

    }

    /// <summary>
    /// Sets Cost from table row Level - 1; does nothing while the level table is not loaded.
    /// </summary>
    public static void FixCost()
    {
        if (TableUserLevel.single != null)
        {
            bool tmp = false;
            UserData.Cost = TableUserLevel.single.GetIntValue("MaxCost", UserData.Level - 1, ref tmp);
        }
    }


    public static void ReRegistationAreaRecordFromAPI(int RefrectionType, string ServerString)
    {
        // Replaces the normal list (type 0) or the event list (any other type) from
        // "areaID,flags;" records. Each flags value is read as a decimal number whose digits fill
        // GetFlag from the last slot backwards, any non-zero digit becoming 1. Records with fewer
        // than two fields or unparsable numbers are dropped, and the result is sorted by AreaID.
        if (RefrectionType == 0)
        {
            AreaRecord.Clear();
        }
        else
        {
            EventAreaRecord.Clear();
        }

        string[] ServerStringSplit = ServerString.Split(';');
        for(int i = 0; i < ServerStringSplit.Length; i++)
        {
            bool isBadResult = false;
            string[] RecordSplit = ServerStringSplit[i].Split(',');

            if (RecordSplit.Length >= 2)
            {
                AreaRecord TempRecord = new AreaRecord();

                int AreaIDResult = 0;
                bool isParseAreaID = int.TryParse(RecordSplit[0], out AreaIDResult);
                if (isParseAreaID == true)
                {
                    TempRecord.AreaID = AreaIDResult;
                }
                else
                {
                    isBadResult = true;
                }

                int GetFlagResult = 0;
                bool isParseBitConv = int.TryParse(RecordSplit[1], out GetFlagResult);
                if (isParseBitConv == true)
                {
                    // Example with three flag slots: "011" parses to 11, filling slots 2, 1, 0
                    // with 1, 1, 0; leading zeros lost in parsing come back as 0 because missing
                    // digits read as 0.
                    for (int k = TempRecord.GetFlag.Length - 1 ; k >= 0 ; k--)
                    {
                        int digit1 = GetFlagResult % 10;
                        
                        if (digit1 != 0)
                        {
                            digit1 = 1;
                        }

                        TempRecord.GetFlag[k] = digit1;

                        GetFlagResult /= 10;
                    }
                }
                else
                {
                    isBadResult = true;
                }

                if (isBadResult == false)
                {
                    if (RefrectionType == 0)
                    {
                        AreaRecord.Add(TempRecord);
                    }
                    else
                    {
                        EventAreaRecord.Add(TempRecord);
                    }
                }
            }
        }

        if (RefrectionType == 0)
        {
            AreaRecord.Sort(delegate(AreaRecord rec1, AreaRecord rec2)
            {
                return rec1.AreaID - rec2.AreaID;
            });
        }
        else
        {
            EventAreaRecord.Sort(delegate(AreaRecord rec1, AreaRecord rec2)
            {
                return rec1.AreaID - rec2.AreaID;
            });
        }
    }

    /// <summary>
    /// Writes the inverse format, one "areaID,flags;" record per entry with each flag as a digit,
    /// which ReRegistationAreaRecordFromAPI reads back.
    /// </summary>
    public static string GetAreaRecordString(int RefrectionType)
    {
        string rtn = string.Empty;

        if (RefrectionType == 0)
        {
            for (int i = 0; i < AreaRecord.Count; i++)
            {
                rtn = rtn + AreaRecord[i].AreaID.ToString() + ",";
                for (int j = 0; j < AreaRecord[i].GetFlag.Length; j++)
                {
                    rtn = rtn + AreaRecord[i].GetFlag[j].ToString() ;
                }
                rtn = rtn + ";";
            }
        }
        else
        {
            for (int i = 0; i < EventAreaRecord.Count; i++)
            {
                rtn = rtn + EventAreaRecord[i].AreaID.ToString() + ",";
                for (int j = 0; j < EventAreaRecord[i].GetFlag.Length; j++)
                {
                    rtn = rtn + EventAreaRecord[i].GetFlag[j].ToString() ;
                }
                rtn = rtn + ";";
            }
        }

        return rtn;
    }

    public static AreaRecord GetAreaRecord(int RefrectionType , int AreaID)
    {
        // Returns a new AreaRecord filled by SetCopyAreaRecord from the first match; with no match
        // the fresh, unfilled record comes back, never null.
        AreaRecord rtn = new AreaRecord();

        if (RefrectionType == 0)
        {
            for (int i = 0; i < AreaRecord.Count; i++)
            {
                if (AreaRecord[i].AreaID == AreaID)
                {
                    rtn.SetCopyAreaRecord(AreaRecord[i]);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < EventAreaRecord.Count; i++)
            {
                if (EventAreaRecord[i].AreaID == AreaID)
                {
                    rtn.SetCopyAreaRecord(EventAreaRecord[i]);
                    break;
                }
            }
        }

        return rtn;
    }

    public static void SetAreaRecord(int RefrectionType , AreaRecord newData)
    {
        // Works on a copy of newData. An existing record with the same AreaID is updated through
        // UpdateGetFlag (the last one if several share it); otherwise the copy is added. The list
        // is re-sorted by AreaID either way.
        AreaRecord srcData = new AreaRecord();
        srcData.SetCopyAreaRecord(newData);

        if (RefrectionType == 0)
        {
            int FoundIndex = -1;
            for (int i = 0; i < AreaRecord.Count; i++)
            {
                if (AreaRecord[i].AreaID == srcData.AreaID)
                {
                    FoundIndex = i;
                }
            }
            if (FoundIndex == -1)
            {
                AreaRecord.Add(srcData);
            }
            else
            {
                AreaRecord[FoundIndex].UpdateGetFlag(srcData);
            }

            AreaRecord.Sort(delegate(AreaRecord rec1, AreaRecord rec2)
            {
                return rec1.AreaID - rec2.AreaID;
            });
        }
        else
        {
            int FoundIndex = -1;
            for (int i = 0; i < EventAreaRecord.Count; i++)
            {
                if (EventAreaRecord[i].AreaID == srcData.AreaID)
                {
                    FoundIndex = i;
                }
            }
            if (FoundIndex == -1)
            {
                EventAreaRecord.Add(srcData);
            }
            else
            {
                EventAreaRecord[FoundIndex].UpdateGetFlag(srcData);
            }

            EventAreaRecord.Sort(delegate(AreaRecord rec1, AreaRecord rec2)
            {
                return rec1.AreaID - rec2.AreaID;
            });

        }
    }
}
