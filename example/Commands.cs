using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the phone's part, one typed command a line: frames pass, a finger taps or drags, the back
/// key goes down, the open alert's button is pressed, and the screen is looked at. What it prints
/// goes to Engine.Output, with the game's own log lines.
/// </summary>
public class Commands {

	// The most a dragged finger moves in one frame, in pixels.
	const float DragStep = 30f;

	/// <summary>
	/// Runs one command; false once the game should end (quit, or the game called Application.Quit).
	/// </summary>
	public bool Execute (string line) {
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		try {
			return Run(words[0], words.Skip(1).ToArray(), line.Trim().Substring(words[0].Length).Trim());
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			Engine.Print(Usage);
			return true;
		}
	}

	const string Usage = "commands: wait S, tap NAME, drag X1 Y1 X2 Y2 ..., back, answer TEXT, show, quit";

	bool Run (string command, string[] args, string rest) {
		switch (command) {
			case "wait":
				Engine.Run(Number(args[0]));
				break;
			case "tap":
				Tap(rest);
				break;
			case "drag":
				Drag(args.Select(Number).ToArray());
				break;
			case "back":
				Engine.QueueKeyDown(KeyCode.Escape);
				Engine.Step();
				break;
			case "answer":
				if (!NativeAlert.Press(rest)) {
					Engine.Print("no open alert has a button \"" + rest + "\"");
				}
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Engine.Print(Usage);
				break;
		}
		return !Engine.QuitRequested;
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	void Tap (string name) {
		GameObject target = GameObject.Find(name);
		if (target == null) {
			Engine.Print("no active object named " + name);
			return;
		}
		Vector2 point = Engine.ScreenPointOf(target);
		Touch(point, TouchPhase.Began);
		Touch(point, TouchPhase.Ended);
	}

	/// <summary>
	/// One finger: down on the first point, through the others in steps of at most DragStep pixels
	/// a frame, and up on the last.
	/// </summary>
	void Drag (float[] xy) {
		Vector2 from = new Vector2(xy[0], xy[1]);
		Touch(from, TouchPhase.Began);
		for (int i = 2; i + 1 < xy.Length; i += 2) {
			Vector2 to = new Vector2(xy[i], xy[i + 1]);
			int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to) / DragStep));
			for (int step = 1; step <= steps; step++) {
				Touch(Vector2.Lerp(from, to, (float)step / steps), TouchPhase.Moved);
			}
			from = to;
		}
		Touch(from, TouchPhase.Ended);
	}

	static void Touch (Vector2 point, TouchPhase phase) {
		Engine.QueueTouches(new Touch { fingerId = 0, position = point, phase = phase });
		Engine.Step();
	}

	/// <summary>
	/// Each object on screen that draws (an enabled renderer or a text): its name, then its screen
	/// point, text and colour, or for a line the screen points it runs through.
	/// </summary>
	void Show () {
		foreach (GameObject go in Engine.SceneObjects) {
			Renderer renderer = go.GetComponent<Renderer>();
			TextMesh text = go.GetComponent<TextMesh>();
			bool draws = text != null ? text.text != "" : renderer != null && renderer.enabled;
			if (!go.activeInHierarchy || !draws) {
				continue;
			}
			Camera camera = go.GetComponentInParent<Camera>() ?? Camera.main;
			StringBuilder entry = new StringBuilder(go.name);
			LineRenderer line = renderer as LineRenderer;
			if (line != null) {
				entry.Append(" line");
				for (int i = 0; i < line.positionCount; i++) {
					Vector3 point = line.useWorldSpace ? line.GetPosition(i) : go.transform.TransformPoint(line.GetPosition(i));
					entry.Append(" " + Point(camera.WorldToScreenPoint(point)));
				}
			} else {
				Vector3 point = camera.WorldToScreenPoint(go.transform.position);
				// Behind the camera or off the screen.
				if (point.z < 0f || point.x < 0f || point.y < 0f || point.x > Screen.width || point.y > Screen.height) {
					continue;
				}
				entry.Append(" " + Point(point));
			}
			Color color = renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.color : Color.white;
			if (text != null) {
				entry.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
				// A text's material tints it.
				color = new Color(text.color.r * color.r, text.color.g * color.g, text.color.b * color.b, text.color.a * color.a);
			}
			Engine.Print(entry + " " + Hex(color));
		}
	}

	static string Point (Vector3 point) {
		return "(" + Mathf.RoundToInt(point.x) + ", " + Mathf.RoundToInt(point.y) + ")";
	}

	static string Hex (Color color) {
		return "#" + string.Concat(new[] { color.r, color.g, color.b, color.a }.Select(c => Mathf.RoundToInt(Mathf.Clamp01(c) * 255f).ToString("X2")));
	}
}
