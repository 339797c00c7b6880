/*
 * Starts with a black overlay, fades it clear over 1.5 s, holds 0.5 s, then fades back to black
 * over 1.5 s. It sets activeFlag about 3.5 s after Start, so other code can poll it.
 */
using UnityEngine;
using System.Collections;

public class CompanyLogoManager : MonoBehaviour {

    //フェードアウト、フェードインが終わったらtrue
	public bool activeFlag = false;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		CameraFade.single.SetScreenOverlayColor(Color.black);
		StartCoroutine("Fade");
	}
	
	IEnumerator Fade() {
        activeFlag = false;

		//フェードアウト
		CameraFade.single.StartFade(new Color(0,0,0,0), 1.5f);//透明化
		yield return new WaitForSeconds(1.5f);
		yield return new WaitForSeconds(0.5f);

		//フェードイン
		CameraFade.single.StartFade(Color.black, 1.5f);//不透明化
		yield return new WaitForSeconds(1.5f);

        activeFlag = true;
		
	}
}
