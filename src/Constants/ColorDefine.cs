/*
 * Unity Color values built from 0–255 byte components divided by 255f, covering character frame
 * colors per element, drop icon tints, skill window text and default text colors. The element
 * frame colors carry the same bytes as the ColorCodeDefine tags, so a tagged label and a frame for
 * one element show the same hue. Color is a struct and cannot be const, which is why these are
 * static readonly.
 */
using UnityEngine;

namespace Constants
{
	/// <summary>
	/// コードで色を指定する定義定数
	/// </summary>
	public class ColorDefine
	{
		// キャラクターのフレームの色管理
		public static readonly Color CHARA_FRAME_COLOR_EMPTY			= new Color(106 / 255f, 106 / 255f, 106 / 255f);//空
		/// <summary>
		/// 255, 30, 0 is ff1e00, the fire tag in ColorCodeDefine; change both together to keep
		/// labels and frames matched.
		/// </summary>
		public static readonly Color CHARA_FRAME_COLOR_FIRE			= new Color(255 / 255f, 30 / 255f, 0 / 255f);	//火
		public static readonly Color CHARA_FRAME_COLOR_WATER		= new Color(0 / 255f, 225 / 255f, 255 / 255f);	//水
		public static readonly Color CHARA_FRAME_COLOR_WIND			= new Color(0 / 255f, 255 / 255f, 102 / 255f);	//風
		public static readonly Color CHARA_FRAME_COLOR_LIGHT		= new Color(255 / 255f, 255 / 255f, 0 / 255f);	//光
		public static readonly Color CHARA_FRAME_COLOR_DARK			= new Color(174 / 255f, 99 / 255f, 255 / 255f);	//闇
		public static readonly Color CHARA_FRAME_COLOR_VOID			= new Color(255 / 255f, 255 / 255f, 255 / 255f);	//無

		//ドロップアイコンの色
		public static readonly Color DROP_ICON_NORMAL	= new Color(255 / 255f, 255 / 255f, 255 / 255f);
		/// <summary>
		/// 127 / 255f is about 0.498, roughly half of white; GLAY below uses the same value.
		/// </summary>
		public static readonly Color DROP_ICON_GRAY		= new Color(127 / 255f, 127 / 255f, 127 / 255f);

		//アクティブスキル発動時の商品名の色
		public static readonly Color SKILLWINDOW_TEXT_COLOR = new Color(250 / 255f, 245 / 255f, 216 / 255f);

		//各種色成分定義
		public static readonly Color WHITE				= new Color(255 / 255f, 255 / 255f, 255 / 255f);
		public static readonly Color GLAY				= new Color(127 / 255f, 127 / 255f, 127 / 255f);
		/// <summary>
		/// 64 / 255f is about 0.251, darker than GLAY's 0.498.
		/// </summary>
		public static readonly Color DETAIL_EVOL_GLAY	= new Color(64 / 255f, 64 / 255f, 64 / 255f);

		//各種色定義
		public static readonly Color DEFAULT_TEXT_BASE   = new Color(250 / 255f, 245 / 255f, 216 / 255f);
		/// <summary>
		/// Dark brown 54, 15, 3 paired with DEFAULT_TEXT_BASE as its line color.
		/// </summary>
		public static readonly Color DEFAULT_TEXT_LINE   = new Color(54 / 255f, 15 / 255f, 3 / 255f);
		public static readonly Color ORANGE_TEXT_BASE    = new Color(253 / 255f, 150 / 255f, 3 / 255f);
	}
}
