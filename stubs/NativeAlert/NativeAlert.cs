// Stand-in for the phone's own alert dialog (a native plugin): the alert is printed and stays open
// until one of its buttons is pressed through Press (the example's "answer TEXT").
using System;
using UnityEngine;

public static class NativeAlert {

	public static event Action<string> onButtonPressed;

	// The captions of the open alert; null when none is open.
	private static string[] openButtons;

	public static void Show(string title, string message, params string[] buttons) {
		openButtons = buttons;
		Debug.Log("Alert: " + title + " - " + message + " [" + string.Join("] [", buttons) + "]");
	}

	/// <summary>
	/// Closes the open alert and raises onButtonPressed with the caption; false, raising nothing,
	/// when no alert is open or it has no such button.
	/// </summary>
	public static bool Press(string caption) {
		if (openButtons == null || Array.IndexOf(openButtons, caption) < 0) {
			return false;
		}
		openButtons = null;
		if (onButtonPressed != null) {
			onButtonPressed(caption);
		}
		return true;
	}
}
