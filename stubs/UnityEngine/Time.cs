// Stand-ins for UnityEngine.Time and Random of Unity 4. Time is advanced by Engine.Frame with a
// fixed step, so runs repeat exactly; Random draws from a seeded generator.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Here realtimeSinceStartup grows by the fixed step each frame; in Unity it is wall-clock
	/// time. In both, timeScale leaves it alone.
	/// </summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			time = 0f; deltaTime = 0f; frameCount = 0; realtimeSinceStartup = 0f;
			timeScale = 1f; fixedDeltaTime = Engine.frameStep;
			Random.seed = 0;
		}
	}

	public static class Random
	{
		static int currentSeed;
		static System.Random generator = new System.Random(0);

		public static int seed
		{
			get { return currentSeed; }
			set { currentSeed = value; generator = new System.Random(value); }
		}
		public static float value { get { return (float)generator.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * (float)generator.NextDouble(); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
	}
}
