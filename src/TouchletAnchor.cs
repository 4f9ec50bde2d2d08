using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A target the player must tap before a countdown in beats runs out, placed on the thumb's side of
/// the HUD. The tap item beside Movelet, with its states, colours and sounds.
/// </summary>
public class TouchletAnchor : MonoBehaviour, ITouchEverywhere {

	public enum State {
		Blocked,
		Hitable,
		Ended
	}

	// Where it may appear, in the Hud Camera's local space, for the right thumb; the left hand
	// mirrors it in x.
	public Rect area = new Rect(0.5f, -3f, 2f, 2f);
	public float depth = 5f;
	public float maxDistance = 1f;
	public int timeToLiveInBeats = 3;
	public ParticleSystem timingCirclePrefab;
	public Movelet.StateColor colors = new Movelet.StateColor();

	private State state;
	private float timePerBeat;
	private float lifetime;
	private float startTime;
	private System.Random seededRandom;
	private ParticleSystem timingCircle;
	private bool deInitInProgress;

	private static int objCount = 0;
	// Like Movelet's pool: instances stay listed and are reused once inactive.
	private static Dictionary<TouchletAnchor, List<TouchletAnchor>> pool = new Dictionary<TouchletAnchor, List<TouchletAnchor>>();

	public event Action<bool> onEnd;

	public static void ResetPool () {
		pool.Clear();
	}

	/// <summary>
	/// An inactive pooled instance or a new one; Init activates it.
	/// </summary>
	public static TouchletAnchor FromPrefab (TouchletAnchor prefab) {
		if (!pool.ContainsKey(prefab)) {
			pool[prefab] = new List<TouchletAnchor>();
		}
		foreach (TouchletAnchor anchor in pool[prefab]) {
			if (!anchor.gameObject.activeSelf) {
				return anchor;
			}
		}
		TouchletAnchor created = Instantiate(prefab);
		pool[prefab].Add(created);
		return created;
	}

	void Awake () {
		name = "TouchletAnchor " + (objCount++).ToString();
	}

	public GameObject GetGameObject () {
		return gameObject;
	}

	/// <summary>
	/// A seed other than 0 makes the next placement repeatable; 0 leaves it random.
	/// </summary>
	public void Seed (int seed) {
		seededRandom = seed == 0 ? null : new System.Random(seed);
	}

	private float Range (float min, float max) {
		if (seededRandom == null) {
			return UnityEngine.Random.Range(min, max);
		}
		return min + (float)seededRandom.NextDouble() * (max - min);
	}

	/// <summary>
	/// Places it, sets its lifetime and shows it blocked; Play makes it hitable.
	/// </summary>
	public void Init (float beatTime, bool rightHanded) {
		state = State.Blocked;
		timePerBeat = beatTime;
		lifetime = timeToLiveInBeats * beatTime;
		float x = Range(area.x, area.x + area.width);
		transform.localPosition = new Vector3(rightHanded ? x : -x, Range(area.y, area.y + area.height), depth);
		transform.localRotation = Quaternion.identity;
		if (timingCircle == null) {
			timingCircle = Instantiate(timingCirclePrefab);
			timingCircle.transform.parent = transform;
			timingCircle.transform.localPosition = Vector3.zero;
			timingCircle.transform.localRotation = Quaternion.identity;
		}
		timingCircle.gameObject.SetActive(false);
		SetColor(colors.inactive);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Allowed only from Blocked, as Movelet.Unblock.
	/// </summary>
	public void Play (bool firstItem) {
		if (state != State.Blocked) {
			return;
		}
		state = State.Hitable;
		SetColor(colors.active);
		InputManager.Get().RegisterForTouchEvents(this);
		startTime = Time.time;
		StartCoroutine(CountDown(firstItem));
	}

	private IEnumerator CountDown (bool firstItem) {
		// The first item waits for its tap without a countdown or timing circle.
		while (firstItem) {
			yield return new WaitForSeconds(10f);
		}
		timingCircle.gameObject.SetActive(true);
		// One run of the circle lasts the lifetime.
		timingCircle.playbackSpeed = timingCircle.duration / lifetime;
		timingCircle.Play();
		yield return new WaitForSeconds(lifetime);
		End(false);
	}

	public bool OnTouch (AbstractedTouch touch) {
		if (state != State.Hitable || touch.phase != TouchPhase.Began) {
			return true;
		}
		// Only x and y count, as for Movelet's start point.
		Vector2 position = transform.parent.InverseTransformPoint(touch.camWorldPosition);
		if (Vector2.Distance(transform.localPosition, position) > maxDistance) {
			return true;
		}
		End(true);
		// False: the touch is taken.
		return false;
	}

	private void End (bool success) {
		StopAllCoroutines();
		state = State.Ended;
		InputManager.Get().UnRegisterFromTouchEvents(this);
		timingCircle.Stop();
		if (success) {
			PointManager.Get().GetAndAddPointsForMovelet(lifetime, Time.time - startTime, 1);
			SetColor(colors.hit);
			SoundManager.PlaySfx("game_touchlet_hit");
		} else {
			SetColor(colors.fail);
			SoundManager.PlaySfx("game_touchlet_death");
		}
		if (onEnd != null) {
			onEnd(success);
		}
		// Shows the result for a beat, as Movelet fades.
		DeInit(timePerBeat);
	}

	/// <summary>
	/// Stops listening and its countdown, then hides it after delay seconds and frees it for the
	/// pool. Ignored when already hidden or hiding.
	/// </summary>
	public void DeInit (float delay) {
		if (!gameObject.activeSelf || deInitInProgress) {
			return;
		}
		deInitInProgress = true;
		StopAllCoroutines();
		InputManager.Get().UnRegisterFromTouchEvents(this);
		StartCoroutine(Hide(delay));
	}

	private IEnumerator Hide (float delay) {
		yield return new WaitForSeconds(delay);
		// Clears the listeners so a reused instance does not call old subscribers.
		onEnd = null;
		deInitInProgress = false;
		gameObject.SetActive(false);
	}

	private void SetColor (Color color) {
		GetComponent<Renderer>().material.color = color;
	}
}
