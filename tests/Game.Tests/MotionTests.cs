/*
 * Checks the motion helpers one by one: the easing curves and their end-based and vector-based
 * wrappers, the colour fade and scale pop components, the HUD alert that chains a scale pop and a
 * fade from one activation, the scene fader's plane across a scene load, and the segment distance
 * helper. Time moves only through Engine.Run, so each assertion reads state after a known number
 * of simulated seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MotionTests : EngineTest {

	/// <summary>
	/// middleShare is the share of the change each curve has covered halfway: 1 - cos(45°) =
	/// 0.29289 for IN_SIN, sin(45°) = 0.70711 for OUT_SIN, 0.5² = 0.25 for IN_QUAD and 1 - 0.5² =
	/// 0.75 for OUT_QUAD.
	/// </summary>
	[Theory]
	[InlineData(Easing.Type.LINEAR, 0.5f)]
	[InlineData(Easing.Type.IN_SIN, 0.29289f)]
	[InlineData(Easing.Type.OUT_SIN, 0.70711f)]
	[InlineData(Easing.Type.INOUT_SIN, 0.5f)]
	[InlineData(Easing.Type.IN_QUAD, 0.25f)]
	[InlineData(Easing.Type.OUT_QUAD, 0.75f)]
	public void EaseRunsFromStartToStartPlusChange(Easing.Type type, float middleShare) {
		Easing easing = Easing.Get();
		// The intro's fade from 1 by -1, over 2 s; times past either end stay at that end.
		Assert.Equal(1f, easing.Ease(type, 0f, 1f, -1f, 2f), 4);
		// Time 1 of 2 is halfway, so the value is start + change × share; for IN_QUAD that is 1 -
		// 0.25 = 0.75.
		Assert.Equal(1f - middleShare, easing.Ease(type, 1f, 1f, -1f, 2f), 4);
		Assert.Equal(0f, easing.Ease(type, 2f, 1f, -1f, 2f), 4);
		Assert.Equal(0f, easing.Ease(type, 2.1f, 1f, -1f, 2f), 4);
		Assert.Equal(1f, easing.Ease(type, -0.1f, 1f, -1f, 2f), 4);
	}

	[Fact]
	public void EaseWithEndAndVectorTweenFollowEase() {
		Easing easing = Easing.Get();
		// Every enum member is swept, so a newly added curve is checked against both wrappers
		// without changing this test.
		foreach (Easing.Type type in System.Enum.GetValues(typeof(Easing.Type))) {
			foreach (float t in new[] { 0f, 0.3f, 0.7f, 1f }) {
				float x = easing.Ease(type, t, 3f, -5f, 1f);
				// EaseWithEnd takes the end instead of the change: 3 + (-5) = -2, so both calls
				// describe the same run.
				Assert.Equal(x, easing.EaseWithEnd(type, t, 3f, -2f, 1f), 5);
				// The second vector is a change per axis, not an end: z starts at 1 with change 0
				// and must stay at 1, where an end of 0 would have moved it.
				Vector3 v = easing.VectorTween(type, t, new Vector3(3f, 0f, 1f), new Vector3(-5f, 2f, 0f), 1f);
				Assert.Equal(new Vector3(x, easing.Ease(type, t, 0f, 2f, 1f), 1f), v);
			}
		}
	}

	[Fact]
	public void ColorTransitionShowsAFadesToBAndSetsB() {
		Color a = new Color(1f, 0f, 0f, 0f), b = new Color(0f, 0f, 1f, 1f);
		GameObject prefab = Engine.Prefab("Label");
		prefab.AddComponent<MeshRenderer>();
		prefab.AddComponent<TextMesh>();
		// The settings go on the prefab so the instantiated copy starts from them, as it would in
		// a scene.
		ColorTransition prefabTransition = prefab.AddComponent<ColorTransition>();
		prefabTransition.colorA = a;
		prefabTransition.colorB = b;
		prefabTransition.durationFromAToB = 1f;

		ColorTransition transition = Object.Instantiate(prefabTransition);
		TextMesh text = transition.GetComponent<TextMesh>();
		// A fresh instance already shows colorA before any transit starts.
		Assert.Equal(a, text.color);
		transition.TransitFromAToB();
		Engine.Run(0.5f);
		// After 0.5 s of the 1 s run, alpha, which goes from 0 to 1, is near halfway; the range
		// leaves room for the curve and the frame steps.
		Assert.InRange(text.color.a, 0.4f, 0.6f);
		// 0.5 + 0.6 = 1.1 s passes the duration, so the colour has landed exactly on colorB.
		Engine.Run(0.6f);
		Assert.Equal(b, text.color);

		// SetToB stops a running transit for good.
		transition.TransitFromBToA();
		Engine.Run(0.2f);
		transition.SetToB();
		Engine.Run(1f);
		Assert.Equal(b, text.color);

		// Without a TextMesh the renderer's material takes the colour.
		GameObject quad = new GameObject("Quad");
		Material material = quad.AddComponent<MeshRenderer>().material;
		ColorTransition plane = quad.AddComponent<ColorTransition>();
		// No colours were set here, so the material takes the default colorA as soon as the
		// component is added.
		Assert.Equal(plane.colorA, material.color);
		plane.colorB = b;
		plane.SetToB();
		Assert.Equal(b, material.color);
	}

	[Fact]
	public void ScaleInOutScalesAndRaisesItsEventsInOrder() {
		GameObject pop = new GameObject("Pop");
		// A non-uniform start scale shows that the full scale is restored per axis, not reset to
		// one.
		pop.transform.localScale = new Vector3(2f, 2f, 1f);
		ScaleInOut scale = pop.AddComponent<ScaleInOut>();
		scale.durationIn = 0.5f;
		scale.durationOut = 0.25f;
		List<string> events = new List<string>();
		scale.onScaledIn += () => events.Add("in");
		scale.onScaledOut += () => events.Add("out");

		scale.StartScaleIn();
		// StartScaleIn jumps to zero at once and grows from there.
		Assert.Equal(Vector3.zero, pop.transform.localScale);
		Engine.Run(0.3f);
		Assert.Empty(events);
		// 0.6 s in total passes durationIn of 0.5 s, so onScaledIn has fired once and the scale is
		// full again.
		Engine.Run(0.3f);
		Assert.Equal(new[] { "in" }, events);
		Assert.Equal(new Vector3(2f, 2f, 1f), pop.transform.localScale);
		scale.StartScaleOut();
		// 0.3 s covers the 0.25 s durationOut, so the shrink ends at zero and onScaledOut follows
		// onScaledIn.
		Engine.Run(0.3f);
		Assert.Equal(new[] { "in", "out" }, events);
		Assert.Equal(Vector3.zero, pop.transform.localScale);
		// Scaling in again grows to the scale taken at first, not the zero it was left at.
		scale.StartScaleIn();
		Engine.Run(0.6f);
		Assert.Equal(new Vector3(2f, 2f, 1f), pop.transform.localScale);
	}

	[Fact]
	public void HUDAlertScalesInStaysAndHidesOnOneEnable() {
		GameObject prefab = Engine.Prefab("Alert");
		prefab.AddComponent<MeshRenderer>();
		prefab.AddComponent<TextMesh>();
		prefab.AddComponent<ScaleInOut>();
		prefab.AddComponent<ColorTransition>();
		prefab.AddComponent<HUDAlertController>();
		// The prefab is stored inactive so that activating the copy below is the enable that
		// starts the alert.
		prefab.SetActive(false);
		GameObject alert = Object.Instantiate(prefab);
		TextMesh text = alert.GetComponent<TextMesh>();

		// beatTime 1: 0.25 s in, 1 s staying, 0.125 s out.
		alert.SetActive(true);
		Assert.Equal(Vector3.zero, alert.transform.localScale);
		Engine.Run(0.3f);
		Assert.Equal(Vector3.one, alert.transform.localScale);
		Assert.Equal(Color.white, text.color);
		// 0.3 + 0.9 = 1.2 s is still inside 0.25 + 1 = 1.25 s, so the alert stays shown.
		Engine.Run(0.9f);
		Assert.True(alert.activeSelf);
		// At 1.6 s the 0.125 s exit, which ends at 1.375 s, is over: the object has deactivated
		// itself, shrunk and fully transparent.
		Engine.Run(0.4f);
		Assert.False(alert.activeSelf);
		Assert.Equal(Vector3.zero, alert.transform.localScale);
		Assert.Equal(0f, text.color.a);
		// No exception was logged during the whole cycle.
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SceneFaderFadesToBlackLoadsAndFadesIn() {
		Engine.RegisterScene("A", () => new GameObject("CamA") { tag = "MainCamera" }.AddComponent<Camera>());
		Engine.RegisterScene("B", () => new GameObject("CamB") { tag = "MainCamera" }.AddComponent<Camera>().orthographic = true);
		Engine.LoadScene("A");
		// Scene A's camera is perspective, so the first plane is sized from the field of view.
		SceneFaderManager.Get().FadeToLevel("B");
		Engine.Run(0.3f);
		GameObject plane = GameObject.Find("SceneFaderPlane");
		Assert.InRange(plane.GetComponent<Renderer>().material.color.a, 0.4f, 0.8f);
		// The plane fills the perspective view at its distance: 2 * 0.31 * tan(30 degrees) high.
		Assert.Equal(0.358f, plane.transform.localScale.y, 3);
		Engine.Run(0.3f);
		// After 0.6 s the fade-out has finished and scene B is loaded; the plane is looked up by
		// name again.
		Assert.Equal("B", Engine.CurrentScene);
		plane = GameObject.Find("SceneFaderPlane");
		Assert.InRange(plane.GetComponent<Renderer>().material.color.a, 0.5f, 1f);
		// The orthographic view is 2 * orthographicSize high, times the aspect wide.
		Assert.Equal(new Vector3(10f * 16f / 9f, 10f, 1f), plane.transform.localScale);
		// A further 0.6 s finishes the fade-in, after which the plane is gone.
		Engine.Run(0.6f);
		Assert.Null(GameObject.Find("SceneFaderPlane"));
	}

	[Fact]
	public void HelperMeasuresToTheNearestPointOfTheSegment() {
		// The segment runs along y = 1 from x = 1 to x = 5.
		Vector3 a = new Vector3(1f, 1f, 0f), b = new Vector3(5f, 1f, 0f);
		Helper.LineToPointData beside = Helper.DistanceAndClosestPointToLine(a, b, new Vector3(2f, 4f, 0f));
		// (2, 4) projects inside the segment at (2, 1), 3 units above it.
		Assert.Equal(3f, beside.distance, 4);
		Assert.Equal(new Vector3(2f, 1f, 0f), beside.closestPoint);
		Helper.LineToPointData before = Helper.DistanceAndClosestPointToLine(a, b, new Vector3(-2f, 5f, 0f));
		// (-2, 5) projects before a, so the nearest point clamps to a: √(3² + 4²) = 5, where the
		// infinite line would give 4.
		Assert.Equal(5f, before.distance, 4);
		Assert.Equal(a, before.closestPoint);
		Helper.LineToPointData beyond = Helper.DistanceAndClosestPointToLine(a, b, new Vector3(8f, -3f, 0f));
		// (8, -3) lies past b, so b is nearest: again √(3² + 4²) = 5.
		Assert.Equal(5f, beyond.distance, 4);
		Assert.Equal(b, beyond.closestPoint);
	}
}
