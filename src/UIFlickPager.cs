/*
 * Turns a quick swipe of the first touch into a SendMessage call. Update records the start on
 * Began and checks time, distance and the optional screen box on Ended. OnFlick, which is virtual,
 * sends to nextPageTarget for a leftward swipe and to prevPageTarget for a rightward one.
 */
using UnityEngine;


public class UIFlickPager : MonoBehaviour
{
	
	public GameObject nextPageTarget;
	
	public GameObject prevPageTarget;
	
	public string nextPageMethod = string.Empty;
	
	public string prevPageMethod = string.Empty;
	
	/// <summary>
	/// Minimum swipe length in screen pixels.
	/// </summary>
	public float thresholdDistance = 120.0f;
	
	/// <summary>
	/// Maximum swipe duration in seconds.
	/// </summary>
	public float thresholdTime = 0.3f;
	
	private Vector2 touchStartPosition = Vector2.zero;
	
	private float touchStartTime;
	
	[SerializeField]
	public Transform leftTop;
	
	[SerializeField]
	public Transform rightButtom;
	
	[SerializeField]
	public Camera UICamera;
	
	void Update()
	{
		if(Input.touchCount == 0) return;
		Debug.Log("TouchCount" + Input.touchCount);
		var touch = Input.touches[0];
		
		if(touch.phase == TouchPhase.Began)
		{
			touchStartPosition = touch.position;
			touchStartTime = Time.time;
		}
		
		if(touch.phase == TouchPhase.Ended)
		{
			var sec = Time.time - touchStartTime;
			var touchEndPosition = touch.position;
			// Straight-line distance only; the path between start and end is ignored.
			var dist = Vector2.Distance(touchStartPosition, touch.position);
			var vec = touchEndPosition - touchStartPosition;
			
			bool isArea = false;
			// With either corner unset, the area check is skipped and the whole screen counts.
			if(leftTop == null|| rightButtom == null)
			{
				isArea = true;
			}
			else
			{
				isArea = IsEffectiveArea(touchStartPosition) && IsEffectiveArea(touchEndPosition);
			}
			
			Debug.Log("isArea : " + isArea);
			Debug.Log("Start " + touchStartPosition.x + " : " +  touchStartPosition.y);
			Debug.Log("end " + touchEndPosition.x + " : " +  touchEndPosition.y);
			
			// Example: 200 px in 0.2 s passes; 100 px fails the 120 px distance, and 0.5 s fails
			// the 0.3 s time.
			if(sec < thresholdTime && dist > thresholdDistance && isArea)
				OnFlick(touch.position, vec, sec);
		}
		
		if(touch.phase == TouchPhase.Canceled)
		{
			touchStartPosition = Vector2.zero;
			touchStartTime = 0;
		}
	}
	
	public virtual void OnFlick(Vector2 endPosition, Vector2 vec, float time)
	{
		Debug.Log(string.Format("Flick!!  endPoint x:{0} y:{1} vec x:{2} y:{3} time:{4}", endPosition.x, endPosition.y, vec.x, vec.y, time));
		
		// A swipe counts as horizontal only if |x| exceeds 2|y|. Example: (-150, 60) gives 150 >
		// 120, so it goes to next.
		if(System.Math.Abs(vec.x) > System.Math.Abs(vec.y * 2))
		{
			if(vec.x < 0)
			{
				if(nextPageTarget != null)
				{
					nextPageTarget.SendMessage(nextPageMethod);
				}
			}
			else
			{
				if(prevPageTarget != null)
				{
					prevPageTarget.SendMessage(prevPageMethod);
				}
			}
		}
	}
	
	//-----------------------------------------------
	//指定した座標が指定エリア内かどうか
	//-----------------------------------------------
	bool IsEffectiveArea(Vector3 pos)
	{
		
		Vector3 leftTopPos, rightButtomPos;
		// The corners are projected to screen space on every call, so UICamera must be set
		// whenever the corners are.
		leftTopPos   = UICamera.WorldToScreenPoint(leftTop.position);
		rightButtomPos = UICamera.WorldToScreenPoint(rightButtom.position);
		
		Debug.Log(string.Format("left: {0}  top: {1}  right: {2}  buttom: {3}", leftTopPos.x, leftTopPos.y, rightButtomPos.x, rightButtomPos.y));
		
		// Screen y grows upward, so a point inside the box has y at or below top and at or above
		// bottom.
		if(leftTopPos.x <= pos.x  && rightButtomPos.x >= pos.x && leftTopPos.y >= pos.y && rightButtomPos.y <= pos.y)
		{
			return true;
		}
		
		return false;
	}
}
