// Stand-in for Unity's engine (not Unity itself): plain rendering state with nothing drawn. Renderers,
// materials, texts, particles, lines and cameras keep what the scripts set, so the example can print it.
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Materials and renderers hold their state in fields. Camera converts between screen, viewport
	/// and world points from its transform, field of view and the Screen size.
	/// </summary>
	public class Material : Object {
		[SerializeField] internal Color m_Color = Color.white;
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		/// <summary>A blank material (the stand-in's own convenience: art is a placeholder here).</summary>
		public Material() { m_Name = "Material"; }

		public Material(Material source) {
			m_Name = source.m_Name;
			m_Color = source.m_Color;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return m_Color; } set { m_Color = value; } }

		public void SetColor(string propertyName, Color value) {
			// Only _Color is kept; Unity's SetColor stores any named colour property, which this
			// stub drops.
			if (propertyName == "_Color") {
				m_Color = value;
			}
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
	}

	public class Renderer : Behaviour {
		[SerializeField] internal Material m_Material;
		private bool ownsMaterial;

		public Material sharedMaterial {
			get { return m_Material; }
			set { m_Material = value; ownsMaterial = false; }
		}

		/// <summary>This renderer's own copy of its material, made on first use as in Unity.</summary>
		public Material material {
			get {
				if (!ownsMaterial) {
					m_Material = m_Material == null ? new Material() : new Material(m_Material);
					ownsMaterial = true;
				}
				return m_Material;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer {
		public float time = 5f;
	}

	public class LineRenderer : Renderer {
		[SerializeField] internal List<Vector3> positions = new List<Vector3>();
		public bool useWorldSpace = true;

		public void SetVertexCount(int count) {
			while (positions.Count < count) {
				positions.Add(Vector3.zero);
			}
			positions.RemoveRange(count, positions.Count - count);
		}

		public int positionCount { get { return positions.Count; } set { SetVertexCount(value); } }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	/// <summary>A run lasts duration / playbackSpeed seconds of game time; nothing is drawn.</summary>
	public class ParticleSystem : Behaviour {
		public float duration = 1f;
		public float playbackSpeed = 1f;
		public bool loop;
		public bool playOnAwake = true;
		private bool playing;
		private double startTime = double.NegativeInfinity;

		internal override void OnEngineAwake() {
			if (playOnAwake) {
				Play();
			}
		}

		public void Play() {
			playing = true;
			startTime = Engine.time;
		}

		public void Stop() { playing = false; }

		public bool isPlaying { get { return playing && (loop || Engine.time < startTime + duration / playbackSpeed); } }

		public bool IsAlive() { return isPlaying || Engine.time < startTime + duration / playbackSpeed; }
	}

	public enum FogMode {
		ExponentialSquared = 3
	}

	public static class RenderSettings {
		public static Color ambientLight;
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Material skybox;
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public int cullingMask = -1;

		/// <summary>
		/// This is read-only and always the screen ratio, while Unity's aspect can also be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				foreach (Camera c in allCameras) {
					if (c.CompareTag("MainCamera")) {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in Engine.SceneObjects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) {
						cameras.Add(c);
					}
				}
				return cameras.ToArray();
			}
		}

		private Vector2 HalfSizeAt(float distance) {
			float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport) {
			Vector2 half = HalfSizeAt(viewport.z);
			Vector3 local = new Vector3((viewport.x - 0.5f) * 2f * half.x, (viewport.y - 0.5f) * 2f * half.y, viewport.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 world) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			Vector2 half = HalfSizeAt(local.z);
			return new Vector3(local.x / (2f * half.x) + 0.5f, local.y / (2f * half.y) + 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			return ViewportToWorldPoint(new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 world) {
			Vector3 v = WorldToViewportPoint(world);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>From the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 screen) {
			Vector3 origin = ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}
	}
}
