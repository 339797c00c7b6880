/*
 * Shows each configured splash object in turn by changing the alpha of its material color: fade
 * in, hold for waitTime seconds, fade out, then load nextScene. Start hides every splash and
 * starts the SplashAnim coroutine. Update forwards mouse clicks and new touches to NextSplash,
 * which moves splashNum forward and sets inChangeSplash. The coroutine then abandons its current
 * stage, hides the skipped splash and starts on the next one.
 */
using UnityEngine;
using System.Collections;

// スプラッシュアニメーションを扱うスクリプトです。
// シーン別に指定したスプラッシュファイルを表示し、指定したシーンに遷移する。
// Splash等に「スプラッシュ表示用のPlane」及び「SplashAnimation.cs」を付けてください。

public class SplashAnimation : MonoBehaviour {

    public string nextScene = string.Empty;		//	遷移先のシーンの名前
	
    public Splash[] splash;		//	スプラッシュ画像を配列化

    private Color initialColor = new Color(1, 1, 1, 0);	//	0
    private Color maxColor = new Color(1, 1, 1, 1);		//	1

	private bool inChangeSplash = false;
    private int splashNum = 0;

	void Start () 
	{
        //	デバッグ用
        if(splash.Length == 0)
        {
            // With no splashes configured, the scene change happens at once.
            NextScenes();
            return;
        }


        for(int i=0; i<splash.Length; i++)
        {
            splash[i].splashobj.renderer.material.color = initialColor;
        }
        StartCoroutine("SplashAnim");
	}

    //	スプラッシュフェード用
    IEnumerator SplashAnim()
    {
        while (true)
        {
            //	スプラッシュがロードしてある数だけ通る処理
            if (splashNum >= splash.Length)
            {
                break;
            }

			// Cleared at the start of each splash, so a skip only cuts short the splash it was
			// raised for.
			inChangeSplash = false;

            float deltatime = 0;

            //	スプラッシュ画像をフェードして徐々に見えるように表示
            while( deltatime < 1 )
            {
				if(inChangeSplash == true){ break; }

                // Each frame adds its duration, clamped to 1, so a fade lasts about one second,
                // roughly 60 frames at 60 frames per second.
                deltatime += Mathf.Clamp01(Time.deltaTime);

                float a = deltatime;
                splash[splashNum].splashobj.renderer.material.color = new Color(1, 1, 1, a);
                yield return null;
            }

			//	フェード中にスキップボタンを押されたら
			if(inChangeSplash == true)
			{
				// NextSplash has already advanced splashNum, so the skipped splash is at splashNum
				// - 1.
				splash[splashNum - 1].splashobj.renderer.material.color = initialColor;
				continue;
			}

            //	完全に見えるようになると完全一致
            splash[splashNum].splashobj.renderer.material.color = maxColor;

            // Hold time is measured from here in Time.time seconds and compared against this
            // splash's waitTime.
            float starttime = Time.time;    //    スプラッシュ開始時間
            yield return null;

            //    スプラッシュが見えている時間をfor文の
            while (Mathf.Abs(starttime - Time.time) < splash[splashNum].waitTime)
            {
				if(inChangeSplash == true){ break; }
				yield return null;
            }

			//	見えている最中にスキップボタンを押されたら
			if (inChangeSplash == true)
			{
				splash[splashNum - 1].splashobj.renderer.material.color = initialColor;
				continue;
			}
			


            deltatime = 0;
            yield return null;

            //    フォーリング
            while (deltatime < 1)
            {
				if(inChangeSplash == true){ break; }
                deltatime += Mathf.Clamp01(Time.deltaTime);
                
                float a = 1 - deltatime;
                splash[splashNum].splashobj.renderer.material.color = new Color(1, 1, 1, a);
                yield return null;
            }

			//	フォーリング中にスキップボタンを押されたら
			if (inChangeSplash == true)
			{
				splash[splashNum - 1].splashobj.renderer.material.color = initialColor;
				continue;
			}


			//	スプラッシュ加算
            splashNum++;
            yield return null;
        }

		NextScenes();
        yield return null;
    }

    void Update()
    {
        //	左クリック
        if (Input.GetMouseButtonDown(0))
        {
            NextSplash();
        }

        //	タッチされたら
        if (Input.touchCount != 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            NextSplash();
        }
    }


    void NextSplash()
    {
		// Ignored once every splash has been shown, or when the current splash has inChange set to
		// false.
		if(splashNum >= splash.Length){ return; }
		if(splash[splashNum].inChange == false){ return; }
		this.inChangeSplash = true;
		this.splashNum++;
    }

    void NextScenes()
    {
		// With no next scene named, the sequence just ends on the current scene.
		if(string.Empty == this.nextScene){ return; }

		Application.LoadLevel(nextScene);
    }

    /// <summary>
    /// スプラッシュ画像用のアニメーション、見えている時間、次スプラッシュに切り替えできるか
    /// </summary>
    [System.Serializable]
    public class Splash
    {
        /// <summary>
        /// Needs a renderer, because the alpha of its material color is animated.
        /// </summary>
        public GameObject splashobj;		//	表示するスプラッシュのオブジェクト
        public float waitTime;			//	次のスプラッシュが来るまでの時間
        /// <summary>
        /// Defaults to true, so a splash can be skipped unless this is cleared in the Inspector.
        /// </summary>
        public bool inChange = true;	//	切り替えが可能か
    }
}
