using System;
using UnityEngine;
using Xunit;

/// <summary>Parts that need nothing but the engine: markers, UV animation, the slider, enemy heads.</summary>
public class HudPartsTests : EngineTest {

	/// <summary>
	/// Every part under test works on its Renderer, so each one gets a MeshRenderer before the
	/// component is added.
	/// </summary>
	private static T Make<T>(string name) where T : Component {
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void SequenceItemSwapsMaterialsOnlyOnAChangeOfState() {
		HUDSequenceItem item = Make<HUDSequenceItem>("marker");
		item.activeMaterial = new Material { name = "on" };
		item.inactiveMaterial = new Material { name = "off" };
		// After one frame the item has set its inactive material, before any call.
		Engine.Step();
		Renderer renderer = item.GetComponent<Renderer>();
		Assert.Same(item.inactiveMaterial, renderer.sharedMaterial);

		item.Activate();
		Assert.Same(item.activeMaterial, renderer.sharedMaterial);
		// If a second Activate swapped materials again, the red set on the current material would
		// be lost; it stays, so nothing is swapped unless the state changes.
		renderer.material.color = Color.red;
		item.Activate();
		Assert.Equal(Color.red, renderer.sharedMaterial.color);

		item.Deactivate();
		Assert.Same(item.inactiveMaterial, renderer.sharedMaterial);
		Assert.False(item.isActive);
	}

	[Fact]
	public void AnimateUvStepsAtItsFrameRateWrapsAndCanDestroyItself() {
		AnimateUV looping = Make<AnimateUV>("looping");
		looping._uvTilesX = 4;
		looping._fps = 10;
		AnimateUV once = Make<AnimateUV>("once");
		once._uvTilesX = 2;
		once._fps = 10;
		once.killAfterRun = true;
		// With 4 tiles across, one tile is 1/4 of the texture wide, hence a scale of (0.25, 1).
		Engine.Step(0.01f);
		Material material = looping.GetComponent<Renderer>().material;
		Assert.Equal(new Vector2(0.25f, 1), material.GetTextureScale("_MainTex"));

		// At 10 fps a frame lasts 0.1 s: after 0.06 s in total the offset is still on tile 0, and
		// at 0.12 s it is on tile 1 (x 0.25).
		Engine.Step(0.05f);
		Assert.Equal(Vector2.zero, material.GetTextureOffset("_MainTex"));
		Engine.Step(0.06f);
		Assert.Equal(new Vector2(0.25f, 0), material.GetTextureOffset("_MainTex"));
		Assert.True(once != null);
		// Three more steps of 0.11 s bring the total to 0.45 s, frame 4, which wraps to tile 0 of
		// 4. The two-tile "once" has finished its run by then and destroyed itself.
		for (int i = 0; i < 3; i++) {
			Engine.Step(0.11f);
		}
		Assert.Equal(Vector2.zero, material.GetTextureOffset("_MainTex"));
		Assert.True(once == null);
		Assert.True(looping != null);
	}

	[Fact]
	public void SliderPaintsInAndOutAndRaisesPaintDone() {
		SlideWithUvStatic slider = Make<SlideWithUvStatic>("slider");
		slider.transform.localPosition = new Vector3(1, 2, 0);
		slider.transform.localScale = new Vector3(4, 1, 1);
		int done = 0;
		slider.onPaintDone += () => done++;
		slider.ReInit();
		// ReInit moves the slider left by its x scale: 1 - 4 = -3.
		Assert.Equal(new Vector3(-3, 2, 0), slider.transform.localPosition);

		slider.PaintIn(0.5f);
		// A paint of 0.5 s has not finished after 0.3 s and has finished after 0.6 s; PaintOut
		// then puts the slider back at its first position and hides it.
		Engine.Run(0.3f);
		Assert.Equal(0, done);
		Engine.Run(0.3f);
		Assert.Equal(1, done);

		slider.PaintOut(0.5f);
		Engine.Run(0.6f);
		Assert.Equal(2, done);
		Assert.Equal(new Vector3(1, 2, 0), slider.transform.localPosition);
		Assert.False(slider.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void EnemyShowsExactlyOneHeadWithinTheCap() {
		// The GameSceneController is created first so that it exists when the enemy picks its
		// head.
		new GameObject("controller").AddComponent<GameSceneController>();
		GameObject enemy = new GameObject("enemy");
		// The enemy stays inactive while its heads are added, so the head choice made on
		// SetActive(true) sees all three.
		enemy.SetActive(false);
		EnemyHeadManager heads = enemy.AddComponent<EnemyHeadManager>();
		heads.headCount = 3;
		for (int i = 1; i <= 3; i++) {
			GameObject head = new GameObject("head" + i);
			head.AddComponent<MeshRenderer>();
			head.transform.parent = enemy.transform;
		}
		enemy.SetActive(true);
		// No enemies killed yet: the cap keeps the first head.
		Assert.True(enemy.transform.Find("head1").GetComponent<Renderer>().enabled);
		Assert.False(enemy.transform.Find("head2").GetComponent<Renderer>().enabled);
		Assert.False(enemy.transform.Find("head3").GetComponent<Renderer>().enabled);

		// Turning the enemy off and on runs the choice again with the new count; the fourth head
		// has no child, which gives the missing-mesh message.
		heads.headCount = 4;
		enemy.SetActive(false);
		enemy.SetActive(true);
		Assert.Contains("Head mesh head4 missing", output.ToString());
	}
}
