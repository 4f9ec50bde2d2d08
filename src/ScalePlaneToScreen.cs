using UnityEngine;

/// <summary>
/// Scales its plane, a 1x1 quad in x/y, to fill the view of the camera among its parents.
/// </summary>
public class ScalePlaneToScreen : MonoBehaviour {

	void Start () {
		Camera camera = transform.parent.GetComponentInParent<Camera>();
		float height;
		if (camera.orthographic) {
			height = 2f * camera.orthographicSize;
		} else {
			// The view's height at the plane's distance in front of the camera.
			float distance = Vector3.Dot(transform.position - camera.transform.position, camera.transform.forward);
			height = 2f * distance * Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad / 2f);
		}
		transform.localScale = new Vector3(height * camera.aspect, height, transform.localScale.z);
	}
}
