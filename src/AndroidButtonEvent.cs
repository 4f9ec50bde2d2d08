using System;
using UnityEngine;

/// <summary>
/// Raises onBackButtonPressed when Android's back key (Escape in Unity) goes down.
/// </summary>
public class AndroidButtonEvent : MonoBehaviour {

	public static event Action onBackButtonPressed;

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && onBackButtonPressed != null) {
			onBackButtonPressed();
		}
	}
}
