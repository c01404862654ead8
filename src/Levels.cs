/*
 * Holds difficulty settings and the fixed table of starting levels that GameManager copies into
 * its current level.
 */
using System;

[Serializable]
public class Level
{
	public int[] carCount;

	public int maxVelocity;

	public int minVelocity;

	public float turnProbability;

	public Level()
	{
		carCount = new int[4];
	}

	/// <summary>
	/// Velocities are truncated to int, and the array is kept by reference rather than copied.
	/// </summary>
	public Level(int[] paramCarCount, float paramTurnProbability, float paramMinVelocity, float paramMaxVelocity)
	{
		carCount = paramCarCount;
		turnProbability = paramTurnProbability;
		minVelocity = (int)paramMinVelocity;
		maxVelocity = (int)paramMaxVelocity;
	}

	/// <summary>
	/// Copies element by element so the current level never shares a table array, and fills the
	/// remaining slots with zero: L0's two counts copied into four slots give 1, 1, 0, 0. The
	/// source must not be longer than this array.
	/// </summary>
	public virtual void CopyFrom(Level paramLevel)
	{
		for (int i = 0; i < paramLevel.carCount.Length; i++)
		{
			carCount[i] = paramLevel.carCount[i];
		}
		for (int i = paramLevel.carCount.Length; i < carCount.Length; i++)
		{
			carCount[i] = 0;
		}
		turnProbability = paramLevel.turnProbability;
		minVelocity = paramLevel.minVelocity;
		maxVelocity = paramLevel.maxVelocity;
	}
}

[Serializable]
public class Levels
{
	[NonSerialized]
	public static Level L0 = new Level(new int[]
	{
		1,
		1
	}, 0.1f, 60f, 100f);

	[NonSerialized]
	public static Level L4 = new Level(new int[]
	{
		1,
		1,
		1,
		1
	}, 0.2f, 70f, 120f);

	[NonSerialized]
	public static Level[] ALL_LEVELS = new Level[]
	{
		L0,
		L4
	};
}
