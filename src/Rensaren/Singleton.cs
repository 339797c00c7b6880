/*
 * A base class keeps the first instance of each component type T in the static Instance and
 * destroys the GameObject of any later instance in Awake. OnDestroy clears Instance only for the
 * registered object, and SingletonCounter counts how many types currently hold an instance.
 */
using UnityEngine;

namespace Rensaren
{
	/// <summary>
	/// Singletonのクラス
	/// 
	/// Awake関数、OnDistroy関数を利用する場合は
	/// override関数を使う
	/// 外部から参照する場合は、
	/// Singleton<クラス名>.Instance.呼びたいメンバ名(メソッド, 変数)
	/// もしくは
	/// クラス名.Instance.呼びたいメンバ名
	/// で呼び出す
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		[HideInInspector]
		public static T Instance = null;
		
		protected Singleton(){}
		static Singleton()
		{
		}
		
		/// <summary>
		/// Unityのイベント関数。インスタンスの初期化を行うためoverrideして
		/// 使うことを避ける
		/// </summary>
		protected virtual void Awake()
		{
			if(Instance == null)
			{
				Instance = this as T;
				SingletonCounter.SingletonTotalCt++;
			}
			else
			{
				// Destroy is deferred to the end of the frame, so a subclass Awake still runs its
				// remaining lines after base.Awake on the duplicate.
				Destroy(gameObject);
			}
		}
		
		protected virtual void Start()
		{
		}
		/// <summary>
		/// Unityのイベント関数。オブジェクト破棄時クラスの破棄をするので、破棄
		/// の会報を使う場合必ずこのメソッドをoverrideし、無効値を代入すること
		/// </summary>
		protected virtual void OnDestroy()
		{
			if(Instance == this as T)
			{
				Instance = null;
				SingletonCounter.SingletonTotalCt--;
			}
		}
	}
	
	/// <summary>
	/// Singletonの残存数を記録するクラス
	/// Level間でクラスの破棄漏れが起きていないかのチェックに使える
	/// </summary>
	static class SingletonCounter
	{
		private static int _SingletonTotalCt=0;

		public static int SingletonTotalCt {
		set {
			_SingletonTotalCt = value;
		}
		get {
			return _SingletonTotalCt;
		}
		}
	}
	
}
