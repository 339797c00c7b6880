/*
 * Holds a normal skill's ID and description through AntiCheatConvert, the element counts it needs
 * in an AntiCheatArrayInt sized to ElementNumMax, and its calculation data in a CalcSkillData.
 */
using UnityEngine;

public class NormalSkillData {

	private int _SkillID;
	private int convert_SkillID;
	public int SkillID { set { _SkillID = value; AntiCheatConvert.ConvertIntEncryption(ref _SkillID, out convert_SkillID); } get { return AntiCheatConvert.ConvertIntDecryption(_SkillID, convert_SkillID); } }
	
	private string _Description;
	private byte convert_Description;
	public string Description { set { _Description = value; AntiCheatConvert.ConvertStringEncryption(ref _Description, out convert_Description); } get { return AntiCheatConvert.ConvertStringDecryption(_Description, convert_Description); } }

	/// <summary>
	/// Only this class can replace calcData, so SetDefault and the copy method reset or fill the
	/// constructor's instance in place.
	/// </summary>
	public CalcSkillData calcData { get; private set; }
	public AntiCheatArrayInt NeedElement;

	public NormalSkillData() {
		calcData = new CalcSkillData();
		NeedElement = new AntiCheatArrayInt(EditScreenManager.ElementNumMax);
		SetDefault();
	}

	public void SetDefault() {
		SkillID = -1;
		Description = "-";
		for (int i = 0; i < NeedElement.Length; i++ ) {
			NeedElement[i] = 0;
		}

		calcData.SetDefault();
	}

	public void SetCopyNormalSkillData(NormalSkillData newData) {
		SkillID = newData.SkillID;
		Description = newData.Description;
		// Both arrays are created by the constructor with ElementNumMax entries, so their lengths
		// match.
		for (int i = 0; i < NeedElement.Length; i++) {
			NeedElement[i] = newData.NeedElement[i];
		}
		calcData.SetCopyCalcSkillData(newData.calcData);
	}
}
