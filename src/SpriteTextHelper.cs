/*
 * Copies col onto the UILabel on the same object every frame, whenever the two colours differ.
 */
using UnityEngine;

[AddComponentMenu("EZ GUI/Helper/SpriteTextHelper")]
public class SpriteTextHelper: MonoBehaviour
{
	UILabel label;
	
	public Color col = new Color(1,1,1,1);
	
	void Awake()
	{
		if(label == null) 	label = GetComponent<UILabel>();
	}
	
	void Update()
	{
		if(label != null && col != label.color)  label.color = col;
	}
}
