/*
 * Lays out instantiated rows along one axis, placing each at the running offset maxLength and then
 * adding length to it; distance picks y for HEIGTH and x for WIGHT. Create resets the offset and
 * fills the list through the Createiv coroutine, one row per frame, then raises onEndCreate; the
 * AddCreate and Add methods append rows. Delete moves later rows back one slot, destroys the row
 * and raises onDeleteList, and DefPosition resets the SpringPanel and the parent's position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScrollList : MonoBehaviour {
	public enum Distance{
		 WIGHT  = 0,
		 HEIGTH = 1,
	}

	public delegate void OnDeleteList();
	public delegate void OnEndCreate();
	public List<GameObject> objs = new List<GameObject>();

	public event OnEndCreate onEndCreate;
	public event OnDeleteList onDeleteList;

	protected GameObject _preselectedItem;
	protected GameObject _selectedItem;
 
 	/// <summary>
 	/// Gets or sets the selected item.
 	/// 
 	/// エラーが出て使いものになりそうにないので放置
 	/// </summary>
 	/// <value>The selected item.</value>
 	public GameObject SelectedItem{
		get {
			return _selectedItem;
		}
		set {
			// Setting the item that is already selected is ignored.
			if ( value == _selectedItem )
			{
				return;
			}
			_preselectedItem = _selectedItem;
			_selectedItem = value;
		}
	}

	private bool selected { get; set; }

	/// <summary>
	/// Spacing between rows along the chosen axis.
	/// </summary>
	public float length = 2;
	/// <summary>
	/// Offset where the next row is placed; after n evenly spaced rows it is n * length.
	/// </summary>
	public float maxLength;

	public Distance distance = Distance.HEIGTH;

	SpringPanel panel;

	public Vector3 defPosition;

	/// <summary>
	/// The starting localPosition is stored here and later used by DefPosition.
	/// </summary>
	protected virtual void Awake()
	{
		if (panel == null) {
			panel = this.gameObject.GetComponent<SpringPanel>();
		}
		defPosition = this.transform.localPosition;
	}

	private void UpdateListPos( GameObject p )
	{
		// Each row after p moves into the slot before it. Rows at y 0, 2, 4, 6 with length 2,
		// deleting the row at 2: the row at 4 moves to 2, old_pos becomes 6 - 2 = 4, and the last
		// row moves to 4.
		Vector3 pos,old_pos;
		old_pos = new Vector3();
		pos = new Vector3();
		bool raite = false;
		for (int i = 0; i < objs.Count; i++) {
			if(raite == true){
				if(objs.Count <= i + 1){
					pos = old_pos;
					objs[i].transform.localPosition = pos;
				}else{
					pos = old_pos;
					old_pos = objs[i + 1].transform.localPosition;
					switch(distance){
					case Distance.HEIGTH:
						old_pos.y -= length;
						break;
					case Distance.WIGHT:
						old_pos.x -= length;
						break;
					}
					objs[i].transform.localPosition = pos;
				}
				Debug.Log("old_pos : " + old_pos);
				Debug.Log("pos : " + pos);
			}else if(objs[i] == p){
				raite = true;
				pos = old_pos = objs[i].transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Setting maxLength to 0 makes the coroutine start at offset 0 and call DefPosition when it
	/// finishes.
	/// </summary>
	public void Create (GameObject parent, GameObject prefab ,int num){
		Debug.Log ("UIScrollList::Create");
		if (prefab == null) {
			return;
		}
		maxLength = 0;
		StartCoroutine (Createiv(parent, prefab, num));
	}

	public void AddCreate(GameObject parent, GameObject prefab, int num){
		if (prefab == null) {
			return;
		}
		StartCoroutine (Createiv (parent, prefab, num));
	}

	/// <summary>
	/// The text goes to a UILabel on the prefab copy's first child, so that child must have one.
	/// </summary>
	public void AddCreate(GameObject parent, GameObject prefab, string str){
		float hei = maxLength;

		GameObject obj = Instantiate (prefab) as GameObject;
		obj.transform.parent = parent.transform;
		obj.transform.localScale = new Vector3 (1, 1, 1);
		var textobj = obj.transform.GetChild (0).gameObject;
		var labelobj = textobj.GetComponent<UILabel> ();
		labelobj.text = str;
		switch (distance) {
		case Distance.HEIGTH:
			obj.transform.localPosition = new Vector3 (0, hei, 0);
			break;
		case Distance.WIGHT:
			obj.transform.localPosition = new Vector3 (hei, 0, 0);
			break;
		}
		objs.Add (obj);

		hei += length;
		
		maxLength = hei;
	}

	public void AddCreate(GameObject parent, GameObject prefab){
		float hei = maxLength;
		
		GameObject obj = Instantiate (prefab) as GameObject;
		obj.transform.parent = parent.transform;
		obj.transform.localScale = new Vector3 (1, 1, 1);
		switch (distance) {
		case Distance.HEIGTH:
			obj.transform.localPosition = new Vector3 (0, hei, 0);
			break;
		case Distance.WIGHT:
			obj.transform.localPosition = new Vector3 (hei, 0, 0);
			break;
		}
		objs.Add (obj);
		
		hei += length;
		
		maxLength = hei;
	}

	/// <summary>
	/// Reparents and moves the given object itself, not a copy. Setting parent keeps the world
	/// transform, so the old local scale is put back afterwards; the position is then replaced by
	/// the slot position.
	/// </summary>
	public void Add(GameObject parent, GameObject prefab)
	{
		float hei = maxLength;
		
        Vector3 scale = prefab.transform.localScale;
        Vector3 position = prefab.transform.localPosition;
        prefab.transform.parent = parent.transform;
		prefab.transform.localScale = scale;
        prefab.transform.localPosition = position;
		switch (distance) {
		case Distance.HEIGTH:
			prefab.transform.localPosition = new Vector3 (0, hei, 0);
			break;
		case Distance.WIGHT:
			prefab.transform.localPosition = new Vector3 (hei, 0, 0);
			break;
		}
		objs.Add (prefab);
		
		hei += length;
		
		maxLength = hei;
	}

	/// <summary>
	/// Waits one frame before the first row and after each one; maxLength is updated only after the
	/// loop.
	/// </summary>
	IEnumerator Createiv (GameObject parent, GameObject prefab ,int num){
		yield return null;
		float hei = maxLength;
		for (int i = 0; i < num; ++i)
		{
			GameObject obj = Instantiate (prefab) as GameObject;
			obj.transform.parent = parent.transform;
			obj.transform.localScale = new Vector3 (1, 1, 1);
			switch (distance) {
			case Distance.HEIGTH:
				obj.transform.localPosition = new Vector3 (0, hei, 0);
				break;
			case Distance.WIGHT:
				obj.transform.localPosition = new Vector3 (hei, 0, 0);
				break;
			}
			objs.Add (obj);
			
			hei += length;
			
			yield return null;
		}

		// A maxLength of 0 means the list was filled from offset 0, so the panel is reset. With
		// num 3 and length 2, rows go to 0, 2 and 4, and maxLength becomes 6.
		if(maxLength == 0f)
		{
			DefPosition(parent);
		}
		maxLength = hei;
		yield return null;
		if (onEndCreate != null) {
			onEndCreate();		   
		}
	}

	/// <summary>
	/// Needs a SpringPanel on this object. The panel is turned on only to set its target to the
	/// origin and then turned off so it does not animate, and the parent is moved back to this
	/// object's starting position.
	/// </summary>
	public void DefPosition(GameObject parent)
	{
		if (panel == null) {
			panel = this.gameObject.GetComponent<SpringPanel>();
		}
		if(!panel.enabled){
		   panel.enabled = true;
		}
		//パネルの位置を上の方に飛ばす。 SpringPanelのバグを回避するために
		panel.target = new Vector3 (0f, 0f, 0);
		panel.enabled = false;
		parent.transform.localPosition = defPosition;
	}

	/// <summary>
	/// Indexes at or past the end are ignored; a negative index throws from the list indexer. Rows
	/// are repositioned before removal, while p is still in objs.
	/// </summary>
	public void Delete (int num){
		if (num >= objs.Count) {
			return;
		}
		UpdateListPos (objs [num]);
		Destroy (objs [num]);
		objs.RemoveAt (num);
		// Each removed row gives back one length of offset.
		maxLength -= length;
		if (onDeleteList != null) {
			onDeleteList();
		}
	}

	/// <summary>
	/// An object that is not in the list is ignored.
	/// </summary>
	public void Delete (GameObject p){
		int num = objs.IndexOf (p);
		if (num < 0) {
			return;
		}
		UpdateListPos (p);
		Destroy (p);
		objs.Remove(p);
		maxLength -= length;
		if (onDeleteList != null) {
			onDeleteList();
		}
	}

	/// <summary>
	/// Removes from the back so RemoveAt does not shift the indexes still to visit.
	/// </summary>
	public void AllDelete(){
		for (int i = objs.Count-1; i >= 0; i--) {
			Destroy (objs [i]);
			objs.RemoveAt(i);
		}
		maxLength = 0;
		if (onDeleteList != null) {
			onDeleteList();
		}
	}

	/// <summary>
	/// Returns -1 when the object is not in the list.
	/// </summary>
	public int SearchObjectListNumber(GameObject obj)
	{
		return objs.IndexOf (obj);
	}
}
