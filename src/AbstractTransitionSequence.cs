using UnityEngine;

/// <summary>
/// A transition between two states, A and B, that can run either way.
/// </summary>
public abstract class AbstractTransitionSequence : MonoBehaviour {

	public abstract void TransitFromAToB ();

	public abstract void TransitFromBToA ();
}
