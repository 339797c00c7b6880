//--------------------------------------------------
// 占い用マスターテーブルから読み込んだ情報を保持するクラス
//--------------------------------------------------
using UnityEngine;
using Constants;

/// <summary>
/// All data is held in static arrays, so every instance shares one result; Load fills them once and
/// the static getters read them by rank minus 1.
/// </summary>
public class DivinationLibrary : MonoBehaviour
{
	#region プロパティ
	/// <summary>
	/// Size of every array: one entry per rank, so valid ranks run from 1 to 12.
	/// </summary>
	private const int CONF_COUNT = 12;

	/// <summary>
	/// 星占いの結果
	/// </summary>
	private static int[] rankingID = null;

	// 文章
	private static string[] textDivination;
	private static string[] textAdvice;

	// 読み込み済みフラグ
	private static bool isLoad;
	#endregion

	/// <summary>
	/// フィールドで占いが解禁されているような、占いを取得したことがない状態の時も
	/// お知らせの星座のアイコンが正しく指定されるようにマスターテーブルだけから取得する
	/// </summary>
	#region 処理
	public void Load()
	{
		// 既に読み込んだ後では何もしない
		if( isLoad == true )
		{
			return;
		}
		// Set before the table is read, so later calls never retry, even when no row matched
		// today.
		isLoad = true;

		// 変数初期化
		rankingID = new int[CONF_COUNT];

		// 配列初期化
		textDivination = new string[CONF_COUNT];
		textAdvice = new string[CONF_COUNT];
		
		// 初期化
		for( int i = 0; i < CONF_COUNT; i++ )
		{
			int divID = i+1;
			// The default ranking puts constellation ID i+1 at rank i+1, for example rank 1 holds
			// ID 1, which GetConfSpriteName turns into Aries.
			rankingID[i] = divID;

			// その他
			textDivination[i] = "aaaaa";
			// These default texts remain if no table row matches today.
			textAdvice[i] = "bbbbb";
		}

		// 配列に値を入れる
		TableDivination tblDiv = null;
		// シングルトンのインスタンスが存在しているかをチェック
		tblDiv = TableDivination.Single;
		// When no table instance exists yet, TableGenerator adds a TableDivination component and
		// Single is read again.
		if(  tblDiv == null 	)
		{
			//TableGeneratorにコンポーネントを追加
			TableGenerator.single.GenerateTable<TableDivination>();
			tblDiv = TableDivination.Single;
		}

		int currDay, day;
		System.Collections.Hashtable param;
		System.DateTime time = System.DateTime.Today;
		// Only the day of the month is compared with each row's mID, so a row with mID 5 is used
		// on the 5th of any month.
		currDay = time.Day;
		foreach ( string key in tblDiv.getHash.Keys ) {
			// 占いデータの取り出し
			param = JsonTxtDecoder.GetTableFromID( key, tblDiv.getHash );
			// 指定のKeyに対応するデータが存在しなかったら
			if( param == null ) {
				// A missing row stops the whole scan, leaving the defaults in place.
				break;
			}
			day = int.Parse( param["mID"].ToString() );
			if( currDay == day )
			{
				for( int i = 0; i < CONF_COUNT; i++ )
				{
					// D2 zero-pads the rank: i = 0 gives "01" and the column m_confID_rank01,
					// while i = 11 gives "12".
					string index = string.Format( "{0:D2}", (i+1) );
					// rankingID[i] holds the 1-based constellation ID that sits at rank i+1.
					rankingID[i] = int.Parse( param["m_confID_rank" + index ].ToString() );
							
					// その他
					textDivination[i] = param["m_divstr_rank" + index ].ToString();
					textAdvice[i] = param["m_adv_rank" + index ].ToString();
				}
				// The first row whose day matches wins; later rows are not read.
				break;
			}
		}
	}
	#endregion

	#region rankからのスプライト依頼系
	/// <summary>
	/// ランクからスプライトを取ってくる（指定地域で現在開催状態にあるランキング基準
	/// </summary>
	/// <param name="rank">占いのランキング（現在開催状態にあるランキング基準</param>
	/// <returns></returns>
	public static string GetConfSpriteName( int rank )
	{
		// ランキングのIDが0以下の場合のエラー処理
		if( rank <= 0)
		{
			// Out-of-range ranks return an error text instead of a sprite name, rather than
			// throwing.
			return "rank ID min over!";
		}
		// ランキングのIDが12より大きい場合のエラー処理
		if( rank > CONF_COUNT )
		{
			return "rank ID max over!";
		}
		// Two conversions happen here: rank to rankingID[rank-1], then minus 1 for the 0-based
		// enum. For example, rank 3 with rankingID[2] = 5 gives enum 4, which maps back to id 5,
		// "Leo".
		return GetConfSpriteName( (SOLNERENDivination.CONSTELLATION)(rankingID[ rank-1 ]-1) );
	}

