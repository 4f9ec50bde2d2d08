using UnityEngine;

/// <summary>
/// The menu's help panel; the menu shows and hides its GameObject.
/// </summary>
public class MenuHelpScreen : MonoBehaviour {
}
