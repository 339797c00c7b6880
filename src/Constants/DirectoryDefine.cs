/*
 * Holds one path string, under Prefab/Loading, for the loading root prefab.
 */
namespace Constants{
		public class DirectoryDefine{
		/// <summary>
		/// Loading時のルート
		/// </summary>
		public const string LOADING_ROOT_DIRECTORY = "Prefab/Loading/LoadingRoot";
	}
}
