using System;
using UnityEngine;

/// <summary>
/// The menu's game mode button: a tap raises DifficultyButton.onActivate instead of MainButton's.
/// </summary>
public class DifficultyButton : MainButton {

	public static new event Action<string> onActivate;

	protected override void Activate () {
		if (onActivate != null) {
			onActivate(buttonId);
		}
	}
}
