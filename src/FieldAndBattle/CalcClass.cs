/*
 * Static helpers that map a rare rank to an egg picture number and an enemy graphic name to a size
 * ID of 0, 1 or 2.
 */
using UnityEngine;

namespace FieldAndBattle
{
	/*
	 *　フィールドの計算クラス
	 */
	public class CalcClass
	//--------------------------------------------------------
	// @breif : フィールド＆戦闘の計算
	//--------------------------------------------------------
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CalcClass(){}
	
		/// <summary>
		/// 卵の画像番号を取得する
		/// </summary>
		static public int GetEggGraphicNumber(int RareRank)
		{
			// The result is the rank plus one, minus one more for ranks above 3 and again for
			// ranks above 5. So ranks 3 and 4 both give 4, ranks 5 and 6 both give 5, and rank 7
			// gives 6.
			int m_PictureNumber = RareRank + 1;
			
			
			if(RareRank > 3){
				m_PictureNumber--;
			}
	
			if(RareRank > 5){
				m_PictureNumber--;
			}
	
			return m_PictureNumber;	
		}

		/// <summary>
		/// 敵の画像サイズIDを取得する
		/// </summary>
		static public int GetEnemyGraphicSizeID(string selfString)
		{
			int m_PictureNumber;

			// The first letter found, checked in the order S, M, L, decides the size. A name with
			// none of them gives 0, the same as S.
			if(selfString.IndexOf("S") >= 0){
				m_PictureNumber = 0;
			}else if(selfString.IndexOf("M") >= 0){
				m_PictureNumber = 1;
			}else if(selfString.IndexOf("L") >= 0){
				m_PictureNumber = 2;
			}else{
				m_PictureNumber = 0;
			}
			
			return m_PictureNumber;	
		}
	}
}
