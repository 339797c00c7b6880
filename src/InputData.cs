/*
 * Describes one touch as an immutable value: its start and current positions, how long it has been
 * held and its phase. Length, direction and angle are computed from start to current position each
 * time they are read.
 */
using UnityEngine;


/// <summary> 入力情報 </summary>
public enum INPUTSTATE{
	/// <summary>
	/// A default-constructed INPUTDATA has state 0, which is START and not NONE.
	/// </summary>
	NONE = -1,
	START = 0,
	INPUTTING = 1,
	END = 2,
}

/// <summary> 入力情報 </summary>
public struct INPUTDATA
{
	private Vector2 _posNow;        // スクリーン座標-現在
	private Vector2 _posStart;	// スクリーン座標-開始

    private float _time;
    private INPUTSTATE _state;

    public INPUTDATA(Vector2 posNow, Vector2 posStart, float time, INPUTSTATE state)
    {
        _posNow = posNow;
		_posStart = posStart;
        _time = time;
        _state = state;
    }

    public Vector2 posNow
    {
        get { return _posNow; }
	}
	
    public Vector2 posStart
    {
        get { return _posStart; }
    }
    
    public float time
    {
        get { return _time; }
    }
    
    public INPUTSTATE state
    {
        get { return _state; }
    }

	public float length
	{
		get { return Vector2.Distance(posStart, posNow); }
	}

	public float angle
	{
		// With no movement, the normalized vector is zero, its dot product with up is 0, and the
		// angle comes out as 90.
		get { return InputMobile.GetMathAngleZ(Vector3.Normalize(posNow - posStart) ); }
	}

	public Vector2 axis
	{
		get { return Vector3.Normalize(posNow - posStart); }
	}

    public override string ToString()
    {
		string str = string.Empty;
		str += ", start-" + posStart;
		str += ", now-" + posNow;
		str += "\ntime-" + time;
		str += ", length-" + length;
		str += ", angle-" + angle;
		str += "\nstate-" + state;

		return str;
    }
}
