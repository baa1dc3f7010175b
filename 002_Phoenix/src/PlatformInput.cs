/*
 * Reads the primary pointer: the first touch on mobile, the left mouse button elsewhere.
 */
using UnityEngine;

public static class PlatformInput
{
	public static bool Active()
	{
		return Application.isMobilePlatform ? Input.touchCount > 0 : Input.GetMouseButton(0);
	}
	
	public static Vector3 Get()
	{
		Vector3 result;
		
		if (Application.isMobilePlatform)
		{
			if (Input.touchCount > 0)
			{
				var touch = Input.GetTouch(0);
				result = new Vector3(touch.position.x, touch.position.y, 0.0f);	
			}
			else
			{
				// With no touch on mobile, the position is the zero vector.
				result = Vector3.zero;
			}
		}
		else
		{
			result = Input.mousePosition;
		}
		
		return result;
	}
}
