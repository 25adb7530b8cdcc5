/*
 * Holds the five touch callbacks that a subclass invokes, so a screen handler can register begin,
 * move, pinch, per-frame and end reactions through one Init call before input is read.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformController : MonoBehaviour
{
	protected TouchCallback.Begin beginCallback;
	protected TouchCallback.Move moveCallback;
	protected TouchCallback.Scale scaleCallback;
	protected TouchCallback.Update updateCallback;
	protected TouchCallback.End endCallback;

	public virtual void Init(TouchCallback.Begin beginCallback, TouchCallback.Move moveCallback, TouchCallback.Scale scaleCallback, TouchCallback.Update updateCallback, TouchCallback.End endCallback)
	{
		this.beginCallback = beginCallback;
		this.moveCallback = moveCallback;
		this.scaleCallback = scaleCallback;
		this.updateCallback = updateCallback;
		this.endCallback = endCallback;
	}
}
