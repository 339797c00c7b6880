/*
 * Holds the current display language as a singleton. Awake runs the base singleton setup and then
 * picks a starting language from the device's system language. Assigning the Langage property
 * later stores the new value and runs ChangeLangage for it.
 */
using UnityEngine;
using Rensaren;

/// <summary>
/// 言語に応じて表示を切り替えるためのマネージャー
/// UIなど言語によって表示が異なるものは、
/// Awakeなどに言語マネージャーに自分の情報を登録して、
/// 言語変更時に一定の処理を送るようにしておくためのもの
/// </summary>
public class LangageManager  : Singleton<LangageManager>
{
    //  言語状態
    public enum LangageType
    {
        NONE,
        JPN,        //  日本語
        ENG,        //  英語
        CHN,        //  中国語
        KOR,        //  韓国語
    }

    //  言語判別用
    private LangageType langage;

    /// <summary>
    /// 言語状態取得、変更
    /// </summary>
    public LangageType Langage
    {
        get
        {
            return langage;
        }
        set
        {
            // The field is written before ChangeLangage runs, because that method switches on the
            // field and not on the value passed in.
            langage = value;
            ChangeLangage();
        }
    }

	/// <summary>
	/// 初回呼び出し。初期化処理
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();
		
		//    一番初めはゲームの言語で
		InitLangage();
	}

    /// <summary>
    /// オブジェクト削除時の処理
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

	/// <summary>
	/// 一番はじめはゲームの言語に合わせて使用する
	/// </summary>
	void InitLangage()
	{
		// Writes the field directly rather than through Langage, so no change handling runs at
		// startup.
		switch(Application.systemLanguage)
		{
			case SystemLanguage.English:
			{
				//	英語
				langage = LangageType.ENG;
				break;
			}			
			case SystemLanguage.Japanese:
			{
				//	日本語
				langage = LangageType.JPN;
				break;
			}
			case SystemLanguage.Chinese:
			{
				//	中国語
				langage = LangageType.CHN;
				break;
			}
			case SystemLanguage.Korean:
			{
				//	韓国語
				langage = LangageType.KOR;
				break;
			}
			
			// Any other system language leaves the field at NONE, its default value.
			default:
			{
				break;
			}
		}
	}

    /// <summary>
    /// 言語が変更されたので変更処理
    /// </summary>
    void ChangeLangage()
    {

        switch (langage)
        {
            case LangageType.ENG:
                {

                    break;
                }
            case LangageType.JPN:
                {

                    break;
                }
            case LangageType.CHN:
                {

                    break;
                }
            case LangageType.KOR:
                {

                    break;
                }
        }
    }
    
    
}
