/*
 * Shows one numbered child head mesh each time the object is enabled and hides the others. Higher
 * head numbers become reachable as the scene's kill count grows toward 90.
 */
using System;
using UnityEngine;

public class EnemyHeadManager : MonoBehaviour
{
	public int headCount = 1;

	private void OnEnable()
	{
		// With 45 kills and headCount 4, a random 0.8 is capped at 0.5, giving ceil(2) = head2.
		int shownHead = (int)Mathf.Ceil(Mathf.Min(UnityEngine.Random.value, GameSceneController.Instance.enemiesKilled / 90f) * this.headCount);
		if (shownHead < 1)
		{
			shownHead = 1;
		}
		else if (shownHead > this.headCount)
		{
			shownHead = this.headCount;
		}
		for (int i = 1; i <= this.headCount; i++)
		{
			Transform headMesh = base.transform.Find("head" + i);
			if (headMesh)
			{
				if (i != shownHead)
				{
					headMesh.GetComponent<Renderer>().enabled = false;
				}
				else
				{
					headMesh.GetComponent<Renderer>().enabled = true;
				}
			}
			else
			{
				UnityEngine.Debug.LogWarning("Head mesh head" + i + " missing on " + base.gameObject + ". HeadCount wrong?");
			}
		}
	}
}
