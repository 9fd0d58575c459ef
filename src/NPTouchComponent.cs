/*
 * Base touch handler: touchDown, touchMove and touchUp return false unless overridden, and
 * touchCancel defaults to touchUp.
 */
using UnityEngine;

public class NPTouchComponent : MonoBehaviour
{
	public virtual bool touchDown(NPTouch touch)
	{
		return false;
	}

	public virtual bool touchMove(NPTouch touch)
	{
		return false;
	}

	public virtual bool touchUp(NPTouch touch)
	{
		return false;
	}

	public virtual void touchesUpdated()
	{

	}

	public virtual void touchCancel(NPTouch touch)
	{
		touchUp(touch);
	}
}
