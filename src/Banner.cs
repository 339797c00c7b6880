/*
 * Holds one banner's schedule, destination type and sprite settings, and applies them to the child
 * UISprite named "Background". BannerManager fills a fresh component through SetAll and then
 * assigns the atlas. IsDuringEvent compares the stored times with the local clock. The sprite name
 * is kept in a static field, so every Banner reads and writes one shared value.
 */
using UnityEngine;
using System;

/// <summary>
/// バナー情報管理
/// </summary>
public class Banner : MonoBehaviour 
{
    /// <summary>
    /// 開始時間
    /// </summary>
    public DateTime? startEventTime { get; set; }

    /// <summary>
    /// 終了時間
    /// </summary>
    public DateTime? endEventTime  { get; set; }

    /// <summary>
    /// バナースプライトのアトラス
    /// </summary>
    public UIAtlas atlas {
        set {
            // Finds the sprite here as well as in Awake, because the atlas can be assigned before
            // Awake has cached the Background sprite.
            if (sprite == null) {
                sprite = transform.FindChild("Background").GetComponent<UISprite>();
            }
            sprite.atlas = value;
        }
    }

    /// <summary>
    /// イベント名
    /// </summary>
    public string eventName { get; set; }

    /// <summary>
    /// Bannerアトラスに登録しているスプライト名
    /// </summary>
    public string spriteName { 
        get { return spritename; }
        set { spritename = value; }
    }

    /// <summary>
    /// Bannerボタンを押した時の遷移ページ種類
    /// </summary>
    public string type { get; set; }

    /// <summary>
    /// 現在イベント期間中か
    /// </summary>
    public bool IsDuringEvent {
        get {
            var isStart = true;
            var nowTime = DateTime.Now;
            // A null time means the period is open on that side. Both comparisons are strict: with
            // start 10:00 and end 18:00 the banner is active at 12:00, but not at exactly 10:00 or
            // exactly 18:00.
            if (startEventTime == null ||
                startEventTime < nowTime) {
                isStart = true;
            } else {
                isStart = false;
            }

            var isEnd = true;
            if (endEventTime == null ||
                endEventTime > nowTime) {
                isEnd = false;
            } else {
                isEnd = true;
            }

            if (isStart && !isEnd) {
                return true;
            }
            return false;
        }
    }


    private UISprite sprite;
    private static string spritename = string.Empty;

    public void SetAll(Banner banner)
    {
        this.endEventTime   = banner.endEventTime;
        this.startEventTime = banner.startEventTime;
        this.spriteName     = banner.spriteName;
        this.type           = banner.type;
    }

    void Awake()
    {
	    if(sprite == null) {
            sprite = transform.FindChild("Background").GetComponent<UISprite>();
            // Applies whatever value the shared static name holds when this component wakes.
            sprite.spriteName = spritename;
        }
    }
}
