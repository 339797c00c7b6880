using UnityEngine;

/// <summary>
/// Calls MarkAsChanged whenever the sprite colour differs from the previous frame's, so NGUI
/// rebuilds the sprite after any colour change.
/// </summary>
public class CheckUISpriteColor : MonoBehaviour
{
	//かなり危険なスクリプト。
	//使う動作に一切の検証ないし動作保障を行わないため、大規模開発において使用する場合は要注意です。

	private UISprite sprite;
	private Color oldColor = Color.white;

	private void Awake()
	{
		//テスト向けコンポーネント。このコンポーネントのインスタンスが生きていると色変更のたびにアトラス再描画が入ってしまい、深刻なパフォーマンス問題を引き起こす。開発者は注意せよ。
		sprite = GetComponent<UISprite>();
		// Without a UISprite, Start and Update would throw, so the component removes itself
		// instead.
		if(sprite == null)
			Destroy( this );
	}

	// Use this for initialization
	void Start () {
		oldColor = sprite.color;
	}
	
	// Update is called once per frame
	void Update () {
		if( oldColor != sprite.color )//色変更したら
			sprite.MarkAsChanged();//アトラス更新

		oldColor = sprite.color;
	}
}
