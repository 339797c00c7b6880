using UnityEngine;

/// <summary>
/// 2Dゲームやメニュー用の音源として使う場合。
/// ステレオは最低２つスピーカーに音声がでる
/// </summary>
public class SoundUtilData2D : SoundUtilData {
	
	#region Method

	// 2D音声をセット
	protected override void SetData(){
		// A panLevel of 0 plays the source without 3D positioning.
		_source.panLevel = 0f;
	}
	
	#endregion
}
