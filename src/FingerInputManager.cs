using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which listener claimed which finger; InputManager hands a claimed finger's touches to that
/// listener alone.
/// </summary>
public class FingerInputManager : MonoBehaviour {

	private Dictionary<int, ITouchEverywhere> listeners = new Dictionary<int, ITouchEverywhere>();

	public static FingerInputManager Get () {
		return SbManagerProvider.Get<FingerInputManager>();
	}

	public void RegisterListener (int fingerId, ITouchEverywhere listener) {
		listeners[fingerId] = listener;
	}

	public void UnRegisterListener (ITouchEverywhere listener) {
		foreach (int fingerId in new List<int>(listeners.Keys)) {
			if (listeners[fingerId] == listener) {
				listeners.Remove(fingerId);
			}
		}
	}

	/// <summary>
	/// The finger's listener, or null when it is free.
	/// </summary>
	public ITouchEverywhere GetListener (int fingerId) {
		ITouchEverywhere listener;
		// The manager outlives the scene: a claim left by a destroyed listener is dropped.
		if (listeners.TryGetValue(fingerId, out listener) && (Object)listener == null) {
			listeners.Remove(fingerId);
			return null;
		}
		return listener;
	}
}