	/// <summary>
	/// 星座の種類からスプライトを取ってくる。
	/// </summary>
	/// <param name="consID">占いのランキング（文字列）</param>
	/// <returns></returns>
	public static string GetConfSpriteName( SOLNERENDivination.CONSTELLATION consID )
	{
		// The enum is 0-based, so adding 1 lines it up with cases 1 to 12; any other value returns
		// "ID over!".
		int id = (int)consID + 1;
		switch( id )
		{
		case 1:		return( "Aries" );			// 牡羊座
		case 2:		return( "Taurus" );			// 牡牛座
		case 3:		return( "Gemini" );			// 双子座
		case 4:		return( "Cancer" );			// 蟹座
		case 5:		return( "Leo" );			// 獅子座
		case 6:		return( "Virgo" );			// 乙女座
		case 7:		return( "Libra" );			// 天秤座
		case 8:		return( "Scorpio" );		// 蠍座
		case 9:		return( "Sagitarius" );		// 射手座
		case 10:	return( "Capricorn" );		// 山羊座
		case 11:	return( "Aquarius" );		// 水瓶座
		case 12:	return( "Pisces" );			// 魚座
		}
		//読み込み失敗
		return( "ID over!" );
	}
	#endregion

	#region rankからの文字列(名前含む）依頼系
	/// <summary>
	/// 星座の名前を返す
	/// </summary>
	/// <param name="consID">星座ID</param>
	/// <returns></returns>
	public static string GetConsNameText(SOLNERENDivination.CONSTELLATION consID )
	{
		// The name text is the same English key that is used as the sprite name.
		return GetConfSpriteName( consID );
	}

	/// <summary>
	/// ランキングの星座の情報を返す
	/// </summary>
	/// <param name="rank">ランキング</param>
	/// <returns></returns>
	public static string GetConsNameText(int rank )
	{
		return GetConfSpriteName( rank );
	}

	/// <summary>
	/// 星座の誕生日を返す
	/// </summary>
	/// <param name="consID">ランキング</param>
	/// <returns></returns>
	public static string GetConsBirthdayText( SOLNERENDivination.CONSTELLATION consID )
	{
		// 星座名をローカライズする
		string str = GetConfSpriteName( consID );
		// The constellation key is passed through Localization, so the result is whatever text
		// that key maps to.
		str = Localization.Localize( str );

		return str;
	}
	#endregion

   	#region 文字列からの文字意列依頼系
	/// <summary>
	/// ランキングから占いランク文字列を返す
	/// </summary>
	/// <param name="rank">ランキング</param>
	/// <returns></returns>
	public static string GetRankString(int rank )
	{
		// Stays null for any rank outside 1 to 12.
		string Str = null;
		switch( rank )
		{
		case 1:		Str = "1st";	break;
		case 2:		Str = "2nd";	break;
		case 3:		Str = "3rd";	break;
		case 4:		Str = "4th";	break;
		case 5:		Str = "5th";	break;
		case 6:		Str = "6th";	break;
		case 7:		Str = "7th";	break;
		case 8:		Str = "8th";	break;
		case 9:		Str = "9th";	break;
		case 10:	Str = "10th";	break;
		case 11:	Str = "11th";	break;
		case 12:	Str = "12th";	break;
		default:	break;
		}
		return Str;
	}

	/// <summary>
	/// 今日の全体運を返す
	/// </summary>
	/// <param name="rank">ランキング</param>
	/// <returns></returns>
	public static string GetTextDivination(int rank )
	{
		// ランキングのIDが0以下の場合のエラー処理
		if( rank <= 0)
		{
			return "rank ID min over!";
		}
		// ランキングのIDが12より大きい場合のエラー処理
		if( rank > CONF_COUNT )
		{
			return "rank ID max over!";
		}
		// 配列の要素は0〜11なので1を引く
		rank = rank - 1;
		
		// Returns the default text when Load found no row for today.
		return textDivination[rank];
	}

	/// <summary>
	/// 今日の全体運アドバイスを返す
	/// </summary>
	/// <param name="rank">ランキング</param>
	/// <returns></returns>
	public static string GetTextAdvice(int rank )
	{
		// ランキングのIDが0以下の場合のエラー処理
		if( rank <= 0)
		{
			return "rank ID min over!";
		}
		// ランキングのIDが12より大きい場合のエラー処理
		if( rank > CONF_COUNT )
		{
			return "rank ID max over";
		}
		// 配列の要素は0〜11なので1を引く
		rank = rank - 1;
		
		return textAdvice[rank];
	}

 	#endregion

	#region idからの依頼系
	/// <summary>
	/// 占い星座種類IDから占いランキングを返す
	/// </summary>
	/// <param name="consID">星座のタイプ</param>
	/// <returns></returns>
	public static int GetRank( int consID )
	{
		// ランキングのIDとして有限な範囲を確認
		if( (consID <= 0) || (consID > CONF_COUNT ) )
		{
			// 0 means out of range or not found; valid ranks start at 1.
			return 0;
		}
		// 見つかるか、配列の終わりまで見たら終了
		for( int i = 0; i < CONF_COUNT; i++ )
		{
			if( rankingID[i] == consID )
			{
				// Linear search that inverts rankingID: if consID 7 is stored at index 0, the
				// result is rank 1.
				return i+1;
			}
		}
		return 0;
	}
	#endregion
}
