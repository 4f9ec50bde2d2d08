using UnityEngine;

/// <summary>
/// The number of successful moves an enemy takes to kill, drawn from its possibilities, which move
/// on every enemiesPerIncrement kills: TouchItemAmountManager's rules for another value.
/// </summary>
public class EnemyHitpointManager : TouchItemAmountManager {

	public static new EnemyHitpointManager Get () {
		return SbManagerProvider.Get<EnemyHitpointManager>();
	}
}
