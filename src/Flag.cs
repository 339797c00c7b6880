/*
 * Keeps boolean flags as bits of one integer. Flag declares per-index get, set, clear and reset,
 * and SetFlag picks SetTrue or SetFalse from the value. Flag32 holds 32 flags in an int and Flag64
 * holds 64 in a long. An index outside the range is ignored on set and reads as false.
 */
using UnityEngine;

public abstract class Flag
{
	public abstract bool GetFlag(int flagID);
	public abstract void SetTrue(int flagID);
	public abstract void SetFalse(int flagID);
	public abstract void Reset();
	
	public void SetFlag(int flagID, bool value)
	{
		if(value) SetTrue(flagID);
		else	SetFalse(flagID);
	}
}

//デバッグで見やすいように分けているだけなので、どっちを使っても大丈夫です。(Flag32を使う場合 32字)
public class Flag32 : Flag
{
	private int flag;
	
	public override bool GetFlag(int flagID)
	{
		// Out-of-range indices such as -1 or 32 return false instead of being shifted.
		if(!( 0 <= flagID) || !(flagID < 32))
		{
			return false;
		}
		
		return (((1 << flagID) & flag) != 0);
	}
	
	public override void SetTrue(int flagID)
	{
		if(!( 0 <= flagID) || !(flagID < 32))
		{
			return;
		}
		
		// The 0x1f mask keeps the shift within 0–31, which the check above already ensures.
		flag |= (1 << (flagID & 0x1f) );
	}
	
	public override void SetFalse(int flagID)
	{
		if(!( 0 <= flagID) || !(flagID < 32))
		{
			return;
		}
		
		// Clears only the chosen bit: flagID 3 ANDs with ~0b1000 and leaves the others unchanged.
		flag &= ~( 1 << (flagID & 0x1f) );
	}
	
	public override void Reset()
	{
		flag = 0;
	}
	
	public override string ToString ()
	{
		string str = "flag : ";
		int tmp = flag;
		for(int i = 0;i < 32;++i)
		{
			// Prints from bit 31 down to bit 0 by testing the top bit and shifting left, so a flag
			// value of 1 prints 31 zeros followed by "1".
			if( (tmp & 0x80000000) == 0x80000000 )
			{
				str += "1";
			}
			else
			{
				str += "0";
			}
			tmp <<= 1;
		}
		return str;
	}
}

//デバッグで見やすいように分けているだけなので、どっちを使っても大丈夫です。(Flag64を使う場合 32字 + 32字)
public class Flag64 : Flag
{
	private long flag;
	
	public override bool GetFlag(int flagID)
	{
		if(!( 0 <= flagID) || !(flagID < 64))
		{
			return false;
		}
		
		// The 1L literal makes shifts of 32–63 act on 64 bits rather than wrapping within an int.
		return (((1L << flagID) & flag) != 0);
	}
	
	public override void SetTrue(int flagID)
	{
		if(!( 0 <= flagID) || !(flagID < 64))
		{
			return;
		}
		
		flag |= (1L << (flagID & 0x3f) );
	}
	
	public override void SetFalse(int flagID)
	{
		if(!( 0 <= flagID) || !(flagID < 64))
		{
			return;
		}
		
		flag &= ~(1L << (flagID & 0x3f));
	}
	
	public override void Reset()
	{
		flag = 0L;
	}

	public override string ToString ()
	{
		string str = "flag : ";
		long tmp = flag;
		for(int i = 0;i < 64;++i)
		{
			// long.MinValue is the top bit alone, giving the same most-significant-first output
			// over 64 digits.
			if( (tmp & long.MinValue) == long.MinValue )
			{
				str += "1";
			}
			else
			{
				str += "0";
			}
			tmp <<= 1;
		}
		return str;
	}
}
