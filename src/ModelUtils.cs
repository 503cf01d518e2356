/*
 * Static numeric helpers built on Unity's Mathf and Random: random ranges, logs, rounding,
 * min/max, clamp and lerp. Most of them cast doubles to float before calling Mathf, so their
 * results carry float precision. Two static flags hold turn state, and the counter methods have
 * empty bodies.
 */
using UnityEngine;

public class ModelUtils
{
	public static bool WithinEventTurn=false;
	public static bool WithinGameTurn = false;

	public static void PrintCounter(string tag = "")
	{
	}

	public static void ClearCounter()
	{
	}

	public static int IntRand(int min, int max)
	{
		// The int overload of Random.Range excludes its upper bound, so max + 1 makes max
		// reachable; IntRand(5, 10) yields 5 through 10.
		return Random.Range(min, max + 1);
	}
	public static float FloatRand(float min, float max)
	{
		return min + Random.value * (max - min);
	}

	public static double Log(double f, double p)
	{
		return Mathf.Log((float) f, (float) p);
	}
	public static double Log(double f)
	{
		return Mathf.Log((float) f);
	}

	public static double Log10(double f)
	{
		return Mathf.Log10((float) f);
	}


	public static double Round(double d)
	{
		return Mathf.Round((float)d);
	}


	/**
		Rounds to the closest number, away from zero if ambigous
	*/
	public static long RoundToLong(double d)
	{
		// The cast truncates toward zero. For 2.5, down is 2 and 2.5 >= 2.5 returns 3; for -2.5,
		// down is -2 and -2.5 <= -2.5 returns -3.
		long down = (long) d;
		
		if (d > 0 && d >= down + 0.5)
		{
			return down + 1;
		}
		else if (d < 0 && d <= down - 0.5)
		{
			return down - 1;
		}
		return down;
	}

	public static int RoundToInt(double d)
	{
		// Unlike RoundToLong, Mathf.RoundToInt sends halves to the even integer, so 2.5 gives 2.
		return Mathf.RoundToInt((float)d);
	}

	public static int FloorToInt(double d)
	{
		return Mathf.FloorToInt((float)d);
	}

	public static int CeilToInt(double d)
	{
		return Mathf.CeilToInt((float)d);
	}

	public static double Max(double a, double b)
	{
		if (a > b)
			return a;
		else
			return b;
	}

	public static int Max(int a, int b)
	{
		if (a > b)
			return a;
		else
			return b;
	}

	public static double Min(double a, double b)
	{
		if (a > b)
			return b;
		else
			return a;
	}

	public static int Min(int a, int b)
	{
		if (a > b)
			return b;
		else
			return a;
	}

	/// <summary>
	/// if [val] is within [min];[max] returns [val] else returns [min] or [max]
	/// </summary>
	public static double Clamp(double val, double min, double max)
	{
		if (val < min)
			return min;
		else if (val > max)
			return max;
		else
			return val;
	}

	/// <summary>
	/// if [val] is within [min];[max] returns [val] else returns [min] or [max]
	/// </summary>
	public static int Clamp(int val, int min, int max)
	{
		if (val < min)
			return min;
		else if (val > max)
			return max;
		else
			return val;
	}


	/// <summary>
	/// progress: [0; 1]
	/// </summary>
	public static double Lerp(double start, double end, double progress)
	{
		// Progress outside [0, 1] snaps to the nearest end instead of extrapolating; progress 0.25
		// from 10 to 20 gives 12.5.
		if (progress > 1)
			return end;
		else if (progress < 0)
			return start;
		else
			return start + (progress * (end - start));
	}

	public static double DoubleRand(double min, double max)
	{
		return min + Random.value * (max - min);
	}
}
