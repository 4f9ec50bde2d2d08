using UnityEngine;
using static Scenes;

/// <summary>
/// The studio intro: two text pages behind the DarkenPlane, and a screen-wide button that skips.
/// </summary>
public static class IntroScene {

	public static void Build () {
		Transform camera = MainCamera(true).transform;

		GameObject page1 = Make("StudioPage", camera, 0f, 0f, 5f);
		Text("StudioName", page1.transform, 0f, 0.5f, "THE STUDIO", Color.white);
		GameObject page2 = Make("PresentsPage", camera, 0f, 0f, 5f);
		Text("Presents", page2.transform, 0f, 0.5f, "presents HEARTBEAT", Color.white);

		// In front of the pages, black until the first fade.
		Quad("DarkenPlane", camera, 0f, 0f, 18f, 10f, Color.black, 1f);
		// Behind the pages, invisible: a tap anywhere skips.
		Tappable<MainButton>(Quad("SkipButton", camera, 0f, 0f, 18f, 10f, Clear, 8f), "skip");

		GaldavoIntroSceneController intro = new GameObject("IntroController").AddComponent<GaldavoIntroSceneController>();
		intro.pages = new[] { page1, page2 };
		intro.fadeDuration = 1f;
		intro.pageDuration = new[] { 2f, 1.5f };
	}
}
