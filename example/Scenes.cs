using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays Unity's part of loading scenes: one builder per scene, each making the objects a designer
/// would have placed, with their inspector values. Art is blank coloured quads and texts.
/// </summary>
public static class Scenes {

	public static readonly Color Clear = new Color(1f, 1f, 1f, 0f);

	/// <summary>
	/// Registers every scene and sets the managers' inspector values: the phone and the managers
	/// come before the first scene.
	/// </summary>
	public static void RegisterAll () {
		Engine.SetScreen(1280, 720, 320);
		Engine.RegisterScene("IntroScene", IntroScene.Build);
		Engine.RegisterScene("MenuScene", MenuScene.Build);
		Engine.RegisterScene("GameScene", () => GameScene.Build(false));
		Engine.RegisterScene("ZenScene", () => GameScene.Build(true));
		Engine.RegisterScene("TestScene", TestScene.Build);

		// Paths of one segment at first, then of up to three as enemies fall.
		Possibilities(TouchItemAmountManager.Get(), new[] { 1 }, new[] { 1, 2 }, new[] { 1, 2, 3 }, new[] { 2, 3 });
		TouchItemAmountManager.Get().enemiesPerIncrement = 2;
		// Moves to kill an enemy: one or two at first, up to four later.
		Possibilities(EnemyHitpointManager.Get(), new[] { 1, 2 }, new[] { 2, 3 }, new[] { 2, 3, 4 });
		EnemyHitpointManager.Get().enemiesPerIncrement = 3;
		MasterPupilManager looks = MasterPupilManager.Get();
		looks.masterMaterial = Paint(Color.white);
		looks.pupilMaterial = Paint(Color.white);
		looks.colors = new List<Color> { new Color(0.82f, 0.2f, 0.27f), new Color(0.2f, 0.5f, 0.9f), new Color(0.3f, 0.8f, 0.4f), new Color(0.9f, 0.7f, 0.2f) };
		looks.strongEnemyHitpoints = 4;
	}

	// Each possibility draws its values at even weights.
	static void Possibilities (AbstractPossibilityBalanceManager manager, params int[][] steps) {
		manager.possibilities.Clear();
		foreach (int[] values in steps) {
			var possibility = new AbstractPossibilityBalanceManager.Possibility();
			foreach (int value in values) {
				possibility.values.Add(new AbstractPossibilityBalanceManager.WeightedValue { value = value });
			}
			manager.possibilities.Add(possibility);
		}
	}

	public static GameObject Make (string name, Transform parent, float x, float y, float z = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static Material Paint (Color color) {
		Material material = new Material();
		material.color = color;
		return material;
	}

	/// <summary>
	/// A quad of w by h units: a MeshRenderer with a blank material of the colour.
	/// </summary>
	public static GameObject Quad (string name, Transform parent, float x, float y, float w, float h, Color color, float z = 0f) {
		return Quad(Make(name, parent, x, y, z), w, h, color);
	}

	public static GameObject Quad (GameObject go, float w, float h, Color color) {
		go.transform.localScale = new Vector3(w, h, 1f);
		go.AddComponent<MeshRenderer>().sharedMaterial = Paint(color);
		return go;
	}

	public static TextMesh Text (string name, Transform parent, float x, float y, string text, Color color) {
		return Text(Make(name, parent, x, y), text, color);
	}

	// A TextMesh draws through its MeshRenderer, whose material tints it too.
	public static TextMesh Text (GameObject go, string text, Color color) {
		go.AddComponent<MeshRenderer>().sharedMaterial = Paint(Color.white);
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		mesh.color = color;
		return mesh;
	}

	/// <summary>
	/// A text that fades from clear to its colour when told (ColorTransition).
	/// </summary>
	public static TextMesh FadingText (string name, Transform parent, float x, float y, string text, Color color) {
		TextMesh mesh = Text(name, parent, x, y, text, color);
		mesh.gameObject.AddComponent<ColorTransition>().colorB = color;
		return mesh;
	}

	/// <summary>
	/// A tappable quad: a box collider on the TouchAware layer and a MainButton (or subclass).
	/// </summary>
	public static T Button<T> (string name, Transform parent, float x, float y, string id, float w = 2.4f, float h = 0.8f) where T : MainButton {
		GameObject go = Quad(name, parent, x, y, w, h, Color.gray);
		return Tappable<T>(go, id);
	}

	public static MainButton Button (string name, Transform parent, float x, float y, string id) {
		return Button<MainButton>(name, parent, x, y, id);
	}

	public static T Tappable<T> (GameObject go, string id) where T : MainButton {
		go.layer = (int)Layers.TouchAware;
		go.AddComponent<BoxCollider>();
		T button = go.AddComponent<T>();
		button.buttonId = id;
		button.normalColor = go.GetComponent<Renderer>().sharedMaterial.color;
		return button;
	}

	public static ParticleSystem Particles (string name, Transform parent = null) {
		GameObject go = parent == null ? Engine.Prefab(name) : Make(name, parent, 0f, 0f);
		return go.AddComponent<ParticleSystem>();
	}

	public static Camera MakeCamera (string name, bool orthographic) {
		GameObject go = new GameObject(name);
		Camera camera = go.AddComponent<Camera>();
		camera.orthographic = orthographic;
		return camera;
	}

	public static Camera MainCamera (bool orthographic) {
		Camera camera = MakeCamera("Main Camera", orthographic);
		camera.gameObject.tag = "MainCamera";
		return camera;
	}

	public static void AndroidBackButton () {
		new GameObject("AndroidBackButton").AddComponent<AndroidButtonEvent>();
	}
}
