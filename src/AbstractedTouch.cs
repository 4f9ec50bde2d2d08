using UnityEngine;

/// <summary>
/// A touch as InputManager hands it to ITouchEverywhere listeners.
/// </summary>
public class AbstractedTouch {

	public TouchPhase phase;

	public int fingerId;

	// The touch as a world point of the HUD camera, the space of Movelet's points.
	public Vector3 camWorldPosition;
}
