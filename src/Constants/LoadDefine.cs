/*
 * Counts of data blocks carried to other screens on load: enemy groups with one extra slot for the
 * boss, the enemy total, character and boost display counts and area panels, plus an area update
 * mode and an event area ID offset.
 */
namespace Constants{
	/// <summary>
	/// 各Loadで他画面に行くときに、何ブロック分の情報を持って行くかの数の定義
	/// </summary>
	public class LoadDefine{

		//エネミーのグループの最大数
		public const int LOAD_ENEMY_GROUP_MAX = 10;
		/// <summary>
		/// 10 plus 1 for the boss gives 11.
		/// </summary>
		public const int LOAD_ENEMY_GROUP_MAX_WITH_BOSS = LOAD_ENEMY_GROUP_MAX+1;
		//エネミーの総数　LOAD_ENEMY_GROUP_MAX*LOAD_ENEMY_MAX
		public const int LOAD_ENEMY_MAX = 55;

		//キャラを覚醒する演出モードの最大数（‡）
		public const int LOAD_GET_CHARA_MAX = 5;

		//ブーストを表示する数=キャラ数
		public const int LOAD_BOOST_MAX = 5;

		//AreaPanelの最大数（三つくらい＋1あれば良い)＋短いエリアのボス含み
		public const int LOAD_AREAPANEL_MAX = 10;

		//エリアの通信情報を更新してよいモード
		public const int API_REFRECTION_AREA_NORMAL = 0; //通常遷移はサーバからの全情報に従う
		public const int API_REFRECTION_AREA_EVENT 	= 1; //イベント遷移はMasterに乗っているだけの情報に従う

		public const int EVENT_AREA_CORRECTION = 100000; //イベントエリアID補正値

	}
}
