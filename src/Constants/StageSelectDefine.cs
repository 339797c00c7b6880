namespace Constants
{
	/// <summary>
	/// StageSelect Define
	/// </summary>
	public class StageSelectDefine
	{
		/// <summary>
		/// エリア遷移モード
		/// </summary>
		public const int SELECT_MODE_NOMAL			= 0;
		/// <summary>
		/// Normal mode (0) or event mode (1) for area transitions.
		/// </summary>
		public const int SELECT_MODE_EVENT			= 1;
		/// <summary>
		/// ブロックの１００より上はイベント関連
		/// </summary>
		public const int SEARCH_EVENT_STAGE = 100;//config.CalcStageId( event );は100000だが procidなので 100 でアリ
	}
}
