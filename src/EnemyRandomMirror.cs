/*
 * On each enable, flips local X scale by -1 with roughly even odds.
 */
using System;
using UnityEngine;

public class EnemyRandomMirror : MonoBehaviour
{
	private void OnEnable()
	{
		if (UnityEngine.Random.value > 0.5f)
		{
			base.transform.localScale = Vector3.Scale(base.transform.localScale, new Vector3(-1f, 1f, 1f));
		}
	}
}
