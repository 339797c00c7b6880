/// <summary>Popup table keys (rows of TablePopUPWindow) of the popups opened by type.</summary>
public enum PopUPType
{
	VERSION = 18,
	ROOT_CHECK = 19,
}

/// <summary>What a tap on the popup's button does: FUNC_TAP sends the button message to the target.</summary>
public enum PopUPTapAct
{
	FUNC_TAP,
}

public class PopUPInitialize
{
	/// <summary>Button layouts, numbered as PopUPManager's btnType (0 is Yes and No).</summary>
	public struct KindsPopUP { public const int YesNoPopUp = 0; }
}
