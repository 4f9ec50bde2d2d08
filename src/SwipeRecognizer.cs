/*
 * Turns the single touch tracked by the inherited input state into a horizontal or vertical swipe.
 * Began records the start position and time. Moved cancels the candidate once the touch strays
 * across the axis beyond comfortZone. Ended checks duration and the distance along the axis, then
 * broadcasts OnSwipe with a SwipeResult. The debug log treats positions as fractions of the
 * screen.
 */
using UnityEngine;

public class SwipeRecognizer : AbstractInput
{
	public enum SwipeDirection
	{
		None,
		Up,
		Down,
		Left,
		Right
	}

	public enum SwipeType
	{
		Horizontal,
		Vertical
	}

	public class SwipeResult
	{
		public SwipeRecognizer.SwipeDirection direction;
		public Vector2 startPos;
		public Vector2 endPos;
	}

	public float comfortZone = 0.15f;

	public float minSwipeDist = 0.03f;

	public float maxSwipeTime = 0.5f;

	private float startTime;

	private Vector2 startPos;

	private bool couldBeSwipe;

	public SwipeRecognizer.SwipeType swipeType;

	public SwipeRecognizer.SwipeDirection lastSwipe;

	public float lastSwipeTime;

	private bool isVertical;

	private void Update()
	{
		this.UpdateInput();
		if (!this.touched)
		{
			return;
		}
		switch (this.phase)
		{
		case TouchPhase.Began:
			// The swipe type is read only at Began, so changing it mid-gesture has no effect.
			this.isVertical = (SwipeRecognizer.SwipeType.Vertical == this.swipeType);
			this.lastSwipe = SwipeRecognizer.SwipeDirection.None;
			this.lastSwipeTime = 0f;
			this.couldBeSwipe = true;
			this.startPos = this.position;
			this.startTime = Time.time;
			break;
		case TouchPhase.Moved:
			if (!this.couldBeSwipe)
			{
				break;
			}
			// Cross axis: y for horizontal swipes, x for vertical ones.
			float startCross = (!this.isVertical) ? this.startPos.y : this.startPos.x;
			float currentCross = (!this.isVertical) ? this.position.y : this.position.x;
			if (Mathf.Abs(currentCross - startCross) > this.comfortZone)
			{
				Debug.Log("Not a swipe. Swipe strayed " + Mathf.Abs(currentCross - startCross) * 100f + "%ofScreen which is " + (Mathf.Abs(currentCross - startCross) - this.comfortZone) * 100f + "%ofScreen outside the comfort zone.");
				this.couldBeSwipe = false;
			}
			break;
		case TouchPhase.Ended:
		{
			if (!this.couldBeSwipe)
			{
				break;
			}
			float startMain = (!this.isVertical) ? this.startPos.x : this.startPos.y;
			float endMain = (!this.isVertical) ? this.position.x : this.position.y;
			float duration = Time.time - this.startTime;
			// This is the absolute distance along the main axis: a start of 0.20 and an end of
			// 0.26 give 0.06, which passes the default 0.03.
			float magnitude = (new Vector3(0f, endMain, 0f) - new Vector3(0f, startMain, 0f)).magnitude;
			if (duration < this.maxSwipeTime && magnitude > this.minSwipeDist)
			{
				// Mathf.Sign never returns 0, and the distance check already excludes zero
				// movement, so one of the two directions is always set.
				float sign = Mathf.Sign(endMain - startMain);
				if (sign > 0f)
				{
					this.lastSwipe = ((!this.isVertical) ? SwipeRecognizer.SwipeDirection.Right : SwipeRecognizer.SwipeDirection.Up);
				}
				else if (sign < 0f)
				{
					this.lastSwipe = ((!this.isVertical) ? SwipeRecognizer.SwipeDirection.Left : SwipeRecognizer.SwipeDirection.Down);
				}
				this.lastSwipeTime = Time.time;
				Debug.Log("Found a swipe!  Direction: " + this.lastSwipe);
				SwipeRecognizer.SwipeResult result = new SwipeRecognizer.SwipeResult();
				result.direction = this.lastSwipe;
				result.startPos = this.startPos;
				result.endPos = this.position;
				// Reaches this object and its children; DontRequireReceiver avoids an error when
				// none handles OnSwipe.
				base.gameObject.BroadcastMessage("OnSwipe", result, SendMessageOptions.DontRequireReceiver);
			}
			break;
		}
		}
	}
}
