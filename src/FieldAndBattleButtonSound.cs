/*
 * Plays a click sound on OnClick, only in the scene named "FieldScene": "Cancel" when the object's
 * name contains one of the listed case-sensitive substrings, otherwise "OK".
 */
using UnityEngine;

public class FieldAndBattleButtonSound : MonoBehaviour 
{
	
	void OnClick()
	{
		//サウンドのデータを取る
		if(Application.loadedLevelName == "FieldScene"){
			if(gameObject.name.Contains("no") || gameObject.name.Contains("No") || gameObject.name.Contains("NO") ||
			   gameObject.name.Contains("cancel") || gameObject.name.Contains("Cancel") || gameObject.name.Contains("cansel") || gameObject.name.Contains("Cansel") ||
			   gameObject.name.Contains("DetailBackground") ){
				SoundUtil.instance.PlayOnShot("Cancel");
			}else{
				SoundUtil.instance.PlayOnShot("OK");
			}
		}
	}
}
