/*
 * Holds one skill block's user member, target, element, skill type, possessing skill ID and needed
 * element count. A value of -1 marks an unset member, element or possess ID.
 */
using UnityEngine;

public class SkillBlockInfo
{
	public int	UseMember;
	public int	Target;
	public int	Element;
	public int	Type;
	public int	PossessID;	// リーダースキルかノーマルスキル(PossessType)
	public int	NeedElementNum;

	public SkillBlockInfo()
	{
		SetDefault();
	}
	
	public void SetDefault()
	{
		UseMember = -1;
		Target = (int)TargetType.OWN_ALLY;
		Element = -1;
		Type = (int)SkillType.STATUS;
		PossessID = -1;
		NeedElementNum = 0;
	}

	public void SetCopySkillBlockInfo(SkillBlockInfo newData)
	{
		UseMember = newData.UseMember;
		Target = newData.Target;
		Element = newData.Element;
		Type = newData.Type;
		PossessID = newData.PossessID;
		NeedElementNum = newData.NeedElementNum;
	}

	/// <summary>
	/// The parameters are in a different order from the fields: element comes before target, so
	/// callers must pass newElement second.
	/// </summary>
	public void SetParam(int newMemberIndex, int newElement, int newTarget, int newType, int newPosessID, int newNeedElementNum)
	{
		UseMember = newMemberIndex;
		Target = newTarget;
		Element = newElement;
		Type = newType;
		PossessID = newPosessID;
		NeedElementNum = newNeedElementNum;
	}
}
