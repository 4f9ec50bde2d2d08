using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Routes each frame's touches: a claimed finger (FingerInputManager) to its listener alone, any
/// other touch to the registered listeners until one takes it, and a touch nobody took to the
/// TouchAware targets under it.
/// </summary>
public class InputManager : MonoBehaviour {

	private List<ITouchEverywhere> listeners = new List<ITouchEverywhere>();

	public static InputManager Get () {
		return SbManagerProvider.Get<InputManager>();
	}

	public void RegisterForTouchEvents (ITouchEverywhere listener) {
		if (!listeners.Contains(listener)) {
			listeners.Add(listener);
		}
	}

	public void UnRegisterFromTouchEvents (ITouchEverywhere listener) {
		listeners.Remove(listener);
	}

	void Update () {
		if (Input.touchCount == 0) {
			return;
		}
		// Movelet's points live under the HUD camera; scenes without one use the main camera.
		GameObject hud = GameObject.Find("Hud Camera");
		Camera cam = hud != null ? hud.GetComponent<Camera>() : Camera.main;
		foreach (Touch touch in Input.touches) {
			AbstractedTouch abstractedTouch = new AbstractedTouch();
			abstractedTouch.phase = touch.phase;
			abstractedTouch.fingerId = touch.fingerId;
			abstractedTouch.camWorldPosition = cam.ScreenToWorldPoint(touch.position);
			Route(touch, abstractedTouch);
		}
	}

	private void Route (Touch touch, AbstractedTouch abstractedTouch) {
		ITouchEverywhere owner = FingerInputManager.Get().GetListener(touch.fingerId);
		if (owner != null) {
			owner.OnTouch(abstractedTouch);
			return;
		}
		// The manager outlives the scene: listeners destroyed with it are dropped. The others may
		// (un)register while handling the touch, hence the copy.
		listeners.RemoveAll(listener => (Object)listener == null);
		foreach (ITouchEverywhere listener in listeners.ToArray()) {
			// false: the listener took the touch.
			if (!listener.OnTouch(abstractedTouch)) {
				return;
			}
		}
		RaycastTargets(touch);
	}

	/// <summary>
	/// Offers the touch to the targets hit through each camera that shows the TouchAware layer,
	/// the highest depth first, nearest first, each collider once, until one takes it.
	/// </summary>
	private void RaycastTargets (Touch touch) {
		int mask = 1 << (int)Layers.TouchAware;
		List<Collider> offered = new List<Collider>();
		foreach (Camera cam in Camera.allCameras.OrderByDescending(c => c.depth)) {
			if ((cam.cullingMask & mask) == 0) {
				continue;
			}
			RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(touch.position), Mathf.Infinity, mask);
			foreach (RaycastHit hit in hits.OrderBy(h => h.distance)) {
				if (offered.Contains(hit.collider)) {
					continue;
				}
				offered.Add(hit.collider);
				ITouchAware target = hit.collider.GetComponent<ITouchAware>();
				if (target != null && !target.OnTouch(touch.phase, touch.position, hit)) {
					return;
				}
			}
		}
	}
}
