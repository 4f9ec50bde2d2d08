using UnityEngine;

/// <summary>
/// Base of the gesture recognisers: UpdateInput reads the first touch of the frame.
/// </summary>
public abstract class AbstractInput : MonoBehaviour {

	protected bool touched;

	protected TouchPhase phase;

	// In fractions of the screen: (0, 0) bottom left, (1, 1) top right.
	protected Vector2 position;

	protected void UpdateInput () {
		touched = Input.touchCount > 0;
		if (touched) {
			Touch touch = Input.GetTouch(0);
			phase = touch.phase;
			position = new Vector2(touch.position.x / Screen.width, touch.position.y / Screen.height);
		}
	}
}
