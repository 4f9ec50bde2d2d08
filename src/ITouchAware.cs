using UnityEngine;

/// <summary>
/// A touch target on layer TouchAware. InputManager hands it the touches no listener took, when a
/// raycast hits its collider.
/// </summary>
public abstract class ITouchAware : MonoBehaviour {

	// Asking for the manager starts touch routing in any scene that has a target.
	protected virtual void Awake () {
		InputManager.Get();
	}

	/// <summary>
	/// Returns true to pass the touch on to the next target behind, false to take it.
	/// </summary>
	public abstract bool OnTouch (TouchPhase phase, Vector2 position, RaycastHit hitInfo);
}
