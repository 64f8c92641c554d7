// Stand-in for the Unity engine (UnityEngine): the Random number source, with Unity's ranges.
namespace UnityEngine
{
	/// <summary>Random numbers as in Unity, from a System.Random with a fixed seed so runs repeat.</summary>
	public static class Random
	{
		private static System.Random m_Random = new System.Random(0);

		/// <summary>An int from min up to but not including max (min when equal; (max, min] when max &lt; min).</summary>
		public static int Range(int min, int max)
		{
			if (min < max) return min + m_Random.Next(max - min);
			if (min > max) return min - m_Random.Next(min - max);
			return min;
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>A float from 0 to 1, both included.</summary>
		public static float value { get { return (float)(m_Random.Next() / (double)(int.MaxValue - 1)); } }
	}
}
