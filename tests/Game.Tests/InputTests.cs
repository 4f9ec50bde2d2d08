/*
 * Tests of touch routing and of swipe detection. Each frame's touches go first to a listener that
 * has claimed the finger. Otherwise they go to the registered listeners in order until one takes
 * the touch. Touches that pass every listener then reach the TouchAware objects seen by each
 * camera, taken by camera depth and distance. The nested Listener and Target classes write to a
 * static log, and each test compares the order of the log. The swipe theory feeds evenly spaced
 * moves to a SwipeRecognizer and checks the direction it reports.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class InputTests : EngineTest {

	/// <summary>
	/// Static so that the nested classes can write to it; the constructor clears it because it
	/// outlives each test.
	/// </summary>
	static readonly List<string> log = new List<string>();
	static Vector3 lastWorldPosition;

	// Takes a touch as Movelet does: it leaves the listeners and claims the finger.
	class Listener : MonoBehaviour, ITouchEverywhere {
		public bool take;
		/// <summary>
		/// Returning true lets the touch go on to later listeners. A taking listener returns false
		/// after it unregisters and claims the finger, and that stops the touch there.
		/// </summary>
		public bool OnTouch (AbstractedTouch touch) {
			log.Add(name + " " + touch.fingerId);
			lastWorldPosition = touch.camWorldPosition;
			if (take) {
				InputManager.Get().UnRegisterFromTouchEvents(this);
				FingerInputManager.Get().RegisterListener(touch.fingerId, this);
			}
			return !take;
		}
		public GameObject GetGameObject () { return gameObject; }
	}

	class Target : ITouchAware {
		public override bool OnTouch (TouchPhase phase, Vector2 position, RaycastHit hitInfo) {
			log.Add(name);
			return true;
		}
	}

	public InputTests () {
		log.Clear();
	}

	static Camera MakeCamera (string name, Vector3 position, float depth) {
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.depth = depth;
		cam.transform.position = position;
		return cam;
	}

	static T Make<T> (string name, Vector3 position) where T : Component {
		GameObject go = new GameObject(name);
		// Targets sit on the TouchAware layer with a BoxCollider, as the touch routing needs in
		// order to hit them.
		go.layer = (int)Layers.TouchAware;
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		return go.AddComponent<T>();
	}

	static Touch At (Vector2 point, TouchPhase phase, int finger = 0) {
		return new Touch { fingerId = finger, position = point, phase = phase };
	}

	static Listener MakeListener (string name, bool take) {
		Listener listener = new GameObject(name).AddComponent<Listener>();
		listener.take = take;
		InputManager.Get().RegisterForTouchEvents(listener);
		return listener;
	}

	[Fact]
	public void TouchesGoToClaimedFingerThenListenersThenTargetsByCameraDepthAndDistance () {
		// The cameras sit 100 units apart on x, so one screen point lands on hud (x 1), near (x
		// 101) and unseen (x 201) alike. The UI camera's cullingMask of 1 sees only layer 0, so
		// unseen is never reached.
		MakeCamera("Main Camera", new Vector3(100, 0, -10), 0).tag = "MainCamera";
		MakeCamera("Hud Camera", new Vector3(0, 0, -10), 1);
		MakeCamera("Ui Camera", new Vector3(200, 0, -10), 2).cullingMask = 1;
		Make<Target>("hud", new Vector3(1, 2, 0));
		Target near = Make<Target>("near", new Vector3(101, 2, 0));
		// The block lies between near (z 0) and far (z 2), seen from z -10, so far gets nothing.
		Make<BlockClickLayer>("block", new Vector3(101, 2, 1));
		Make<Target>("far", new Vector3(101, 2, 2));
		Make<Target>("unseen", new Vector3(201, 2, 0));
		Vector2 point = Engine.ScreenPointOf(near.gameObject);
		Listener passing = MakeListener("passing", false);

		// Nobody takes it: the HUD camera's target, then the main camera's nearest, stopped by the
		// block. Listeners get the touch as a world point of the HUD camera.
		Engine.QueueTouches(At(point, TouchPhase.Began));
		Engine.Step();
		// Depth 1 comes before depth 0, so the hud target is logged before the main camera's near
		// target.
		Assert.Equal(new[] { "passing 0", "hud", "near" }, log);
		Assert.Equal(new Vector2(1, 2), (Vector2)lastWorldPosition);

		// A listener that takes the touch stops the rest, and its finger then goes to it alone.
		log.Clear();
		Listener taking = MakeListener("taking", true);
		MakeListener("late", false);
		Engine.QueueTouches(At(point, TouchPhase.Began));
		Engine.Step();
		Engine.QueueTouches(At(point, TouchPhase.Moved, 0), At(point, TouchPhase.Began, 1));
		Engine.Step();
		// Frame one: passing lets the touch by and taking claims it, so late and the targets get
		// nothing. Frame two: the moved finger 0 goes to taking alone, while the new finger 1
		// takes the whole route without taking.
		Assert.Equal(new[] { "passing 0", "taking 0", "taking 0", "passing 1", "late 1", "hud", "near" }, log);

		// Released, the finger is offered to the listeners again.
		log.Clear();
		FingerInputManager.Get().UnRegisterListener(taking);
		Engine.QueueTouches(At(point, TouchPhase.Ended));
		Engine.Step();
		Assert.Equal(new[] { "passing 0", "late 0", "hud", "near" }, log);

		// Listeners and claims left by destroyed objects (a scene change) are dropped.
		log.Clear();
		FingerInputManager.Get().RegisterListener(0, taking);
		UnityEngine.Object.Destroy(taking.gameObject);
		UnityEngine.Object.Destroy(passing.gameObject);
		// This step lets the destruction take effect before the next touch is routed.
		Engine.Step();
		Engine.QueueTouches(At(point, TouchPhase.Began));
		Engine.Step();
		Assert.Equal(new[] { "late 0", "hud", "near" }, log);
	}

	[Fact]
	public void TapOnButtonRaisesItsEventUnlessDisabledOrOffItAtEitherEnd () {
		MakeCamera("Main Camera", new Vector3(0, 0, -10), 0).tag = "MainCamera";
		MainButton button = Make<MainButton>("play", new Vector3(0, 0, 0));
		button.buttonId = "start";
		DifficultyButton mode = Make<DifficultyButton>("mode", new Vector3(3, 0, 0));
		mode.buttonId = "modeNext";
		Action<string> main = id => log.Add("main " + id);
		Action<string> difficulty = id => log.Add("difficulty " + id);
		MainButton.onActivate += main;
		DifficultyButton.onActivate += difficulty;
		Vector2 on = Engine.ScreenPointOf(button.gameObject);
		// Three hundred pixels up lies off the button, to test a tap that starts or ends away from
		// it.
		Vector2 off = on + new Vector2(0, 300);
		try {
			Tap(on, on);
			Tap(on, off);
			Tap(off, on);
			Tap(Engine.ScreenPointOf(mode.gameObject), Engine.ScreenPointOf(mode.gameObject));
			// While disabled, a tap on the button raises nothing; once enabled again it raises the
			// event.
			button.SetEnabled(false);
			Tap(on, on);
			button.SetEnabled(true);
			Tap(on, on);
		} finally {
			MainButton.onActivate -= main;
			DifficultyButton.onActivate -= difficulty;
		}
		Assert.Equal(new[] { "main start", "difficulty modeNext", "main start" }, log);
	}

	/// <summary>
	/// Each QueueTouches call is one frame's touches, so Began and Ended land in separate frames
	/// and need two steps.
	/// </summary>
	static void Tap (Vector2 from, Vector2 to) {
		Engine.QueueTouches(At(from, TouchPhase.Began));
		Engine.QueueTouches(At(to, TouchPhase.Ended));
		Engine.Step();
		Engine.Step();
	}

	// Over a 1000 x 2000 screen, from its middle, in 9 frames (0.3 s) or 16 (over the 0.5 s
	// allowed): a swipe each way, then one that strays 0.2 of the height off its axis (over 0.15),
	// one too slow, and one only 0.025 of the height long (0.03 needed).
	[Theory]
	[InlineData(SwipeRecognizer.SwipeType.Horizontal, 200, 20, 9, SwipeRecognizer.SwipeDirection.Right)]
	[InlineData(SwipeRecognizer.SwipeType.Horizontal, -200, -20, 9, SwipeRecognizer.SwipeDirection.Left)]
	[InlineData(SwipeRecognizer.SwipeType.Vertical, 20, 200, 9, SwipeRecognizer.SwipeDirection.Up)]
	[InlineData(SwipeRecognizer.SwipeType.Vertical, -20, -200, 9, SwipeRecognizer.SwipeDirection.Down)]
	[InlineData(SwipeRecognizer.SwipeType.Horizontal, 200, 400, 9, SwipeRecognizer.SwipeDirection.None)]
	[InlineData(SwipeRecognizer.SwipeType.Horizontal, 200, 0, 16, SwipeRecognizer.SwipeDirection.None)]
	[InlineData(SwipeRecognizer.SwipeType.Vertical, 0, 50, 9, SwipeRecognizer.SwipeDirection.None)]
	public void SwipeIsFoundAlongItsAxisOrRejected (SwipeRecognizer.SwipeType type, float dx, float dy, int frames, SwipeRecognizer.SwipeDirection expected) {
		Engine.SetScreen(1000, 2000, 300);
		SwipeRecognizer swipe = new GameObject("swipe").AddComponent<SwipeRecognizer>();
		swipe.swipeType = type;
		Vector2 start = new Vector2(500, 1000);
		Engine.QueueTouches(At(start, TouchPhase.Began));
		// With 9 frames there are 8 moves at i/9 of the offset, then Ended at the full offset: 1 +
		// 8 + 1 = 10 frames, which is the frames + 1 steps below.
		for (int i = 1; i < frames; i++) {
			Engine.QueueTouches(At(start + new Vector2(dx, dy) * i / frames, TouchPhase.Moved));
		}
		Engine.QueueTouches(At(start + new Vector2(dx, dy), TouchPhase.Ended));
		for (int i = 0; i <= frames; i++) {
			Engine.Step();
		}
		Assert.Equal(expected, swipe.lastSwipe);
	}
}
