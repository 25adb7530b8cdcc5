/*
 * Turns raw touches into the callbacks stored by PlatformController. One finger reports begin,
 * move and end; two or more moving fingers report the change in pinch distance. The update
 * callback fires every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchController : PlatformController
{
	Touch oneTouch;
	Touch twoTouch;
	float lastScaleDistance;
	float scaleDistance;
	/// <summary>
	/// Divisor for both drag and pinch values; a 100-pixel drag becomes 2.
	/// </summary>
	float rate = 50.0f;

	void Update()
	{
		//触控操作：单点触控
		if (Input.touchCount == 1)
		{
			oneTouch = Input.touches[0];
			if (oneTouch.phase == TouchPhase.Began)
			{
				//单点触控，触摸屏幕-开始
				if (beginCallback != null)
				{
					beginCallback(oneTouch.position);
				}
			}
			else if (oneTouch.phase == TouchPhase.Moved)
			{
				//单点触控，屏幕滑动
				if (moveCallback != null)
				{
					moveCallback(oneTouch.position, oneTouch.deltaPosition / rate);
				}
			}
			else if (oneTouch.phase == TouchPhase.Ended)
			{
				//单点触控，离开屏幕-结束
				if (endCallback != null)
				{
					endCallback(oneTouch.position);
				}
			}
        }

		//触控操作：两点或多点触控
        if (Input.touchCount > 1)
        {
            oneTouch = Input.touches[0];
            twoTouch = Input.touches[1];

            // A finger touching down starts a new pinch, so its first move measures from here.
            if (oneTouch.phase == TouchPhase.Began || twoTouch.phase == TouchPhase.Began)
            {
                lastScaleDistance = Vector2.Distance(oneTouch.position, twoTouch.position);
            }
            if (oneTouch.phase == TouchPhase.Moved && twoTouch.phase == TouchPhase.Moved)
            {
                scaleDistance = Vector2.Distance(oneTouch.position, twoTouch.position);
                scaleCallback((scaleDistance - lastScaleDistance) / rate);
                lastScaleDistance = scaleDistance;
            }
        }

		//触控操作：每帧检查
		if (updateCallback != null)
		{
			updateCallback();
		}
	}
}
