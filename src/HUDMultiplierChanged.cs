/*
 * Pops up the new multiplier text when the multiplier rises, then flies it to a target object and
 * hides it. A rise resets the position, scales the text in and fades it. ScaleInOut's scaled-in
 * callback then starts a short scale drift, after which the text scales and fades out while it
 * moves to the target. The move-ended event hides the object and restores its start position. A
 * drop or an equal value only records the multiplier.
 */
using System;
using System.Collections;
using UnityEngine;

public class HUDMultiplierChanged : MonoBehaviour
{
	public TextMesh multiplierMesh;

	public GameObject target;

	public float movementTime = 0.25f;

	public Easing.Type movementEasing;

	public float stayTime = 0.25f;

	public Easing.Type driftEasing;

	private ColorTransition colorTransition;

	private ScaleInOut scaleInOut;

	private Vector3 startPosition;

	private int currentMultiplier = 1;

	public event Action onMultiplierMoveEnded;

	private void Awake()
	{
		PointManager.onMultiplierChanged += ShowNewMultiplier;
		// The object stays subscribed while inactive, because the handler is what activates it.
		base.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		PointManager.onMultiplierChanged -= ShowNewMultiplier;
	}

	private void Init()
	{
		// This runs on the first rise only, so startPosition is read at that moment and the
		// handlers are added just once.
		if (colorTransition == null || scaleInOut == null)
		{
			startPosition = base.transform.position;
			colorTransition = multiplierMesh.GetComponent<ColorTransition>();
			scaleInOut = GetComponent<ScaleInOut>();
			scaleInOut.onScaledIn += OnScaledIn;
			onMultiplierMoveEnded += OnMoveEnded;
		}
	}

	private void ShowNewMultiplier(int multiplier, int ignore)
	{
		Init();
		if (currentMultiplier >= multiplier)
		{
			currentMultiplier = multiplier;
			return;
		}
		currentMultiplier = multiplier;
		// A rise during a running drift or move cancels it and restarts from the start position.
		StopAllCoroutines();
		base.transform.position = startPosition;
		multiplierMesh.text = "x" + multiplier;
		base.gameObject.SetActive(true);
		scaleInOut.StartScaleIn();
		colorTransition.TransitFromAToB();
	}

	private void OnScaledIn()
	{
		StartCoroutine(WaitDrift());
	}

	private void OnMoveEnded()
	{
		base.gameObject.SetActive(false);
		base.transform.position = startPosition;
	}

	private IEnumerator WaitDrift()
	{
		Vector3 currentScale = base.transform.localScale;
		// As in MoveToTarget, VectorTween gets the start and then the change, so a scale of 1
		// eases toward 1.1 over stayTime.
		Vector3 drift = currentScale * 0.1f;
		float time = 0f;
		Easing easing = Easing.Get();
		while (time <= stayTime)
		{
			yield return null;
			base.transform.localScale = easing.VectorTween(driftEasing, time, currentScale, drift, stayTime);
			time += Time.deltaTime;
		}
		colorTransition.TransitFromBToA();
		scaleInOut.StartScaleOut();
		StartCoroutine(MoveToTarget());
	}

	private IEnumerator MoveToTarget()
	{
		float time = 0f;
		Easing easing = Easing.Get();
		Vector3 currentPosition = base.transform.position;
		Vector3 changeVector = target.transform.position - currentPosition;
		while (time <= movementTime)
		{
			yield return null;
			time += Time.deltaTime;
			base.transform.position = easing.VectorTween(movementEasing, time, currentPosition, changeVector, movementTime);
		}
		// The object snaps exactly onto the target, because the last eased step is taken at a time
		// past movementTime.
		base.transform.position = target.transform.position;
		if (this.onMultiplierMoveEnded != null)
		{
			this.onMultiplierMoveEnded();
		}
	}
}
