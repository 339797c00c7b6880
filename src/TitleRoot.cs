/*
 * Drives the title screen panels. While obj[0]'s NoteStatementManager reports activeFlag, it swaps
 * obj[0] for obj[1] and obj[3]; once obj[1]'s TitleManager has restored data, it hides obj[1] and
 * shows obj[2]. Start hides obj[1] to obj[3] first, so obj needs four entries.
 */
using UnityEngine;

public class TitleRoot : MonoBehaviour {

    public int procState = 0;

    public GameObject[] obj = new GameObject[4];

    public Object NoteStatemt;
    public Object Title;

    void Start()
    {
        this.procState = 0;
        //旅人説明文非表示
        this.obj[1].SetActive(false);
        //End
        //Animation演出　非表示
        this.obj[2].SetActive(false);
        //End
        this.obj[3].SetActive(false);
    }

    void Update()
    {
        //旅人説明表示
        if (this.obj[0].GetComponent<NoteStatementManager>().activeFlag)
        {
			this.obj[0].SetActive(false);
            this.obj[1].SetActive(true);
            this.obj[3].SetActive(true);
        }
        //End
        //データ取得処理待ち那後にAnimation演出開始
        if (this.obj[1].GetComponent<TitleManager>().manager_restoredata != true)
        {
            return;
        }

        this.obj[1].SetActive(false);
        //Animation演出
        this.obj[2].SetActive(true);
        //End
    }

    void NextPanel()
    {
    }
}
