/*
 * Shows a loading icon as a lazily created singleton. Instance instantiates a prefab from
 * Resources on first use, and Awake registers the component and hides its object. Play and Stop
 * switch the object and its animation together, and IsPlaying reads the active state. The
 * thumbnail variant reparents the icon under a given transform at half scale, and
 * StopForThumbnailPlay resets its local position and scale.
 */
using UnityEngine;

/// <summary>
/// ロード中アイコン
/// </summary>
public class UILoadingIndicator : MonoBehaviour
{
    private static UILoadingIndicator instance = null;
    private Transform myTransform;

    public float MoverCoordY;

    /// <summary>
    /// インスタンス取得
    /// </summary>
    /// <value>The instance.</value>
    public static UILoadingIndicator Instance
    {
        // Reuses the prefab's own component when it has one and adds one otherwise.
        get
        {
            if (instance == null)
            {
                GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/KuruKuru"));
                if (obj != null)
                {
                    if (obj.GetComponent<UILoadingIndicator>())
                    {
                        instance = obj.GetComponent<UILoadingIndicator>();
                    }
                    else
                    {
                        instance = obj.AddComponent<UILoadingIndicator>();
                    }

                    // A very high depth draws the icon over other widgets.
                    obj.GetComponent<UISprite>().depth = 99999;
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// Starts hidden at local z 2; whichever copy wakes last becomes the shared instance.
    /// </summary>
    private void Awake()
    {
        myTransform = transform;
        myTransform.localPosition = new Vector3(0f, 0f, 2f);
        instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        // Resets world position and scale before showing, undoing the offset and half scale left
        // by PlayOverScrollCamera.
        gameObject.transform.position = Vector3.zero;
        gameObject.transform.localScale = Vector3.one;

        gameObject.SetActive(true);
        animation.Play();

        Debug.Log("UILoadingIndicator Play");
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        gameObject.SetActive(false);
        animation.Stop();

        Debug.Log("UILoadingIndicator Stop");
    }

    /// <summary>
    /// 再生中確認
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    public bool IsPlaying()
    {
        // Playing is judged by whether the object is active, since Play and Stop switch it
        // together with the animation.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Places the icon under parentTrans with a small offset at half scale, then shows it.
    /// </summary>
    public void PlayOverScrollCamera(Transform parentTrans)
    {
        SwitchToScrollViewCameraForThumbnail(parentTrans);
        gameObject.SetActive(true);
        animation.Play();
    }

    /// <summary>
    /// サムネイルの読み込み用
    /// </summary>
    public void StopForThumbnailPlay()
    {
        gameObject.SetActive(false);
        animation.Stop();

        myTransform.localPosition = new Vector3(0, 0, 2);
        myTransform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// ローディングを最前面のスクロールビューカメラで表示する処理
    /// </summary>
    private void SwitchToScrollViewCameraForThumbnail(Transform parentTrans)
    {
        myTransform = transform;

        Camera[] cameras = Camera.allCameras;
        foreach (Camera camera in cameras)
        {
            if (camera != null)
            {
                if (camera.name == "UIScrollViewCamera")
                {
                }
            }
        }

        // Leaves the object inactive; PlayOverScrollCamera activates it afterwards.
        myTransform.parent = parentTrans;
        myTransform.localPosition = new Vector3(-0.35f, 0f, -1f);
        myTransform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Clears the static reference so the next Instance access builds a new icon.
        instance = null;
    }
}
