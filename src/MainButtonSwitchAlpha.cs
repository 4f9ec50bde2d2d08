using UnityEngine;

/// <summary>
/// A button that shows an on/off setting: its colour at full alpha when on, at offAlpha when off.
/// </summary>
public class MainButtonSwitchAlpha : MainButton {

	public float offAlpha = 0.5f;

	// Start and OnDestroy are for buttons that follow a state of their own (GPlusButton).
	protected virtual void Start () {
	}

	protected virtual void OnDestroy () {
	}

	public void SetState (bool on) {
		Material material = GetComponent<Renderer>().material;
		Color color = material.color;
		color.a = on ? 1f : offAlpha;
		material.color = color;
	}
}
