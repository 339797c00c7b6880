/// <summary>The save files SaveData reads and writes.</summary>
public enum SAVEFILE
{
	USERDATA,
	OPTION,
}

/// <summary>Told by SaveData whether a save or load succeeded.</summary>
public delegate void CallBack(bool success);
