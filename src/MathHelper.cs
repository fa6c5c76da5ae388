/*
 * Static helpers for an integer GCD, component-wise Vector3 arithmetic, the angle between two
 * points in 2D and random draws through NGUITools.RandomRange. SetLocalPosition is the only
 * instance method, and it reparents one object under another.
 */
using UnityEngine;

public class MathHelper {

    //最大公約数
    public static int GCD(int a, int b)
    {
        // Euclid's algorithm: GCD(12, 18) steps through (18, 12), (12, 6) and (6, 0), then returns
        // 6. C# % keeps the dividend's sign, so GCD(4, -6) returns -2, and GCD(0, 0) returns 0.
        while (b != 0)
        {
            int temp = a % b;
            a = b;
            b = temp;
        }
        return a;
    }

    /// <summary>
    /// 2つのベクトルを掛けた値を求める
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static Vector3 VectorMultiply(Vector3 v1, Vector3 v2)
    {
        return new Vector3(v1.x * v2.x, v1.y * v2.y, v1.z * v2.z);
    }

    /// <summary>
    /// 2つのベクトルを足した値を求める
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static Vector3 VectorAdd(Vector3 v1, Vector3 v2)
    {
        return new Vector3(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
    }

    /// <summary>
    /// ベクトルの絶対値を求める
    /// </summary>
    /// <param name="v3"></param>
    /// <returns></returns>
    public static Vector3 VectorAbs(Vector3 v3)
    {
        // The two-argument constructor sets z to 0, so the result's z is 0 whatever v3.z is.
        return new Vector3(Mathf.Abs(v3.x), Mathf.Abs(v3.y));
    }

    //2点の座標から角度を求める
    public static float GetDegrees(Vector3 a,Vector3 b)
    {
        // Atan2 takes the x difference first, so the angle is measured from +y toward +x. A
        // difference a - b of (1, 0) gives 90, (0, -1) gives 180, and (-1, 0) gives -90, which is
        // corrected to 270, so results stay in [0, 360).
        float Deg =  Mathf.Atan2(a.x - b.x, a.y - b.y) * 180.0f / Mathf.PI; //度数法の角度に変換
        if (Deg < 0) 
        {               //0-360°に補正
            Deg += 360 ;
        }
        if (Deg > 360)
        {               //0-360°に補正
            Deg -= 360 ;
        }
        return Deg ;
    }

	/// <summary>
	/// オブジェクトのローカル座標を変更
	/// </summary>
	public void SetLocalPosition(GameObject parent, GameObject child, Vector3 localPos)
	{
		if (parent != null && child != null)
		{
			// Assigning transform.parent keeps the child's world position, so localPosition is set
			// afterwards to place the child relative to its new parent.
			child.transform.parent = parent.transform;
			child.transform.localPosition = localPos;
		}		
	}

	/// <summary>
	/// 値から確率計算(IntEdition)
	/// </summary>
	public static bool GetProbability(int min, int max, int percentage)
	{
		//IntEdition
		if (NGUITools.RandomRange(min, max) < percentage)
		{
			// The int version tests with a strict <, while the float version uses <=. A draw
			// exactly equal to percentage therefore succeeds only in the float version.
			return true;
		}
        
		//false
		return false;
	}

    /// <summary>
    /// 値から確率計算(FloatEdition)
    /// </summary>
    public static bool GetProbability(float min, float max, float percentage)
    {
    	//FloatEdition
    	if (NGUITools.RandomRange(min, max) <= percentage)
    	{
    		return true;
    	}

		//false
		return false;
    }

    /// <summary>
    /// (FloatEdition)
    /// </summary>
    public static float GetProbability(float min, float max)
    {
        // Returns the raw draw without comparing it to anything.
        return NGUITools.RandomRange(min, max);
    }
    
    /// <summary>
    /// (IntEdition)
    /// </summary>
    public static int GetProbability(int min, int max)
    {
        return NGUITools.RandomRange(min, max);
    }
}
