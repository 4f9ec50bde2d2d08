using UnityEngine;

public class HUDDangerBlink : MonoBehaviour
{
	/// <summary>
	/// The beatTime argument is not used; the blink only toggles visibility.
	/// </summary>
	public void Blink(float beatTime)
	{
		base.gameObject.SetActive(value: true);
	}

	public void StopBlink()
	{
		base.gameObject.SetActive(value: false);
	}
}
