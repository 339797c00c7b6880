/*
 * Groups the fields that describe one pop-up menu entry, with no behavior.
 */
using UnityEngine;

public class PopUpMenuData
{
	public string title;
	public string mes;
	public string iconPath;
	public MonoBehaviour script;
	public bool isBackButton;
    public int no;
}
