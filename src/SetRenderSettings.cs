/*
 * Copies the inspector values into the global RenderSettings on Awake, overriding ambient light
 * and fog; the skybox changes only when one is assigned.
 */
using UnityEngine;

public class SetRenderSettings : MonoBehaviour {

	public Color ambientLight = new Color32(51, 51, 51, 255);
	public bool fog;
	public FogMode fogMode = FogMode.ExponentialSquared;
	public Color fogColor = new Color32(128, 128, 128, 255);
	public float fogDensity = 0.01f;
	public float fogStartDistance;
	public float fogEndDistance = 300f;
	public Material skybox;

	private void Awake () {
		RenderSettings.ambientLight = ambientLight;
		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogDensity = fogDensity;
		RenderSettings.fogStartDistance = fogStartDistance;
		RenderSettings.fogEndDistance = fogEndDistance;

		if (skybox) {
			RenderSettings.skybox = skybox;
		}
	}
}
