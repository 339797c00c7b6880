/*
 * Keeps one reusable MonsterDetailInfo, instantiated from a Resources prefab under this object.
 * CreateWindow moves it into a caller's panel, fills it and shows it, and CloseWindow moves it
 * back here and hides it. Only the first instance becomes Single; later ones destroy their
 * GameObject.
 */
using UnityEngine;

public class MonsterDetailInfoManager : MonoBehaviour {

    private static MonsterDetailInfoManager single = null;
    public static MonsterDetailInfoManager Single
    {
        get { return single; }
    }

    private MonsterDetailInfo mdInfo = null;

    void Awake() {
        if (single == null) {
            single = this;
        }
        else {
            Destroy( gameObject );
        }
        mdInfo_Init();

        CloseWindow();
    }

    void mdInfo_Init() {
        Object obj = Resources.Load( "Prefab/MenuMonster/MonsterDetailInfo" );
        GameObject work = Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;
        
        // Parented here so CloseWindow returns it to the same place.
        work.transform.parent = transform;
        work.transform.localPosition = Vector3.zero;
        work.transform.localScale = Vector3.one;
        work.name = "MonsterDetailInfo";
        mdInfo = work.GetComponent<MonsterDetailInfo>();
    }

    void OnDestroy()
    {
        if (single == this)
        {
            single = null;
            // Destroyed explicitly because it may sit under another panel when the manager goes
            // away.
            if (mdInfo != null)
            {
                Destroy(mdInfo.gameObject);
                mdInfo = null;
            }
            

        }
    }

    public MonsterDetailInfo CreateWindow( GameObject panel, GameObject msgTarget, int index, CharacterParameter param = null, bool isFacebookButton = false)
    {
        if (null == mdInfo )
        {
            mdInfo_Init();
        }

        // Reparents into the caller's panel; the loop below copies that panel's layer to every
        // child, inactive ones included.
        mdInfo.transform.parent = panel.transform;

        mdInfo.transform.localScale = Vector3.one;
        mdInfo.transform.localPosition = Vector3.zero;
        mdInfo.SetUPData( msgTarget );

        if (param != null)
        {
            // Without param the previously shown monster stays on the panel.
            mdInfo.SetMonsterParam(ref param, isFacebookButton);
        }

        Transform[] all = mdInfo.transform.GetComponentsInChildren<Transform>(true);
        for ( int i = 0; i < all.Length; i++ ) {
            all[i].gameObject.layer = panel.layer;
        }
        mdInfo.gameObject.layer = panel.layer;


        mdInfo.gameObject.SetActive(true);
        return mdInfo;
    }
    public void CloseWindow() {

        mdInfo.transform.parent = transform;
        mdInfo.transform.localScale = Vector3.one;
        mdInfo.transform.localPosition = Vector3.zero;
        mdInfo.gameObject.SetActive(false);
    }
}
