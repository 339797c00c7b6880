/*
 * Holds one skill's type, target, element, effect amount, effect ID and name, each routed through
 * AntiCheatConvert instead of a plain field. Every setter first stores the value in its underscore
 * field. It then passes that field by ref, with a companion field as out, to the matching
 * encryption call. Every getter hands both fields to the decryption call. SetDefault and
 * SetCopyCalcSkillData assign through the properties, so every write in this class takes that
 * path.
 */
using UnityEngine;

public class CalcSkillData
//--------------------------------------------------------
// @breif : フィールド＆戦闘用スキルデータ計算クラス
//--------------------------------------------------------
{
	// スキルのタイプ(SkillDataBold.TypeBold)
	public int Type{
		get{
			return AntiCheatConvert.ConvertIntDecryption(_Type,convert_Type);
		}
		set{
			// The underscore field goes in by ref, so the encryption call may rewrite it. Read the
			// value through the getter, not from the field.
			_Type=value;
			AntiCheatConvert.ConvertIntEncryption(ref _Type,out convert_Type);
		}
	}
	private int _Type;
	private int convert_Type;
	
	// ターゲット(SkillTargetBold)
	public int Target{
		get{
			return AntiCheatConvert.ConvertIntDecryption(_Target,covert_Target);
		}
		set{
			_Target=value;
			AntiCheatConvert.ConvertIntEncryption(ref _Target,out covert_Target);
		}
	}
	private int _Target;
	private int covert_Target;
	
	// 属性(ElementBold)
	public int Element{
		get{
			return AntiCheatConvert.ConvertIntDecryption(_Element,convert_Element);
		}
		set{
			_Element=value;
			AntiCheatConvert.ConvertIntEncryption(ref _Element,out convert_Element);
		}
	}
	private int _Element;
	private int convert_Element;
	
	// 効果量
	public int Value{
		get{
			return AntiCheatConvert.ConvertIntDecryption(_Value,convert_Value);
		}
		set{
			_Value=value;
			AntiCheatConvert.ConvertIntEncryption(ref _Value,out convert_Value);
		}
	}
	private int _Value;
	private int convert_Value;
	
	// スキル効果ID
	public int EffectID{
		get{
			return AntiCheatConvert.ConvertIntDecryption(_EffectID,convert_EffectID);
		}
		set{
			_EffectID=value;
			AntiCheatConvert.ConvertIntEncryption(ref _EffectID,out convert_EffectID);
		}
	}
	private int _EffectID;
	private int convert_EffectID;
	
	// スキル名
	public string Name{
		get{
			return AntiCheatConvert.ConvertStringDecryption(_Name,convert_Name);
		}
		set{
			_Name=value;
			AntiCheatConvert.ConvertStringEncryption(ref _Name,out convert_Name);
		}
	}
	private string _Name;
	/// <summary>
	/// Name's companion is a single byte, while the numeric properties use int companions.
	/// </summary>
	private byte convert_Name;
	
	public CalcSkillData()
	//--------------------------------------------------------
	// @breif	constructor : 
	//--------------------------------------------------------
	{
		SetDefault();
	}

	public void SetDefault()
	//--------------------------------------------------------
	// @breif	スキルデータを初期化する
	//--------------------------------------------------------
	{
		Type = -1;
		Target = 0;
		Element = -1;
		Value = 0;
		EffectID = 0;
		// Type and Element default to -1, while Target, Value and EffectID default to 0.
		Name = "-";
	}

	public void SetCopyCalcSkillData(CalcSkillData newSkillData)
	{
		// Each value is read through newSkillData's getter and stored again through this
		// instance's setter, so the two instances share no backing or companion field.
		Type = newSkillData.Type;
		Target = newSkillData.Target;
		Element = newSkillData.Element;
		Value = newSkillData.Value;
		EffectID = newSkillData.EffectID;
		Name = newSkillData.Name;
	}
}
