/*
 * Counts enemy kills in a level and calls the base Increment every enemiesPerIncrement kills.
 * StartLevel should run first: it resets the count and turns a zero step into 1, which keeps the
 * modulo from dividing by zero.
 */
using UnityEngine;

public class TouchItemAmountManager : AbstractPossibilityBalanceManager
{
	private int enemyKillCount;

	public int enemiesPerIncrement = 1;

	public static TouchItemAmountManager Get()
	{
		return SbManagerProvider.Get<TouchItemAmountManager>();
	}

	public void StartLevel()
	{
		Init();
		enemyKillCount = 0;
		if (enemiesPerIncrement == 0)
		{
			enemiesPerIncrement = 1;
		}
	}

	public void OnEnemyDeath()
	{
		enemyKillCount++;
		if (enemyKillCount % enemiesPerIncrement == 0)
		{
			Increment();
		}
	}
}
