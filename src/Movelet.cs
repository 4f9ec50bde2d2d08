/*
 * Runs a path the player traces with one finger. Init builds a random polyline of segments in the
 * parent's local space, plus reusable helper objects. Unblock arms it and starts a beat-based
 * countdown, and a touch near the first point registers that finger with FingerInputManager and
 * starts tracing. Each move is checked against the current segment: reaching the last point ends
 * in success, while straying, lifting or timing out ends in failure. After End, Fade and DeInit
 * deactivate the object, and FromPrefab's static per-prefab pool hands inactive instances out
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Movelet : MonoBehaviour, ITouchEverywhere
{
	[Serializable]
	public class NextMoveRotation
	{
		public float minRotation;

		public float maxRotation;
	}

	[Serializable]
	public class LineSize
	{
		public float min;

		public float max;
	}

	[Serializable]
	public class Effects
	{
		public ParticleSystem activate;

		public ParticleSystem destroy;

		public ParticleSystem breakOut;

		public ParticleSystem success;

		public ParticleSystem activationStartPoint;
	}

	[Serializable]
	public class StateColor
	{
		public Color inactive = new Color32(80, 80, 80, 180);

		public Color active = Color.white;

		public Color hit = new Color32(50, 208, 86, 255);

		public Color fail = new Color32(208, 50, 70, 255);
	}

	public enum State
	{
		Blocked,
		Hitable,
		Move,
		Ended
	}

	/// <summary>
	/// Instantiated once per instance, parented beside this object, and moved to follow the finger
	/// while tracing.
	/// </summary>
	public TrailRenderer moverObjectPrefab;

	public GameObject startPointObjectPrefab;

	public LineRenderer lineRendererPrefab;

	/// <summary>
	/// Used three ways, in parent-local units: the radius around the first point that starts a
	/// trace, the radius for reaching the next point, and the largest distance allowed from the
	/// current segment.
	/// </summary>
	public float maxDistance = 1f;

	public Color inactiveColor = Color.gray;

	public Color activeColor = Color.white;

	public Movelet.LineSize lineSize = new Movelet.LineSize();

	/// <summary>
	/// Angle ranges in degrees about Z; start ranges rotate the first segment away from straight
	/// down, and consecutive ranges rotate each later segment relative to the previous one. Init
	/// fails if either list is empty.
	/// </summary>
	public List<Movelet.NextMoveRotation> startRotations = new List<Movelet.NextMoveRotation>();

	public List<Movelet.NextMoveRotation> consecutiveRotations = new List<Movelet.NextMoveRotation>();

	/// <summary>
	/// Indexed by lineAmount - 1 in Init, so it needs at least as many entries as the largest
	/// lineAmount requested.
	/// </summary>
	public List<int> timeToLiveInBeatsPerSegment = new List<int>();

	/// <summary>
	/// Blinking starts when the remaining beats drop to this value; with 2, the last two beats
	/// blink.
	/// </summary>
	public int startBlinkIfBeats = 2;

	public Movelet.StateColor moveletColors = new Movelet.StateColor();

	public Movelet.Effects effects = new Movelet.Effects();

	/// <summary>
	/// Path points in the parent's local space; index 0 is the start point, and Count - 1 is the
	/// segment count.
	/// </summary>
	private List<Vector3> positions = new List<Vector3>();

	private List<LineRenderer> lineRenderers = new List<LineRenderer>();

	/// <summary>
	/// Index of the point that starts the segment the finger is currently on.
	/// </summary>
	private int currentLineIndex;

	private TrailRenderer moverObject;

	private GameObject startPointObject;

	/// <summary>
	/// Mover position before the latest update; the breakout and success effects are placed here
	/// and aimed at the current position.
	/// </summary>
	private Vector3 lastMoverObjectPosition;

	private ParticleSystem activationSystem;

	private ParticleSystem activationStartPointSystem;

	private ParticleSystem destroySystem;

	private ParticleSystem successSystem;

	private ParticleSystem breakOutSystem;

	private float timePerBeat;

	private int beatsToLiveRemaining;

	/// <summary>
	/// Seconds allowed before timeout (beats × timePerBeat), later passed to scoring together with
	/// the actual elapsed time.
	/// </summary>
	private float lifetime;

	private float startTime;

	private Movelet.State _state;

	/// <summary>
	/// Counter shared by all instances for naming. Helper objects read it after Awake has
	/// incremented it, so their suffix can differ from the instance's own number.
	/// </summary>
	private static int objCount = 0;

	/// <summary>
	/// One list per prefab. ResetPool only drops the references and does not destroy the pooled
	/// instances.
	/// </summary>
	private static Dictionary<Movelet, List<Movelet>> moveletPool = new Dictionary<Movelet, List<Movelet>>();

	/// <summary>
	/// -1 means no slide sound was started, so End skips stopping it.
	/// </summary>
	private int slideId = -1;

	/// <summary>
	/// Trail time read from the prefab once, so Init can restore it after End has shortened it.
	/// </summary>
	private float moverObjectStartTime;

	/// <summary>
	/// Stops repeated DeInit calls while a delayed hide is pending; HideComplete clears it.
	/// </summary>
	private bool deInitInProgress;

	/// <summary>
	/// Both events are set to null in HideComplete, so listeners from one use are not carried into
	/// the next.
	/// </summary>
	public event Action onActivate;

	public event Action<bool> onEnd;

	public static void ResetPool()
	{
		Movelet.moveletPool.Clear();
	}

	/// <summary>
	/// Returns the first pooled instance whose object is inactive, or else instantiates and pools a
	/// new one. Readiness is only the inactive flag, so the caller should Init the result before
	/// asking again, or the same instance can come back.
	/// </summary>
	public static Movelet FromPrefab(Movelet prefab)
	{
		if (!Movelet.moveletPool.ContainsKey(prefab))
		{
			Movelet.moveletPool[prefab] = new List<Movelet>();
		}
		foreach (Movelet pooledMovelet in Movelet.moveletPool[prefab])
		{
			if (pooledMovelet.IsReady())
			{
				return pooledMovelet;
			}
		}
		Movelet movelet = UnityEngine.Object.Instantiate(prefab);
		Movelet.moveletPool[prefab].Add(movelet);
		return movelet;
	}

	/// <summary>
	/// 0 before Init adds points; MoveParticleSystem divides by this value.
	/// </summary>
	private int SegmentAmount
	{
		get
		{
			return this.positions.Count - 1;
		}
	}

	/// <summary>
	/// Line renderers are siblings under the same parent and draw in local space, so the
	/// parent-local path points line up.
	/// </summary>
	private LineRenderer CreateLineRenderer()
	{
		LineRenderer lineRenderer = UnityEngine.Object.Instantiate(this.lineRendererPrefab);
		lineRenderer.useWorldSpace = false;
		lineRenderer.transform.parent = base.transform.parent;
		lineRenderer.transform.localRotation = Quaternion.identity;
		lineRenderer.transform.localPosition = Vector3.zero;
		lineRenderer.gameObject.name = "LineRenderer for " + base.gameObject.name;
		return lineRenderer;
	}

	/// <summary>
	/// Grows the list by one when index equals Count. This relies on consecutive indices from 0, as
	/// DrawLineRenderers uses.
	/// </summary>
	private LineRenderer GetLineRenderer(int index)
	{
		if (index + 1 > this.lineRenderers.Count)
		{
			this.lineRenderers.Add(this.CreateLineRenderer());
		}
		this.lineRenderers[index].gameObject.SetActive(true);
		return this.lineRenderers[index];
	}

	public Movelet.State state
	{
		get
		{
			return this._state;
		}
		private set
		{
			if (this._state != value)
			{
				this._state = value;
			}
		}
	}

	/// <summary>
	/// Returns false only when a touch starts the trace and true otherwise.
	/// </summary>
	public bool OnTouch(AbstractedTouch touch)
	{
		if (this.state == Movelet.State.Hitable && touch.phase == TouchPhase.Began)
		{
			// Only x and y are compared, so depth differences between the touch and the path are
			// ignored.
			Vector2 startPoint = new Vector2(this.positions[0].x, this.positions[0].y);
			Vector2 touchPosition = base.transform.parent.InverseTransformPoint(touch.camWorldPosition);
			float distance = Vector2.Distance(startPoint, touchPosition);
			if (distance <= this.maxDistance)
			{
				this.state = Movelet.State.Move;
				// Moves from InputManager's general touch events to a per-finger listener, so the
				// trace follows only the finger that started it.
				InputManager.Get().UnRegisterFromTouchEvents(this);
				FingerInputManager.Get().RegisterListener(touch.fingerId, this);
				this.UpdatePosition(touchPosition);
				this.moverObject.gameObject.SetActive(true);
				SoundManager.PlaySfx("game_touchlet_hit");
				this.slideId = SoundManager.PlaySfx("game_touchlet_slide");
				return false;
			}
		}
		else if (this.state == Movelet.State.Move)
		{
			// Any other phase, such as the finger lifting, ends the trace as a failure before the
			// last point.
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
			{
				Vector3 position = base.transform.parent.InverseTransformPoint(touch.camWorldPosition);
				this.UpdatePosition(position);
				this.ValidateMover();
			}
			else
			{
				UnityEngine.Debug.Log("other touch phase" + touch.phase);
				this.End(false);
			}
		}
		return true;
	}

	public GameObject GetGameObject()
	{
		return base.gameObject;
	}

	private void End(bool success)
	{
		// Stops the countdown, blink and activation sweep first, so none of them can change color
		// or call End again.
		base.StopAllCoroutines();
		this.state = Movelet.State.Ended;
		FingerInputManager.Get().UnRegisterListener(this);
		InputManager.Get().UnRegisterFromTouchEvents(this);
		if (this.slideId != -1)
		{
			SoundManager.StopSound(this.slideId);
		}
		if (success)
		{
			this.PlaySuccessSystem();
			// Scoring gets the allowed lifetime, the seconds since Unblock and the segment count.
			PointManager.Get().GetAndAddPointsForMovelet(this.lifetime, Time.time - this.startTime, this.SegmentAmount);
			this.SetColor(this.moveletColors.hit);
		}
		else
		{
			this.SetColor(this.moveletColors.fail);
			base.StartCoroutine(this.MoveParticleSystem(false));
			SoundManager.PlaySfx("game_touchlet_death");
		}
		// Shortens the trail to a quarter beat; Init restores the original length on reuse.
		this.moverObject.time = this.timePerBeat * 0.25f;
		if (this.onEnd != null)
		{
			this.onEnd(success);
		}
		// onEnd has already fired. Fade waits one beat, and DeInit(false) then waits 0.5 s more
		// before hiding.
		base.StartCoroutine(this.Fade());
	}

	private IEnumerator Fade()
	{
		yield return new WaitForSeconds(this.timePerBeat);
		this.DeInit(false);
	}

	/// <summary>
	/// Advances at most one point per call. With 3 positions, index 0 becomes 1 on reaching
	/// positions[1]; reaching positions[2] makes the index 2, equal to Count - 1, which snaps the
	/// mover and succeeds.
	/// </summary>
	private void ValidateMover()
	{
		if (Vector3.Distance(this.moverObject.transform.localPosition, this.positions[this.currentLineIndex + 1]) < this.maxDistance)
		{
			this.currentLineIndex++;
			if (this.currentLineIndex + 1 == this.positions.Count)
			{
				this.moverObject.transform.localPosition = this.positions[this.currentLineIndex];
				this.End(true);
				return;
			}
		}
		// If the point was not reached, the finger must stay within maxDistance of the current
		// segment's line.
		Helper.LineToPointData lineToPointData = Helper.DistanceAndClosestPointToLine(this.positions[this.currentLineIndex], this.positions[this.currentLineIndex + 1], this.moverObject.transform.localPosition);
		if (lineToPointData.distance > this.maxDistance)
		{
			UnityEngine.Debug.Log("too far away! " + lineToPointData.distance);
			this.PlayBreakoutSystem();
			this.End(false);
		}
	}

	/// <summary>
	/// Replaces only x and y, keeping the mover's own z.
	/// </summary>
	private void UpdatePosition(Vector3 position)
	{
		if (this.moverObject == null)
		{
			return;
		}
		// Saved before moving, for aiming the effects in PlayBreakoutSystem and PlaySuccessSystem.
		this.lastMoverObjectPosition = this.moverObject.transform.localPosition;
		Vector3 localPosition = this.moverObject.transform.localPosition;
		localPosition.x = position.x;
		localPosition.y = position.y;
		this.moverObject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Works only from Blocked, so a second call, or a call after End, does nothing.
	/// </summary>
	public void Unblock(bool firstItem)
	{
		if (this.state != Movelet.State.Blocked)
		{
			return;
		}
		this.state = Movelet.State.Hitable;
		this.SetColor(this.moveletColors.active);
		InputManager.Get().RegisterForTouchEvents(this);
		this.startTime = Time.time;
		if (this.onActivate != null)
		{
			this.onActivate();
		}
		// firstItem decides whether CountDown starts counting beats.
		base.StartCoroutine(this.CountDown(firstItem));
		base.StartCoroutine(this.MoveParticleSystem(true));
		this.activationStartPointSystem.gameObject.SetActive(true);
	}

	private IEnumerator CountDown(bool firstTime)
	{
		while (firstTime)
		{
			yield return new WaitForSeconds(10f);
		}
		// One beat per step: 4 beats at 0.5 s time out after 2 s, unless End stops this coroutine
		// first.
		while (this.beatsToLiveRemaining > 0)
		{
			yield return new WaitForSeconds(this.timePerBeat);
			this.beatsToLiveRemaining--;
			if (this.startBlinkIfBeats == this.beatsToLiveRemaining)
			{
				// Started by name, so renaming Blink would break this call.
				base.StartCoroutine("Blink");
			}
		}
		if (this.state != Movelet.State.Ended)
		{
			this.End(false);
		}
	}

	/// <summary>
	/// Toggles alpha every quarter beat for the remaining beats. With 2 beats at 0.5 s, that is 1 s
	/// in 0.125 s steps, which makes 8 toggles. It then shows the fail color.
	/// </summary>
	private IEnumerator Blink()
	{
		float duration = this.timePerBeat * this.beatsToLiveRemaining;
		float timerPerBlink = this.timePerBeat / 4f;
		int blinkCount = 0;
		Color col = this.moveletColors.active;
		while (duration > 0f)
		{
			if (blinkCount % 2 == 0)
			{
				col.a = 0f;
			}
			else
			{
				col.a = this.moveletColors.active.a;
			}
			blinkCount++;
			this.SetColor(col);
			yield return new WaitForSeconds(timerPerBlink);
			duration -= timerPerBlink;
		}
		this.SetColor(this.moveletColors.fail);
	}

	private void Awake()
	{
		base.name = "Movelet " + (Movelet.objCount++).ToString();
	}

	/// <summary>
	/// Created once per instance and reused. Each Init moves it to the new start point, nudged
	/// slightly along +Z.
	/// </summary>
	private void InitStartPointObject(Vector3 startPoint)
	{
		if (this.startPointObject == null)
		{
			this.startPointObject = UnityEngine.Object.Instantiate(this.startPointObjectPrefab);
			this.startPointObject.transform.parent = base.transform.parent;
			this.startPointObject.transform.localRotation = Quaternion.identity;
			this.startPointObject.name = "StartPointObject for Movelet #" + Movelet.objCount;
			this.startPointObject.SetActive(false);
		}
		this.startPointObject.transform.localPosition = startPoint + Vector3.forward * 0.001f;
	}

	/// <summary>
	/// Restoring the trail time here undoes the shortened time set in End.
	/// </summary>
	private void InitMoverObject(Vector3 startPoint)
	{
		if (this.moverObject == null)
		{
			this.moverObject = UnityEngine.Object.Instantiate(this.moverObjectPrefab);
			this.moverObject.transform.parent = base.transform.parent;
			this.moverObject.transform.localRotation = Quaternion.identity;
			this.moverObject.gameObject.name = "MoverObject for Movelet #" + Movelet.objCount;
			this.moverObjectStartTime = this.moverObject.time;
		}
		this.moverObject.transform.localPosition = startPoint;
		this.moverObject.time = this.moverObjectStartTime;
	}

	/// <summary>
	/// Each effect is created lazily once and reset to inactive on every Init. Only success may be
	/// missing; the others are used without null checks.
	/// </summary>
	private void InitParticleSystems(Vector3 startPoint)
	{
		if (this.activationSystem == null)
		{
			this.activationSystem = UnityEngine.Object.Instantiate(this.effects.activate);
			this.activationSystem.transform.parent = base.transform.parent;
			this.activationSystem.gameObject.name = "Activation Particlesystem for Movelet # " + Movelet.objCount;
		}
		this.activationSystem.transform.localPosition = startPoint;
		this.activationSystem.gameObject.SetActive(false);
		if (this.destroySystem == null)
		{
			this.destroySystem = UnityEngine.Object.Instantiate(this.effects.destroy);
			this.destroySystem.transform.parent = base.transform.parent;
			this.destroySystem.gameObject.name = "Destroy Particlesystem for Movelet # " + Movelet.objCount;
		}
		this.destroySystem.transform.localPosition = startPoint;
		this.destroySystem.gameObject.SetActive(false);
		if (this.breakOutSystem == null)
		{
			this.breakOutSystem = UnityEngine.Object.Instantiate(this.effects.breakOut);
			this.breakOutSystem.transform.parent = base.transform.parent;
			this.breakOutSystem.gameObject.name = "Breakout Particlesystem for Movelet # " + Movelet.objCount;
		}
		this.breakOutSystem.gameObject.SetActive(false);
		if (this.effects.success != null)
		{
			if (this.successSystem == null)
			{
				this.successSystem = UnityEngine.Object.Instantiate(this.effects.success);
				this.successSystem.transform.parent = base.transform.parent;
				this.successSystem.gameObject.name = "Success Particlesystem for Movelet # " + Movelet.objCount;
			}
			this.successSystem.gameObject.SetActive(false);
		}
		if (this.activationStartPointSystem == null)
		{
			this.activationStartPointSystem = UnityEngine.Object.Instantiate(this.effects.activationStartPoint);
			this.activationStartPointSystem.transform.parent = base.transform.parent;
			this.activationStartPointSystem.gameObject.name = "Activation StartPoint Particlesystem for Movelet # " + Movelet.objCount;
		}
		this.activationStartPointSystem.transform.localPosition = startPoint;
		this.activationStartPointSystem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sweeps the activation effect (true) or the destroy effect (false) along the whole path in
	/// half a beat. With a 0.5 s beat and 2 segments, each segment takes 0.125 s, tweened linearly
	/// per frame.
	/// </summary>
	private IEnumerator MoveParticleSystem(bool activater)
	{
		ParticleSystem system = (!activater) ? this.destroySystem : this.activationSystem;
		if (system != null)
		{
			Easing easing = Easing.Get();
			float timePerSegment = this.timePerBeat / this.SegmentAmount / 2f;
			system.gameObject.SetActive(true);
			system.Play();
			for (int i = 0; i < this.SegmentAmount; i++)
			{
				Vector3 change = this.positions[i + 1] - this.positions[i];
				for (float f = timePerSegment; f > 0f; f -= Time.deltaTime)
				{
					system.transform.localPosition = easing.VectorTween(Easing.Type.LINEAR, timePerSegment - f, this.positions[i], change, timePerSegment);
					yield return null;
				}
			}
			system.Stop();
		}
	}

	/// <summary>
	/// Placed at the previous mover position and turned toward the current one, so it points along
	/// the last movement.
	/// </summary>
	private void PlayBreakoutSystem()
	{
		this.breakOutSystem.transform.localPosition = this.lastMoverObjectPosition;
		this.breakOutSystem.transform.LookAt(this.moverObject.transform);
		this.breakOutSystem.gameObject.SetActive(true);
		this.breakOutSystem.Play();
	}

	private void PlaySuccessSystem()
	{
		if (this.successSystem != null)
		{
			this.successSystem.transform.localPosition = this.lastMoverObjectPosition;
			this.successSystem.transform.LookAt(this.moverObject.transform);
			this.successSystem.gameObject.SetActive(true);
			this.successSystem.Play();
		}
	}

	/// <summary>
	/// Returns false if either rotation list is empty or no segment fits; otherwise it activates
	/// the object in Blocked state. The path starts pointing down, and each angle rotates the
	/// previous direction about Z: 90° turns down into +X.
	/// </summary>
	public bool Init(Vector3 startPoint, Rect allowedSpace, int lineAmount, float timePerBeat)
	{
		this.state = Movelet.State.Blocked;
		this.currentLineIndex = 0;
		if (this.consecutiveRotations.Count == 0 || this.startRotations.Count == 0)
		{
			UnityEngine.Debug.LogError("no start rotations or no consecutive rotations set!");
			return false;
		}
		this.timePerBeat = timePerBeat;
		// lineAmount must be at least 1. The time-to-live follows the requested count even if
		// fewer segments end up fitting.
		this.beatsToLiveRemaining = this.timeToLiveInBeatsPerSegment[lineAmount - 1];
		this.lifetime = this.beatsToLiveRemaining * timePerBeat;
		this.InitStartPointObject(startPoint);
		this.InitMoverObject(startPoint);
		this.InitParticleSystems(startPoint);
		Vector3 endPoint = startPoint;
		this.positions.Clear();
		this.positions.Add(endPoint);
		Vector3 direction = Vector3.down;
		for (int i = 0; i < lineAmount; i++)
		{
			bool segmentAdded = false;
			int tries = 0;
			// Up to 4 random tries per segment; if all of them fall outside, that segment is
			// skipped and the path has fewer segments.
			while (tries < 4 && !segmentAdded)
			{
				Movelet.NextMoveRotation nextMoveRotation;
				if (i == 0)
				{
					nextMoveRotation = this.startRotations[UnityEngine.Random.Range(0, this.startRotations.Count)];
				}
				else
				{
					nextMoveRotation = this.consecutiveRotations[UnityEngine.Random.Range(0, this.consecutiveRotations.Count)];
				}
				float angle = UnityEngine.Random.Range(nextMoveRotation.minRotation, nextMoveRotation.maxRotation);
				Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				Vector3 newDirection = rotation * direction;
				float length = UnityEngine.Random.Range(this.lineSize.min, this.lineSize.max);
				Vector3 nextPoint = endPoint + newDirection * length;
				// Treats allowedSpace.y as the top edge, with the area extending down by height;
				// the bounds are strict.
				if (allowedSpace.x < nextPoint.x && allowedSpace.x + allowedSpace.width > nextPoint.x && allowedSpace.y > nextPoint.y && allowedSpace.y - allowedSpace.height < nextPoint.y)
				{
					direction = newDirection;
					endPoint += direction * length;
					this.positions.Add(endPoint);
					segmentAdded = true;
				}
				tries++;
			}
		}
		// Only the start point means nothing fit. The helper objects already exist, but this
		// object stays inactive.
		if (this.positions.Count == 1)
		{
			return false;
		}
		this.startPointObject.SetActive(true);
		this.DrawLineRenderers();
		this.SetColor(this.moveletColors.inactive);
		base.gameObject.SetActive(true);
		return true;
	}

	private void DrawLineRenderers()
	{
		for (int i = 0; i < this.positions.Count - 1; i++)
		{
			LineRenderer lineRenderer = this.GetLineRenderer(i);
			lineRenderer.SetVertexCount(2);
			// One renderer per segment, both ends shifted one unit along +Z.
			lineRenderer.SetPosition(0, this.positions[i] + Vector3.forward);
			lineRenderer.SetPosition(1, this.positions[i + 1] + Vector3.forward);
		}
		for (int j = this.positions.Count; j < this.lineRenderers.Count; j++)
		{
			this.lineRenderers[j].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ignored while inactive or while a hide is pending. false delays the hide by 0.5 s.
	/// </summary>
	public void DeInit(bool immediately = false)
	{
		if (!base.gameObject.activeSelf || this.deInitInProgress)
		{
			return;
		}
		this.deInitInProgress = true;
		InputManager.Get().UnRegisterFromTouchEvents(this);
		FingerInputManager.Get().UnRegisterListener(this);
		if (immediately)
		{
			this.HideComplete();
		}
		else
		{
			base.StartCoroutine(this.HideCompleteDelayed(0.5f));
		}
	}

	private void HideComplete()
	{
		// Deactivating this object makes IsReady true, which returns the instance to the pool.
		base.gameObject.SetActive(false);
		this.moverObject.gameObject.SetActive(false);
		this.activationSystem.gameObject.SetActive(false);
		this.destroySystem.gameObject.SetActive(false);
		this.startPointObject.SetActive(false);
		this.breakOutSystem.gameObject.SetActive(false);
		this.activationStartPointSystem.gameObject.SetActive(false);
		if (this.successSystem != null)
		{
			this.successSystem.gameObject.SetActive(false);
		}
		// Line renderers and the material copies made by .material are destroyed each cycle and
		// rebuilt by the next Init; the other helpers are kept.
		foreach (LineRenderer lineRenderer in this.lineRenderers)
		{
			UnityEngine.Object.Destroy(lineRenderer.material);
			UnityEngine.Object.Destroy(lineRenderer.gameObject);
		}
		this.lineRenderers.Clear();
		this.onActivate = null;
		this.onEnd = null;
		this.deInitInProgress = false;
	}

	private IEnumerator HideCompleteDelayed(float timer)
	{
		yield return new WaitForSeconds(timer);
		this.HideComplete();
	}

	/// <summary>
	/// Vector3.zero before any Init has added points.
	/// </summary>
	public Vector3 GetEndPoint()
	{
		if (this.positions.Count == 0)
		{
			return Vector3.zero;
		}
		return this.positions[this.positions.Count - 1];
	}

	public Vector3 GetStartPoint()
	{
		if (this.positions.Count == 0)
		{
			return Vector3.zero;
		}
		return this.positions[0];
	}

	/// <summary>
	/// Colors only the current line renderers and the start point, so Init calls this after
	/// DrawLineRenderers.
	/// </summary>
	private void SetColor(Color col)
	{
		foreach (LineRenderer lineRenderer in this.lineRenderers)
		{
			lineRenderer.material.color = col;
		}
		this.startPointObject.GetComponent<Renderer>().material.color = col;
	}

	/// <summary>
	/// Pool availability is only that this object is inactive.
	/// </summary>
	private bool IsReady()
	{
		return !base.gameObject.activeSelf;
	}
}
