using UnityEngine;
using static Scenes;

/// <summary>
/// The developers' test scene: one TestTouchlet spawned in front of the camera, and a horizontal
/// and a vertical swipe recogniser, which log what they find.
/// </summary>
public static class TestScene {

	public static void Build () {
		MainCamera(true);

		GameObject touchlet = Quad(Engine.Prefab("TestTouchlet"), 1f, 1f, Color.red);
		touchlet.layer = (int)Layers.TouchAware;
		touchlet.AddComponent<BoxCollider>();
		TestTouchlet test = touchlet.AddComponent<TestTouchlet>();
		test.TimingCircleEffect = Particles("TimingCircle").transform;
		test.TouchletHitEffect = Particles("TouchletHit").transform;
		test.animDuration = 1f;

		new GameObject("TestSpawning").AddComponent<TestSpawning>().touchletAnchorPrefab = touchlet;
		new GameObject("SwipeRecognizer").AddComponent<SwipeRecognizer>();
		new GameObject("VerticalSwipeRecognizer").AddComponent<SwipeRecognizer>().swipeType = SwipeRecognizer.SwipeType.Vertical;
	}
}
