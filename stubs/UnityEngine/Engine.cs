// Stand-in for Unity's engine (not Unity itself): the one entry that is not Unity's. The example and
// the tests use it to register scene builders, load scenes, feed input and step frames. It sends the
// messages Unity sends, in Unity's order, and copies objects the way Unity serialises them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Queue<Touch[]> queuedTouches = new Queue<Touch[]>();
		private static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		private static int deferDepth;

		internal static double time;
		internal static float deltaTime;
		internal static long frame;
		internal static string pendingScene;
		internal static int screenWidth = 1280;
		internal static int screenHeight = 720;
		internal static float screenDpi = 320;

		/// <summary>Where Debug.Log, sounds, opened addresses and alerts print.</summary>
		public static TextWriter Output = Console.Out;

		/// <summary>Exceptions thrown by scripts; like Unity, the engine logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static string PlayerPrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "heartbeat", "prefs.txt");

		public static bool QuitRequested { get; internal set; }
		public static string CurrentScene { get; private set; }

		/// <summary>Every live object of the scene (prefabs left out), in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects {
			get { return objects.Where(go => !go.destroyed && !go.isPrefab).ToList(); }
		}

		public static void Print(string line) { Output.WriteLine(line); }

		public static void SetScreen(int width, int height, float dpi) {
			screenWidth = width;
			screenHeight = height;
			screenDpi = dpi;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>A root object outside the scene: no messages and no frames until it is copied.</summary>
		public static GameObject Prefab(string name) {
			GameObject go = new GameObject(name);
			go.prefabRoot = true;
			return go;
		}

		public static void QueueTouches(params Touch[] touches) { queuedTouches.Enqueue(touches); }

		public static void QueueKeyDown(KeyCode key) { queuedKeys.Add(key); }

		/// <summary>The object's screen point through the camera among its parents, else the main camera.</summary>
		public static Vector2 ScreenPointOf(GameObject go) {
			Camera camera = go.GetComponentInParent<Camera>() ?? Camera.main;
			return camera.WorldToScreenPoint(go.transform.position);
		}

		/// <summary>Drops every object (kept ones too), the scenes, the queued input and the time.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) {
				DestroyNow(go);
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			scenes.Clear();
			queuedTouches.Clear();
			queuedKeys.Clear();
			Input.currentTouches = new Touch[0];
			Input.keysDown.Clear();
			Exceptions.Clear();
			Social.Reset();
			PlayerPrefs.Unload();
			time = 0;
			deltaTime = 0;
			frame = 0;
			Time.timeScale = 1f;
			deferDepth = 0;
			pendingScene = null;
			CurrentScene = null;
			QuitRequested = false;
			Output = Console.Out;
			SetScreen(1280, 720, 320);
		}

		/// <summary>
		/// Drops every object not kept by DontDestroyOnLoad, then builds the scene. Awake and OnEnable of
		/// what the builder made come after it has returned, as Unity sets every field first.
		/// </summary>
		public static void LoadScene(string name) {
			pendingScene = null;
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToList()) {
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) {
					DestroyNow(go);
				}
			}
			CurrentScene = name;
			Defer(scenes[name]);
			int level = scenes.Keys.ToList().IndexOf(name);
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.awoken && b.isActiveAndEnabled) {
					Invoke(b, "OnLevelWasLoaded", level);
				}
			}
		}

		/// <summary>Runs one frame: input, Start, Update, coroutines, due destroys and a pending scene load.</summary>
		public static void Step(float delta = 1f / 30f) {
			frame++;
			deltaTime = delta * Time.timeScale;
			time += deltaTime;
			Input.currentTouches = queuedTouches.Count > 0 ? queuedTouches.Dequeue() : new Touch[0];
			Input.keysDown = new HashSet<KeyCode>(queuedKeys);
			queuedKeys.Clear();

			List<MonoBehaviour> unstarted;
			while ((unstarted = Behaviours().Where(b => !b.started && b.awoken && b.isActiveAndEnabled).ToList()).Count > 0) {
				foreach (MonoBehaviour b in unstarted) {
					if (!b.started && !b.destroyed && b.isActiveAndEnabled) {
						b.started = true;
						Invoke(b, "Start");
					}
				}
			}
			foreach (MonoBehaviour b in Behaviours().ToList()) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) {
					Invoke(b, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.done && (c.waitingOn != null ? c.waitingOn.done : frame >= c.resumeFrame && time >= c.resumeTime)) {
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in Behaviours().ToList()) {
				if (b.started && !b.destroyed && b.isActiveAndEnabled) {
					Invoke(b, "LateUpdate");
				}
			}
			foreach (KeyValuePair<Object, double> due in pendingDestroys.Where(d => d.Value <= time).ToList()) {
				pendingDestroys.Remove(due);
				DestroyNow(due.Key);
			}
			if (pendingScene != null) {
				LoadScene(pendingScene);
			}
		}

		/// <summary>Runs frames of 1/30 s for that many seconds.</summary>
		public static void Run(float seconds) {
			for (int i = 0; i < Mathf.RoundToInt(seconds * 30f); i++) {
				Step();
			}
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		private static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (GameObject go in objects.ToList()) {
				if (!go.destroyed && !go.isPrefab) {
					foreach (Component c in go.components.ToList()) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && !b.destroyed) {
							yield return b;
						}
					}
				}
			}
		}

		internal static Component CreateComponent(GameObject go, Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			return c;
		}

		private static void Defer(Action action) {
			deferDepth++;
			try {
				action();
			} finally {
				deferDepth--;
			}
			if (deferDepth == 0) {
				foreach (GameObject go in objects.ToList()) {
					Refresh(go, false);
				}
			}
		}

		/// <summary>
		/// Brings the messages in line with the object's state: Awake when first active, OnEnable and
		/// OnDisable on every change, coroutines stopped when inactive. Waits while a scene is built or a
		/// copy is made.
		/// </summary>
		internal static void Refresh(GameObject root, bool withChildren = true) {
			if (deferDepth > 0 || root.destroyed || root.isPrefab) {
				return;
			}
			foreach (Transform t in withChildren ? root.transform.SelfAndDescendants().ToList() : new List<Transform> { root.transform }) {
				GameObject go = t.gameObject;
				foreach (Component c in go.components.ToList()) {
					if (c.destroyed || go.destroyed) {
						continue;
					}
					if (!c.engineAwoken && go.activeInHierarchy) {
						c.engineAwoken = true;
						c.OnEngineAwake();
					}
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) {
						continue;
					}
					if (!b.awoken && go.activeInHierarchy) {
						b.awoken = true;
						Invoke(b, "Awake");
					}
					bool shouldBeEnabled = b.awoken && !b.destroyed && b.isActiveAndEnabled;
					if (shouldBeEnabled && !b.enableSent) {
						b.enableSent = true;
						Invoke(b, "OnEnable");
					} else if (!shouldBeEnabled && b.enableSent) {
						b.enableSent = false;
						Invoke(b, "OnDisable");
					}
					if (!go.activeInHierarchy) {
						StopCoroutines(b, co => true);
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			if (!ReferenceEquals(obj, null)) {
				pendingDestroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
			}
		}

		private static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				if (c != null) {
					DestroyComponent(c);
					c.owner.components.Remove(c);
				} else {
					obj.destroyed = true;
				}
				return;
			}
			foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList()) {
				foreach (Component c in t.gameObject.components.ToList()) {
					DestroyComponent(c);
				}
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parentTransform != null) {
				go.transform.parentTransform.children.Remove(go.transform);
			}
		}

		private static void DestroyComponent(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.destroyed) {
				StopCoroutines(b, co => true);
				if (b.enableSent) {
					b.enableSent = false;
					Invoke(b, "OnDisable");
				}
				if (b.awoken) {
					Invoke(b, "OnDestroy");
				}
			}
			c.destroyed = true;
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (!methodCache.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methodCache[key] = method;
			}
			return method;
		}

		/// <summary>Calls the most derived method of that name; an exception is logged, as Unity does.</summary>
		private static bool Invoke(MonoBehaviour b, string name, object value = null) {
			MethodInfo method = FindMethod(b.GetType(), name);
			if (method == null) {
				return false;
			}
			try {
				object result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) {
					StartCoroutine(b, routine, null);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool SendMessage(GameObject go, string name, object value) {
			bool received = false;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
				received |= Invoke(b, name, value);
			}
			return received;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
		private static void Advance(Coroutine c) {
			c.waitingOn = null;
			try {
				if (!c.routine.MoveNext()) {
					c.done = true;
					return;
				}
			} catch (Exception e) {
				c.done = true;
				Debug.LogException(e);
				return;
			}
			object yielded = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.resumeTime = 0;
			WaitForSeconds wait = yielded as WaitForSeconds;
			if (wait != null) {
				c.resumeTime = time + wait.seconds;
			}
			Coroutine inner = yielded as Coroutine;
			if (inner != null && !inner.done) {
				c.waitingOn = inner;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match) {
			foreach (Coroutine c in coroutines) {
				if (c.owner == owner && !c.done && match(c)) {
					c.done = true;
				}
			}
		}

		/// <summary>
		/// Copies an object with its children and components as Unity serialises them: public and
		/// [SerializeField] fields are copied, references into the copied hierarchy point at the copy,
		/// every other field keeps its initial value. Awake and OnEnable follow once the copy is whole.
		/// </summary>
		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation) {
			Material material = original as Material;
			if (material != null) {
				return new Material(material);
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Defer(() => {
				GameObject copy = CopyHierarchy(source, null, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) {
					copy.transform.position = position.Value;
					copy.transform.rotation = rotation.Value;
				}
				foreach (KeyValuePair<Object, Object> pair in map.ToList()) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
					}
				}
			});
			return map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelfFlag = source.activeSelfFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) {
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform) && !c.destroyed) {
					map[c] = CreateComponent(copy, c.GetType());
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyHierarchy(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map) {
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool serialised = (field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false)) || field.IsDefined(typeof(SerializeField), false);
					if (serialised && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType)) {
						object value;
						if (TryCopyValue(field.GetValue(source), field.FieldType, map, out value)) {
							field.SetValue(target, value);
						}
					}
				}
			}
		}

		/// <summary>False for what Unity does not serialise (dictionaries, plain classes): it keeps its initial value.</summary>
		private static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy) {
			copy = value;
			// A null field of array, List or [Serializable] class type stays null in the copy
			// here, whereas Unity's serialiser gives the copy an empty array or list or a new
			// instance of the class.
			if (value == null || type.IsValueType || value is string) {
				return true;
			}
			Object unityObject = value as Object;
			if (unityObject != null) {
				Object mapped;
				copy = map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
				return true;
			}
			Array array = value as Array;
			if (array != null) {
				Type elementType = type.GetElementType();
				Array newArray = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++) {
					object element;
					TryCopyValue(array.GetValue(i), elementType, map, out element);
					newArray.SetValue(element, i);
				}
				copy = newArray;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) {
					object element;
					TryCopyValue(item, elementType, map, out element);
					list.Add(element);
				}
				copy = list;
				return true;
			}
			if (value.GetType().IsDefined(typeof(SerializableAttribute), false)) {
				// Here the copy takes the runtime type of the value and nests to any depth. Unity
				// instead serialises such a field as its declared type, dropping the fields of a
				// subclass, and stops nesting at a depth limit.
				copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, value.GetType(), map);
				return true;
			}
			return false;
		}
	}
}
