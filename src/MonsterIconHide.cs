/*
 * Hides whole rows of a UIGrid's children once they scroll outside a UIPanel's vertical bounds.
 * Init splits the children into rows of maxPerLine and picks one representative widget per row.
 * After a one-frame wait, LateUpdate compares each representative with the panel every frame and
 * changes a row's objects only when its hidden state changes. Init must be called once the
 * children are in place, and without a UIGrid the component destroys itself.
 */
using UnityEngine;

public class MonsterIconHide : MonoBehaviour
{
	public UIPanel panel;
	private GameObject[] objects;
	private UIWidget[] icons;
	
	private UIGrid grid;
	
	private bool[] isHide;
	// Use this for initialization
	void Start ()
	{
		this.grid = this.gameObject.GetComponent<UIGrid>();
		if(this.grid == null)
		{
			Object.Destroy(this);
			return ;
		}
	}
	
	public void Init()
	{
		if(this.grid == null)
		{
			this.Start();
		}
		Transform[] childArray = new Transform[this.transform.childCount];
		for(int i = 0; i < childArray.Length; ++i)
		{
			childArray[i] = this.transform.GetChild(i);
		}
		// Rounds up to whole rows and needs maxPerLine above zero: 11 children at 5 per line give
		// (11-1)/5+1 = 3 rows.
		this.lineCnt = childArray.Length > 0 ? (childArray.Length-1) / this.grid.maxPerLine +1 : 0;
		
		this.objects = new GameObject[childArray.Length];
		this.icons = new UIWidget[this.lineCnt];
		this.isHide = new bool[this.lineCnt];
		
		for(int i = 0; i < childArray.Length; ++i)
		{
			this.objects[i] = childArray[i].gameObject;
			// The first child of each row must contain at least one widget (inactive ones count).
			// Its largest widget by width times height stands for the whole row.
			UIWidget[] widgets = this.objects[i].GetComponentsInChildren<UIWidget>(true);
			int maxSize = -1;
			int maxIndex = -1;
			for(int j = 0; j < widgets.Length; ++j)
			{
				int size = widgets[j].width * widgets[j].height;
				if(size > maxSize)
				{
					maxSize = size;
					maxIndex = j;
				}
			}
			if(i % this.grid.maxPerLine == 0)
			{
				int line = i / this.grid.maxPerLine;
				this.icons[line] = widgets[maxIndex];
				this.isHide[line] = false;
			}
		}
		// Makes LateUpdate skip one frame before the first visibility test.
		this.isWait = true;
	}
	
	private int lineCnt;
	private bool isWait;
	void LateUpdate()
	{
		if(!this.isWait)
		{
			this.IsHide();
		}
		else
		{
			this.isWait = false;
		}
	}
	private void IsHide()
	{
		if(this.lineCnt <= 0 || this.panel == null)
		{
			Debug.Log(this.panel);
			return ;
		}
		Vector3[] panelPosition = this.panel.worldCorners;
		// Corners 1 and 3 supply the top and bottom edges. Widening the panel by 0.1 on each side
		// keeps rows that sit right at the border visible.
		panelPosition[1].y += 0.1f;
		panelPosition[3].y -= 0.1f;
		for(int i = 0; i < this.lineCnt; ++i)
		{
			Vector3[] iconPosition = this.icons[i].worldCorners;
			
			// A row is hidden when its representative lies wholly below the panel's bottom edge or
			// wholly above its top edge.
			if(panelPosition[3].y > iconPosition[1].y)
			{
				this.Hide(true,i);
			}
			else if(panelPosition[1].y < iconPosition[3].y)
			{
				this.Hide(true,i);
			}
			else
			{
				this.Hide(false,i);
			}
		}
	}
	
	private void Hide(bool value,int line)
	{
		// The cached state means SetActive is called only when a row changes between hidden and
		// shown.
		if(this.isHide[line] == value)
		{
			return ;
		}
		int idx = line * this.grid.maxPerLine;
		int end = Mathf.Min(idx + this.grid.maxPerLine,this.objects.Length);
		for(int i = idx; i < end; ++i)
		{
			// The first object of the first row and of the last row is never deactivated.
			if(i == idx && (line == 0 || line == this.lineCnt -1))
			{
				continue ;
			}
			this.objects[i].SetActive(!value);
		}
		this.isHide[line] = value;
	}
}
