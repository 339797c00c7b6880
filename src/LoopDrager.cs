/*
 * Keeps a set of objects looping under a UICenterOnChild. Every late update it finds the object
 * nearest the pivot and moves its partner one distPosition to the left or right of it once the
 * partner drifts past a bound. The arrow taps place the partner on the chosen side and center on
 * it.
 */
using UnityEngine;

public class LoopDrager : MonoBehaviour
{
	[SerializeField]
	private Transform[] objects;

	[SerializeField]
	private UICenterOnChild centering;

	[SerializeField]
	private float distPosition = 480f;

	private void LateUpdate()
	{
		int indexNeed = GetNeedIndex();
		// The bound is the world x of a point distPosition to the right in this transform's local
		// space.
		float halfDistPosition = transform.TransformPoint(Vector3.right*distPosition).x;
		// Partner index is |need − (Length − 1)|: with two objects, 0 maps to 1 and 1 maps to 0;
		// with three objects, the middle index 1 maps to itself.
		int index = Mathf.Abs(indexNeed - (objects.Length - 1));
		float xOffset = objects[index].position.x;

		if( xOffset > halfDistPosition )
		{
			objects[index].localPosition = objects[indexNeed].localPosition + Vector3.left * distPosition;
		}
		else if( xOffset < -halfDistPosition )
		{
			objects[index].localPosition = objects[indexNeed].localPosition + Vector3.right * distPosition;
		}
	}

	public void TapButtonArrowL()
	{
		int indexNeed = GetNeedIndex();
		int index = Mathf.Abs(indexNeed - (objects.Length - 1));

		objects[index].localPosition = objects[indexNeed].localPosition + Vector3.left * distPosition;

		centering.CenterOn( objects[index] );

	}

	public void TapButtonArrowR()
	{
		int indexNeed = GetNeedIndex();
		int index = Mathf.Abs(indexNeed - (objects.Length - 1));

		objects[index].localPosition = objects[indexNeed].localPosition + Vector3.right * distPosition;

		centering.CenterOn( objects[index] );
	}

	private int GetNeedIndex()
	{
		float pivotX = transform.position.x;
		float minDist = float.MaxValue;
		
		int needIndex = 0;

		// The strict comparison keeps the earlier index on a tie in distance.
		for(int i = 0;i < objects.Length;++i){

			float dist = Mathf.Abs( objects[i].position.x - pivotX );

			if( minDist > dist )
			{
				minDist = dist;
				needIndex = i;
			}
		}

		return needIndex;
	}
}
