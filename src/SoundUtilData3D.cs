/*
 * Sets the inherited source to full 3D panning, and SetObject plays the stored clip through a new
 * AudioSource added to another object on each call.
 */
using UnityEngine;

/// <summary>
/// 3Dゲーム用音源として使う場合のクラス
/// 臨場感が増すのでRPGやロボゲーなど生物がはっきりわかるゲーム
/// に最適。
/// 
/// 音声としては、右と左に音が流れるため距離によっては聞こえる聞こえないの
/// 不具合がでる
/// </summary>
public class SoundUtilData3D : SoundUtilData {
	
	protected override void SetData(){
		base.SetData();
		
		_source.panLevel = 1f;
	}
	
	public void SetObject(GameObject obj){
		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = _clip;
		source.Play();
	}
}
