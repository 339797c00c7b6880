/*
 * Bracketed six-digit hex color tags written at the start of label text, one per element plus
 * empty, orange and status up or down; each element tag matches the RGB bytes of the same
 * element's frame color in ColorDefine.
 */
using UnityEngine;

namespace Constants
{
	/// <summary>
	/// ラベルの最初にコードを書くことで色を変更できる定義定数
	/// </summary>
	public class ColorCodeDefine
	{
		//属性色コード
		public const string			CODE_ELEMENT_FIRE		= "[ff1e00]";
		public const string			CODE_ELEMENT_WATER		= "[00e1ff]";
		public const string			CODE_ELEMENT_WIND		= "[00ff66]";
		public const string			CODE_ELEMENT_LIGHT		= "[ffff00]";
		public const string			CODE_ELEMENT_DARK		= "[ae63ff]";
		public const string			CODE_ELEMENT_VOID		= "[ffffff]";
		public const string			CODE_ELEMENT_EMPTY		= "[6a6a6a]";

		/// <summary>
		/// fd9603 is 253, 150, 3, the same as ColorDefine.ORANGE_TEXT_BASE.
		/// </summary>
		public const string			CODE_ORANGE				= "[fd9603]";

		public const string			CODE_STATUS_UP			= "[46ffff]";
		public const string			CODE_STATUS_DOWN		= "[ff4646]";
	}
}
