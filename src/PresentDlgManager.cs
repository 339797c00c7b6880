/*
 * Loads the PresentConfDlg prefab once in Awake. CreateDlg instantiates it under the given panel
 * at its origin and calls InitComponent at once, so the labels are bound before
 * CoroutinePresentDlg runs.
 */
using UnityEngine;

public class PresentDlgManager : MonoBehaviour
{

    GameObject prefabPresentDlg;

    private void Awake()
    {
        Debug.Log ("PresentDlgManager Awake");

        prefabPresentDlg = Resources.Load("Prefab/Menu/PresentConfDlg") as GameObject;
    }

    public PresentDlg CreateDlg( GameObject panel )
    {
        Debug.Log ("CreateDlg");
        GameObject obj = Util.MakeInstantiate(prefabPresentDlg, panel, Vector3.zero);
        PresentDlg dlg = obj.GetComponent<PresentDlg>();
        dlg.InitComponent();

        return dlg;
    }
}
