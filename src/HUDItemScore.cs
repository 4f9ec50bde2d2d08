/*
 * Shows a floating score at a local position, tinted by the hit's rating, and keeps a pool of
 * clones so several scores can be visible at once. An object only displays the score itself while
 * it is inactive. Otherwise it hands the request to its first inactive clone, or makes a new clone
 * when every clone is busy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDItemScore : MonoBehaviour
{
	[Serializable]
	public class RatingMap
	{
		public PointManager.Rating rating;

		public Color color;
	}

	private TextMesh scoreMesh;

	public List<RatingMap> ratingMap = new List<RatingMap>();

	private List<HUDItemScore> otherInstances = new List<HUDItemScore>();

	private Dictionary<PointManager.Rating, Color> _ratingMap = new Dictionary<PointManager.Rating, Color>();

	private ColorTransition colorTransition;

	private void Init()
	{
		if (scoreMesh == null)
		{
			scoreMesh = GetComponent<TextMesh>();
		}
		if (colorTransition == null)
		{
			colorTransition = GetComponent<ColorTransition>();
		}
		// The lookup is filled once from the inspector list, and a duplicate rating in that list
		// makes Dictionary.Add throw.
		if (_ratingMap.Count == 0)
		{
			foreach (RatingMap item in ratingMap)
			{
				_ratingMap.Add(item.rating, item.color);
			}
		}
	}

	public void ShowScore(int scored, Vector3 position, PointManager.Rating rating)
	{
		Init();
		if (base.gameObject.activeSelf)
		{
			foreach (HUDItemScore otherInstance in otherInstances)
			{
				if (!otherInstance.gameObject.activeSelf)
				{
					otherInstance.ShowScore(scored, position, rating);
					return;
				}
			}
			HUDItemScore newInstance = UnityEngine.Object.Instantiate(this);
			// The clone is parked inactive under the same parent, so its own ShowScore call takes
			// the display branch below.
			newInstance.gameObject.SetActive(false);
			newInstance.gameObject.transform.parent = base.transform.parent;
			newInstance.gameObject.transform.localRotation = Quaternion.identity;
			otherInstances.Add(newInstance);
			newInstance.ShowScore(scored, position, rating);
		}
		else
		{
			base.gameObject.transform.localPosition = position;
			scoreMesh.text = scored.ToString("N0");
			// A rating missing from the map keeps whatever colors the transition already had.
			if (_ratingMap.ContainsKey(rating))
			{
				Color color = _ratingMap[rating];
				// Color A is the same hue at zero alpha, so the transition runs between
				// transparent and the full rating color.
				colorTransition.colorA = new Color(color.r, color.g, color.b, 0f);
				colorTransition.colorB = color;
			}
			base.gameObject.SetActive(true);
		}
	}
}
