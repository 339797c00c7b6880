/*
 * Covers the screen in black, waits 0.5 s, fades the overlay clear over 1.5 s, holds 1.0 s, then
 * fades back to black over 1.5 s. Completion is flagged through activeFlag about 4.5 s after
 * Start.
 */
using UnityEngine;
using System.Collections;

public class NoteStatementManager : MonoBehaviour {

    //フェードアウト、フェードインが終わったらtrue
	public bool activeFlag = false;

    private float closeTime = 0;

	void Awake() {
        closeTime = Time.time;
	}

	// Use this for initialization
	void Start () {
		CameraFade.single.SetScreenOverlayColor(Color.black);
		StartCoroutine("Fade");
	}
	
	IEnumerator Fade() {
        activeFlag = false;
		yield return new WaitForSeconds(0.5f);

		//フェードアウト
		CameraFade.single.StartFade(new Color(0,0,0,0), 1.5f);//透明化
		yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(1.0f);

		//フェードイン
		CameraFade.single.StartFade(Color.black, 1.5f);//不透明化
		yield return new WaitForSeconds(1.5f);

        activeFlag = true;
	}
}
