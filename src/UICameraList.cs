/*
 * Keeps one static list of the NGUI UICamera components on objects carrying this script, so input
 * on all of them can be switched at once. Awake registers the UICamera on the same object and
 * OnDestroy removes it. The list is created lazily and, being static, outlives the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Rensaren;
using Debugger = Rensaren.Debugger;

/// <summary>
/// NGUIのカメラを一箇所で管理するクラス
/// </summary>
public class UICameraList : MonoBehaviour
{
    /// <summary>
    /// NGUIのカメラリスト
    /// </summary>
    public static List<UICamera> cameraList = null;

	// Use this for initialization
    /// <summary>
    /// Awakeで呼ばれます
    /// cameraListに項目を追加させます
    /// </summary>
	void Awake ()
    {
        if (cameraList == null)
        {
            cameraList = new List<UICamera>();
        }
        UICamera camera = GetComponent<UICamera>();
        if(camera != null)
        {
            cameraList.Add(camera);
        }
    }

    void OnDestroy ()
    {
        UICamera camera = GetComponent<UICamera>();
        if (camera != null && cameraList != null)
        {
            cameraList.Remove(camera);
        }
    }

    //
    // Macros
    //
#region Macros

    //
    // Public Method
    //
#region Public

    /// <summary>
    /// マウス、タッチでのイベントの発生を可能にします
    /// </summary>
    /// <param name="flg">The flag. An true, An false</param>
    /// <param name="layerNum">The layer number. LayerNumberのレイヤーのみのイベントを除去し、再点灯させたい場合、そのレイヤー値を格納してください。<br/>デフォルトは-1です。</param>
    public static void SetUICameraEnable(bool flg, int layerNum = -1)
    {
        if (cameraList == null)
        {
            return;
        }

        // Example: layerNum 5 gives mask 32, so SetUICameraEnable(false, 5) disables every camera
        // except those whose eventReceiverMask includes layer 5, which are enabled instead; with
        // -1 every camera simply gets flg.
        int repairLayer = (layerNum == -1) ? -1 : (1 << layerNum);
        foreach(UICamera camera in cameraList)
        {
            // Destroyed entries and cameras on inactive objects are left untouched.
            if (camera == null || !camera.gameObject.activeSelf)
            {
                continue;
            }

            int value = camera.eventReceiverMask.value;
            int res = value & repairLayer;
            if (layerNum == -1 || res == 0)
            {
                camera.enabled =  flg;
            }
            else
            {
                camera.enabled = !flg;
            }
        }
    }


#endregion

#endregion


}
