// Small constant holders the scripts name; values are taken from the data layouts and callers.

/// <summary>Indicator display modes for IndicatorManager.ChangeForcedIndicator (1 forces the spinner on, 0 releases it).</summary>
public class Indicator
{
	public enum ANIMATION_MODE
	{
		Normal = 0,
		Rotation = 1,
	}
}

/// <summary>TitleManager.GetState() values.</summary>
public class GameState
{
	/// <summary>TitleManager.ST.START: the title has loaded and its intro plays.</summary>
	public const int LOAD_AFTER = 0;
}

/// <summary>Field positions in a monster unit array ("no,monsterID,Lv,exp,hp,atk,skillLv,favorite").</summary>
public enum MonsterListGetIndex
{
	MonsterNo = 0,
	MonsterID = 1,
	Lv = 2,
	Exp = 3,
	SkilLv = 6,
	Favorite = 7,
}

public enum SkillType
{
	STATUS,
}

public enum TargetType
{
	OWN_ALLY,
}

/// <summary>Element slots of the battle buff arrays: elements 0-5, then the heal / damage-cut slot, 7 for all.</summary>
public enum ElementDefinition
{
	EARTH = 0,
	WATER = 1,
	FIRE = 2,
	LIGHT = 3,
	DARK = 4,
	BUFFEND = 6,
	ALL = 7,
}

public class ElementInfo
{
	/// <summary>The tutorial partners' order (TableTutorialSetting.GetPartnerID; partner select's left, centre, right), not ElementDefinition's numbers.</summary>
	public enum ENUM
	{
		FIRE = 0,
		WATER = 1,
		WIND = 2,
	}
}

/// <summary>Limits of an area and a party.</summary>
public class EditScreenManager
{
	public const int AreaMassNumMax = 10;
	public const int AreaDropEnemyMax = 5;
	public const int SelfPartyLimit = 5;
	public const int ElementNumMax = 7;
}

public class Macros
{
	/// <summary>Stage numbers from this one up are event stages.</summary>
	public const int EVENT_SERIAL_NUM = 100000;
}

public class ConstGameData
{
	public const int MAX_DECK_COUNT = 5;
}
