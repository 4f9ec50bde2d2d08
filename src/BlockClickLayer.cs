/*
 * Touch-aware layer whose OnTouch does nothing and returns false for every touch.
 */
using UnityEngine;

public class BlockClickLayer : ITouchAware
{
	public override bool OnTouch(TouchPhase phase, Vector2 position, RaycastHit hitInfo)
	{
		return false;
	}
}
