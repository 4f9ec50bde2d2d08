using UnityEngine;

/// <summary>
/// The number of successful moves an enemy takes to kill, drawn from its possibilities, which move
/// on every enemiesPerIncrement kills as TouchItemAmountManager's do.
/// </summary>
public class EnemyHitpointManager : AbstractPossibilityBalanceManager {

	public int enemiesPerIncrement = 1;

	private int enemyKillCount;

	public static EnemyHitpointManager Get () {
		return SbManagerProvider.Get<EnemyHitpointManager>();
	}

	public void StartLevel () {
		Init();
		enemyKillCount = 0;
		// Zero would make the modulo in OnEnemyDeath throw.
		if (enemiesPerIncrement == 0) {
			enemiesPerIncrement = 1;
		}
	}

	public void OnEnemyDeath () {
		enemyKillCount++;
		if (enemyKillCount % enemiesPerIncrement == 0) {
			Increment();
		}
	}
}
