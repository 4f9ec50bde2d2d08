/*
 * Shows or hides its object; Blink ignores beatTime and only activates it.
 */
using UnityEngine;

public class HUDDangerBlink : MonoBehaviour
{
	public void Blink(float beatTime)
	{
		base.gameObject.SetActive(true);
	}

	public void StopBlink()
	{
		base.gameObject.SetActive(false);
	}
}
