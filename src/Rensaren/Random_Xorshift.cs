/*
 * Implements a global xorshift128 generator in four static uint words shared by all callers. The
 * static constructor seeds it from the current time through InitAutoRandSeed. InitRandSeed resets
 * it so a run can be replayed.
 */
using UnityEngine;
using System;

namespace Rensaren
{
	/// <summary>
	/// 乱数特性の比較
	/// <description>
	/// Randem
	/// Keppler
	/// Xorshift
	/// </description>
	/// 
	/// R-アルゴリズムの特性
	/// ・256byte=2048bitの場合
	/// ・エントロピー
	/// ・一様性
	/// ・独立性
	/// ・周期
	/// </summary>
	public static class Random_Xorshift
	{
		private const uint INITSEED_X = 123456789;
		private const uint INITSEED_Y =  362436069;
		private const uint INITSEED_Z =  521288629;
		private const uint INITSEED_W = 88675123;

		static Random_Xorshift()
		{
			x = INITSEED_X;
			y = INITSEED_Y;
			z = INITSEED_Z;
			w = INITSEED_W;
			r_seed = INITSEED_W;
			
			InitAutoRandSeed();
		}
		
		
		private static uint 		x;
		private static uint   y;
		private static uint   z;
		private static uint   w;

		private static uint		r_seed;
		
		public static uint randomSeed
		{
			get { return r_seed; }
		}

		public static uint rand_value
		{
			get { return Rand(); }
		}
		
		/// <summary>
		/// 乱数の初期化
		/// 乱数の連続性を持たせる。
		/// </summary>
		public static void InitRandSeed(uint seed = INITSEED_W)
		{
			x = INITSEED_X;
			y = INITSEED_Y;
			z = INITSEED_Z;
			// Only w takes the seed, while x, y and z return to fixed constants. So the same seed
			// always reproduces the same sequence.
			w = seed;
			r_seed = seed;
		}

		/// <summary>
		/// 現在のシールドで
		/// 毎回、新規の乱数を取得できる状態を作る
		/// </summary>
		public static void InitAutoRandSeed()
		{
			var date = DateTime.Now;
			// This is whole seconds since DateTime.MinValue, truncated to uint. Two calls within
			// the same second get the same seed.
			var seed = (uint)(date - DateTime.MinValue).TotalSeconds;
			
			InitRandSeed (seed);
		}
		
		/// <summary>
		/// 指定条件の乱数を生成する
		/// numMax > numMin
		/// </summary>
		public static uint Rand()
		{
			uint t = x ^ (x << 11);
			x = y; y = z; z = w; 
			w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
			
			return w;
		}

		public static int RandToInt()
		{
			int len = (int)Rand ();
			// This is an absolute value without a branch. For negative len, len>>31 is -1, so -5
			// becomes (-5 ^ -1) + 1 = 4 + 1 = 5.
			return (len ^ (len >> 31)) - (len >> 31);
		}
		
		public static uint Rand( uint min , uint max)
		{
			if (max <= min)
			{
				return min;
			}
			
			// The result is in [min, max). For example, min 2 and max 5 give Rand() % 3 + 2, which
			// is 2 to 4. When max <= min, min is returned.
			return Rand () % (max - min) + min;
		}
		
		public static int Rand( int min , int max)
		{
			if (max <= min)
			{
				return min;
			}
			
			// The signed version uses RandToInt's non-negative value so the remainder is not
			// negative.
			return RandToInt () % (max - min) + min;
		}
		
		public static string ToDebugString()
		{
			return "Randem-Seed : " + r_seed;
		}
	}
}
