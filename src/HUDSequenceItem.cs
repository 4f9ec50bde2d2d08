/*
 * A HUD marker that switches between two materials. isActive remembers the state so the material
 * is replaced only on a real change. A null material leaves the current one in place but still
 * updates the flag.
 */
using UnityEngine;

public class HUDSequenceItem : MonoBehaviour
{
	public Material activeMaterial;

	public Material inactiveMaterial;

	public bool isActive;

	private void Start()
	{
		GetComponent<Renderer>().material = inactiveMaterial;
	}

	public void Activate()
	{
		if (!isActive && activeMaterial != null)
		{
			GetComponent<Renderer>().material = activeMaterial;
		}
		isActive = true;
	}

	public void Deactivate()
	{
		if (isActive && inactiveMaterial != null)
		{
			GetComponent<Renderer>().material = inactiveMaterial;
		}
		isActive = false;
	}
}
