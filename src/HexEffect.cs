/*
 * Plays a one-shot white fade-in and grow effect, then deletes its own GameObject. Awake gives the
 * color and scale tweens a shared random duration of 0.3–0.7 seconds. Alpha goes from 0 to 0.9,
 * and scale grows from a random start of 0.5–1.2 by a further 0.2–0.4. Start rewinds both tweens,
 * and Update destroys the object once the scale tween has disabled itself. Because both tweens
 * share one duration, waiting on the scale tween also covers the color tween.
 */
using System;
using UnityEngine;

public class HexEffect : MonoBehaviour {

	UITexture       tex; // アタッチしてあるUITextureコンポーネント
	TweenColor      twnColor; // アタッチしてあるTweenColorコンポーネント
	TweenScale      twnScale; // アタッチしてあるTweenScaleコンポーネント
	
	// 初期化
	void Awake ()
	{
	    tex       = GetComponent<UITexture>();
	    twnColor  = GetComponent<TweenColor>();
	    twnScale  = GetComponent<TweenScale>();
	    
	    // 適当に徐々に現れて大きくなっていく感じのTweenを作る
	    float duration = UnityEngine.Random.Range( 0.3f, 0.7f );
        float r = 1;
        float g = 1;
        float b = 1;
        tex.color         = new Color( r, g, b );
	    twnColor.from     = new Color( r, g, b, 0.0f );
	    twnColor.to       = new Color( r, g, b, 0.9f );
	    twnColor.duration = duration;
	    
	    // For example, a startScale of 1.0 with a scaleFactor of 0.3 tweens x and y from 1.0 to
	    // 1.3, while z stays at 1.
	    float startScale = UnityEngine.Random.Range( 0.5f, 1.2f ); // 開始時のサイズ
	    float scaleFactor = UnityEngine.Random.Range( 0.2f, 0.4f ); // 開始時に対する拡大率
	    twnScale.from = new Vector3( startScale, startScale, 1.0f );
	    twnScale.to   = new Vector3( startScale + scaleFactor, startScale + scaleFactor, 1.0f );
	    twnScale.duration = duration;
	}

	
	// Use this for initialization
	void Start () {
	    // 再生開始(再度再生したいなら自分でもう一回Playすればよしなに開始される、
	    // 今回の場合、このゲームオブジェクトを生成しなおす事になりますがｗ)
	    twnColor.ResetToBeginning(); twnColor.SetStartToCurrentValue();
	    twnScale.ResetToBeginning(); twnScale.SetStartToCurrentValue();
	
	}
	
	// Update is called once per frame
	void Update () {
	    // 再生が終了したゲームオブジェクトを削除
	    if ( !twnScale.enabled ) Destroy( gameObject );
	}





}
