using UnityEngine;

public static class MathEX
{
    /// <summary>
    /// int型の絶対値を求める
    /// </summary>
    /// <param name="i">相対値</param>
    /// <returns>絶対値</returns>
    public static int Abs(int i)
    {
        // Branch-free abs. i >> 31 is 0 or -1, so for -5 the result is (4) - (-1) = 5.
        // int.MinValue returns itself.
        return (i ^ i >> 31) - (i >> 31);
    }

    /// <summary>
    /// long型の絶対値を求める
    /// </summary>
    /// <param name="l">相対値</param>
    /// <returns>絶対値</returns>
    public static long Abs(long l)
    {
        return (l ^ l >> 63) - (l >> 63);
    }

    /// <summary>
    /// float型の絶対値を求める
    /// </summary>
    /// <param name="f">相対値</param>
    /// <returns>絶対値</returns>
    public static float Abs(float f)
    {
        return f < 0 ? -f : f;
    }

    /// <summary>
    /// floatの等号判定
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool FloatEq(float a, float b)
    {
        // float.Epsilon is the smallest positive float, so this is effectively exact equality.
        return Abs(a - b) <= float.Epsilon;
    }

    /// <summary>
    /// 指定値を範囲内に押さえる
    /// </summary>
    /// <param name="value">対象</param>
    /// <param name="max">最大値</param>
    /// <param name="min">最小値</param>
    public static void ConditionValue<T>(ref T value, T max, T min) where T : System.IComparable
    {
        //min と maxが逆の場合の処理
        if(min.CompareTo(max) > 0)
        {
            T save = min;
            min = max;
            max = save;
        }

        if(value.CompareTo(max) > 0)
        {
            value = max;
        }
        if(value.CompareTo(min) < 0)
        {
            value = min;
        }
    }

    /// <summary>
    /// 方向(ベクトル)を角度に変換（Ｚ回転）
    /// </summary>
    /// <param name="vec">ベクトル</param>
    /// <returns>角度</returns>
    public static float VecToAngleZ(Vector3 vec)
    {
        //引数がゼロベクトルの場合を除く
        if(FloatEq(vec.x, 0.0f) && FloatEq(vec.y, 0.0f) && FloatEq(vec.z, 0.0f))
        {
            return 0.0f;
        }
        
        //上ベクトルと引数のベクトルの内角を求める
        float cos = Vector3.Dot(Vector3.up, vec.normalized);
        if(cos > 1.0f) { cos = 1.0f; }
        if(cos < -1.0f) { cos = -1.0f; }
        
        float angle;
        angle = Mathf.Acos(cos) * Mathf.Rad2Deg;
        
        //xの符号でZ軸の回転の正・負を取得し角度を調整して返却
        if(vec.x < 0)
        {
            // Negative x gives a negative angle, and the wrap below maps it into 0 to 360. For
            // example, (-1,0,0) gives -90 and then 270.
            angle *= -1;
        }
        
        //判定が難しくなるので0〜360に押さえる
        if(angle < 0)
        {
            angle += 360;
        }
        
        return angle;
    }

    /// <summary>
    /// 最大公約数を求めるアルゴリズム。引数の順番は関係してこない。
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>最大公約数</returns>
    public static int Gcd(int a, int b)
    {
        //大きい方のaで、ビッグオーダを採用しておく。
        int bigOrder = (a >= b ? a : b);
        //小さい方をbに代入しておく
        int lowOrder = (a >= b ? b : a);

        int tmp = 0;

        while(true)
        {
            //bは最大公約数。
            if(lowOrder == 0) { return bigOrder; }

            //セーブにユークリッドの互除法の処理のaの値をいれておく。
            tmp = lowOrder;

            //ユークリッドの互除法の処理。
            lowOrder = bigOrder % lowOrder;

            //セーブの中に入れておいたユークリッドの互除法の処理のaの値を出現させる。
            bigOrder = tmp;
        }
    }

    /// <summary>
    /// 最小公倍数を求めるアルゴリズム。引数の順番は関係してこない。
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>最小公倍数</returns>
    public static int Lcm(int a, int b)
    {
        // a*b is computed first, so large inputs can overflow int. Gcd of 0 and 0 is 0, which
        // makes this divide by zero.
        return a * b / Gcd(a, b);
    }
    
    
    /// <summary>
    /// 指定した( 分子 / 分母 ) 確率の判定
    /// </summary>
    /// <param name="molecule">分子</param>
    /// <param name="denominator">分母 : 0 だとfalseを返す</param>
    /// <returns></returns>
    public static bool JudgeToProbability(int molecule, int denominator)
    {
        // Values of molecule at or above denominator always return true, so a denominator of 0
        // with a positive molecule returns true.
        if(molecule <= 0) { return false; }
        if(molecule >= denominator) { return true; }
        
        return Rensaren.Random_Xorshift.Rand(0, denominator) < molecule;
    }

    /// <summary>
    /// ３時曲線 (-2 t^3 + 3 t^2)を返す
    /// </summary>
    /// <param name="t">0 〜 1</param>
    /// <returns>0 〜 1</returns>
    public static float Inter3rd(float t)
    {
        ConditionValue<float>(ref t, 1, 0);
        // Smoothstep. For example, t 0.5 gives 0.5 and t 0.25 gives 0.15625. Input is clamped to 0
        // to 1 first.
        return t * t * (3 - 2 * t);
    }
    
    /// <summary>
    /// ２次曲線の変形(-t + 1)のイージングアウト
    /// </summary>
    /// <param name="t">0 〜 1</param>
    /// <returns>0 〜 1</returns>
    public static float Inter2nd_eaceOut(float t)
    {
        ConditionValue<float>(ref t, 1, 0);
        // For example, t 0.5 gives 0.75.
        return t * (2 - t);
    }

    /// <summary>
    /// ２次曲線の変形(t^2)のイージングイン
    /// </summary>
    /// <param name="t">0 〜 1</param>
    /// <returns>0 〜 1</returns>
    public static float Inter2nd_eaceIn(float t)
    {
        ConditionValue<float>(ref t, 1, 0);
        return t * t;
    }
}
