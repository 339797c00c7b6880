/*
 * Page indicator with left and right buttons for a MonsterBoxListController. It shows the current
 * page as "page / total" counted from 1, wraps around at either end, and raises pageSeekEvent
 * after each move. Assigning MessageTarget reruns Start to refresh the label. isStart ensures the
 * button handlers are wired only once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIPageSeekObject : MonoBehaviour
{
	[SerializeField]
	private MonsterBoxListController messageTarget;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private UIButton buttonL;
	[SerializeField]
	private UIButton buttonR;
	private bool isStart;
	public Action pageSeekEvent;

	public MonsterBoxListController MessageTarget
	{
		get
		{
			return this.messageTarget;
		}
		set
		{
			this.messageTarget = value;
			// Calling Start again refreshes the label for the new target. The button wiring is
			// skipped because isStart is already set.
			this.Start();
		}
	}

	public void SetEnable()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		if (this.label != null)
		{
			this.label.text = this.GetBoxPageString();
		}
	}

	public void SetDisable()
	{
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		if (this.messageTarget == null)
		{
			if (this.label != null)
			{
				this.label.text = string.Empty;
			}
		}
		else if (this.label != null)
		{
			this.label.text = this.GetBoxPageString();
		}
		if (!this.isStart)
		{
			if (this.buttonL != null)
			{
				// Existing click handlers are cleared so each button calls only this object.
				if (this.buttonL.onClick == null)
				{
					this.buttonL.onClick = new List<EventDelegate>();
				}
				else
				{
					this.buttonL.onClick.Clear();
				}
                this.buttonL.onClick.Add(new EventDelegate(this, "TapButtonL"));
            }
			if (this.buttonR != null)
			{
				if (this.buttonR.onClick == null)
				{
					this.buttonR.onClick = new List<EventDelegate>();
				}
				else
				{
					this.buttonR.onClick.Clear();
				}
                this.buttonR.onClick.Add(new EventDelegate(this, "TapButtonR"));
            }
		}
		this.isStart = true;
	}

	private string GetBoxPageString()
	{
		if (this.messageTarget != null)
		{
			// Both values are stored from 0, so page 0 of pageMax 2 reads "1 / 3".
			return new StringBuilder().Append(this.messageTarget.page + 1).Append(' ').Append('/').Append(' ').Append(this.messageTarget.pageMax + 1).ToString();
		}
		return null;
	}

	private void TapButtonL()
	{
		if (this.messageTarget != null)
		{
			// A pageMax of 0 means there is a single page, so taps do nothing.
			if (this.messageTarget.pageMax == 0)
			{
				return;
			}
			int num = this.messageTarget.page - 1;
			// Going left from the first page wraps to the last page.
			if (num < 0)
			{
				num = this.messageTarget.pageMax;
			}
			this.messageTarget.UpdateList(num);
			if (this.label != null)
			{
				this.label.text = this.GetBoxPageString();
			}
			if (this.pageSeekEvent != null)
			{
				this.pageSeekEvent();
			}
		}
	}

	private void TapButtonR()
	{
		if (this.messageTarget != null)
		{
			if (this.messageTarget.pageMax == 0)
			{
				return;
			}
			int num = this.messageTarget.page + 1;
			// Going right from the last page wraps to page 0.
			if (num > this.messageTarget.pageMax)
			{
				num = 0;
			}
			this.messageTarget.UpdateList(num);
			if (this.label != null)
			{
				this.label.text = this.GetBoxPageString();
			}
			if (this.pageSeekEvent != null)
			{
				this.pageSeekEvent();
			}
		}
	}
}
