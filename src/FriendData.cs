/*
 * Holds one other player's profile as shown in friend lists: id, level, name, last login and a
 * relationship state. State is the only settable member, and each Is* flag compares it with a
 * single STATE value, so at most one of them is true.
 */
using System;

public class FriendData
{
	int				id;
	int				level;
	string			name;
	DateTime		loginTime;
	
	int				monsId;
	
	public enum STATE
	{
		NONE	= 0,
		FRIEND,			// 友達
		REQUEST,		// 申請
		SUPPORT,		// 助っ人
	};
	STATE	state;
	
	public FriendData( int playerId, int lv, string name, DateTime loginTime, int monsId, int monsLv, int state )
	{
		this.id			= playerId;
		this.level		= lv;
		this.name		= name;
		this.loginTime	= loginTime;
		this.monsId		= monsId;
		// The int is cast without a check; a value outside 0 to 3 leaves all three Is* flags
		// false.
		this.state		= (STATE) state;
	}
	/// <summary>
	/// Every field keeps its default, so State is NONE.
	/// </summary>
	public FriendData( string str )
	{
	}

	///////////////////////////////////////
	// 情報取得
	///////////////////////////////////////
	public int			Id			{ get { return this.id;			} }
	public int			Lv			{ get { return this.level;		} }
	public string		Name		{ get { return this.name;		} }
	public DateTime		LoginTime	{ get { return this.loginTime;	} }
	public STATE		State		{ get { return this.state		; } set { this.state = value ; } }

	public bool	IsFriend		{ get { return(this.state == STATE.FRIEND);		} }
	public bool	IsRequest		{ get { return(this.state == STATE.REQUEST);	} }
	public bool	IsSupport		{ get { return(this.state == STATE.SUPPORT);	} }
}
