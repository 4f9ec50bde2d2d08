using System;
using UnityEngine;

/// <summary>
/// A button on layer TouchAware: a tap (a touch that begins on it and stays until it ends there)
/// raises onActivate with its buttonId. It takes every touch on it, so nothing behind reacts.
/// </summary>
public class MainButton : ITouchAware {

	public static event Action<string> onActivate;

	public string buttonId;

	public Color normalColor = Color.white;

	public Color highlightColor = Color.yellow;

	private bool buttonEnabled = true;

	private bool pressed;

	private int touchFrame;

	public override bool OnTouch (TouchPhase phase, Vector2 position, RaycastHit hitInfo) {
		// A tap began on the button and was on it in every frame (Unity reports a held touch each
		// frame) until it ended there.
		bool onSinceBegan = phase == TouchPhase.Began || (pressed && touchFrame == Time.frameCount - 1);
		touchFrame = Time.frameCount;
		pressed = onSinceBegan && buttonEnabled && phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		if (onSinceBegan && buttonEnabled && phase == TouchPhase.Ended) {
			Activate();
		}
		return false;
	}

	// DifficultyButton raises its own event instead.
	protected virtual void Activate () {
		if (onActivate != null) {
			onActivate(buttonId);
		}
	}

	/// <summary>
	/// A disabled button ignores taps.
	/// </summary>
	public void SetEnabled (bool isEnabled) {
		buttonEnabled = isEnabled;
	}

	public void Highlight () {
		GetComponent<Renderer>().material.color = highlightColor;
	}

	public void UnHighlight () {
		GetComponent<Renderer>().material.color = normalColor;
	}
}
