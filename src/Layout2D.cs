using UnityEngine;

/// <summary>
/// Base of 2D layout objects: SetScale records the object's laid-out scale, which GetScale gives
/// back as the full size when the object is scaled for an open or close.
/// </summary>
public class Layout2D : MonoBehaviour
{
	float layoutScale = 1f;

	protected Transform myTransform { get { return transform; } }

	public void SetScale()
	{
		layoutScale = myTransform.localScale.x;
	}

	public float GetScale()
	{
		return layoutScale;
	}
}
