using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws values from a list of weighted choices that gets harder step by step: Init starts at the
/// first possibility, each Increment moves to the next one and the last one holds.
/// </summary>
public abstract class AbstractPossibilityBalanceManager : MonoBehaviour {

	[Serializable]
	public class WeightedValue {
		public int value = 1;
		public float weight = 1f;
	}

	[Serializable]
	public class Possibility {
		public List<WeightedValue> values = new List<WeightedValue>();
	}

	public List<Possibility> possibilities = new List<Possibility>();

	private int currentPossibility;

	public void Init () {
		currentPossibility = 0;
	}

	public void Increment () {
		if (currentPossibility < possibilities.Count - 1) {
			currentPossibility++;
		}
	}

	/// <summary>
	/// A value of the current possibility, each as likely as its share of the total weight. With
	/// no possibilities set it is 1, the least every user accepts.
	/// </summary>
	public int GetNextValue () {
		if (possibilities.Count == 0) {
			return 1;
		}
		List<WeightedValue> values = possibilities[currentPossibility].values;
		float totalWeight = 0f;
		foreach (WeightedValue weightedValue in values) {
			totalWeight += weightedValue.weight;
		}
		float draw = UnityEngine.Random.value * totalWeight;
		foreach (WeightedValue weightedValue in values) {
			draw -= weightedValue.weight;
			if (draw < 0f) {
				return weightedValue.value;
			}
		}
		// Random.value can be exactly 1, which passes every weight.
		return values[values.Count - 1].value;
	}
}
