/*
 * Fixed column positions for reading one unit's values out of an indexed party-info API row:
 * number, ID, level, experience, HP and attack growth, skill level and favorite flag, numbered 0
 * to 7.
 */
namespace Constants
{
        public class APIReturnIndexIDDefine{

		//パーティー情報取得
		public const int API_RETURN_INDEX_UNIT_NO		= 0; //ユニットナンバー
		public const int API_RETURN_INDEX_UNIT_ID		= 1; //ユニットID
		public const int API_RETURN_INDEX_UNIT_LV		= 2; //レベル
		public const int API_RETURN_INDEX_UNIT_EXP		= 3; //経験値
		public const int API_RETURN_INDEX_UNIT_UPHP		= 4; //HP
		public const int API_RETURN_INDEX_UNIT_UPATK	= 5; //Atk
		public const int API_RETURN_INDEX_UNIT_SKILL_LV	= 6; //スキルレベル
		/// <summary>
		/// Index 7 is the highest position listed, so any row read with these indexes needs at
		/// least eight entries.
		/// </summary>
		public const int API_RETURN_INDEX_UNIT_FAVOLITE	= 7; //お気に入り

	}
}
