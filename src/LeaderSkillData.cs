/*
 * Stores a leader skill's ID, name, description, type, value, element and race, each routed
 * through AntiCheatConvert. Every setter assigns the backing field and then passes it by ref to an
 * encryption call, which also outputs a companion value. Every getter returns the matching
 * decryption of the field and its companion, so the two fields have to be written together.
 */
using UnityEngine;

public class LeaderSkillData {
	private int _SkillID;
	private int convert_SkillID;
	/// <summary>
	/// Writing _SkillID or convert_SkillID directly would put the pair out of step. For that reason
	/// SetDefault and the copy method both assign through the property.
	/// </summary>
	public int SkillID { set { _SkillID = value; AntiCheatConvert.ConvertIntEncryption(ref _SkillID, out convert_SkillID); } get { return AntiCheatConvert.ConvertIntDecryption(_SkillID, convert_SkillID); } }
	
	private string _Description;
	private byte convert_Description;
	public string Description { set { _Description = value; AntiCheatConvert.ConvertStringEncryption(ref _Description, out convert_Description); } get { return AntiCheatConvert.ConvertStringDecryption(_Description, convert_Description); } }
	
	private string _Name;
	private byte convert_Name;
	public string Name { set { _Name = value; AntiCheatConvert.ConvertStringEncryption(ref _Name, out convert_Name); } get { return AntiCheatConvert.ConvertStringDecryption(_Name, convert_Name); } }
	
	private int _Type;
	private int convert_Type;
	public int Type { set { _Type = value; AntiCheatConvert.ConvertIntEncryption(ref _Type, out convert_Type); } get { return AntiCheatConvert.ConvertIntDecryption(_Type, convert_Type); } }
	
	private int _Value;
	private int convert_Value;
	public int Value { set { _Value = value; AntiCheatConvert.ConvertIntEncryption(ref _Value, out convert_Value); } get { return AntiCheatConvert.ConvertIntDecryption(_Value, convert_Value); } }
	
	private int _Element;
	private int convert_Element;
	public int Element { set { _Element = value; AntiCheatConvert.ConvertIntEncryption(ref _Element, out convert_Element); } get { return AntiCheatConvert.ConvertIntDecryption(_Element, convert_Element); } }

	private int _Race;
	private int convert_Race;
	public int Race { set { _Race = value; AntiCheatConvert.ConvertIntEncryption(ref _Race, out convert_Race); } get { return AntiCheatConvert.ConvertIntDecryption(_Race, convert_Race); } }
	
	public LeaderSkillData()
	{
		SetDefault();
	}
	
	public void SetDefault()
	{
		// Because the defaults go through the setters, they are stored in the same converted form
		// as loaded values.
		SkillID = -1;
		Description = "-";
		Name = "-";
		Type = -1;
		Value = 0;
		Element = -1;
		Race = 0;
	}
	
	public void SetCopyLeaderSkillData(LeaderSkillData newData)
	{
		// Each value is read through newData's decrypting getter and stored again through this
		// object's setter. The companion values here are therefore produced by this object's own
		// setters, not copied raw from newData.
		SkillID = newData.SkillID;
		Description = newData.Description;
		Name = newData.Name;
		Type = newData.Type;
		Value = newData.Value;
		Element = newData.Element;
		Race = newData.Race;
	}
}
