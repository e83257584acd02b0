// Replacement for CodeStage Anti-Cheat's SpeedHackDetector: compares game time (Time.realtimeSinceStartup) with the machine clock each frame.
using System;
using System.Diagnostics;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public class SpeedHackDetector : MonoBehaviour
	{
		// How far (seconds) game time may run ahead of the machine clock.
		const float Tolerance = 1f;

		static SpeedHackDetector instance;

		Action callback;
		readonly Stopwatch machineClock = new Stopwatch();
		float gameStart;

		public static void StartDetection(Action callback)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Speed Hack Detector");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SpeedHackDetector>();
				instance.Restart();
			}
			instance.callback = callback;
		}

		void Restart()
		{
			gameStart = Time.realtimeSinceStartup;
			machineClock.Reset();
			machineClock.Start();
		}

		void Update()
		{
			double drift = (Time.realtimeSinceStartup - gameStart) - machineClock.Elapsed.TotalSeconds;
			// A game running behind the clock (a stall, a pause) is no cheat: measure again from here.
			if (drift < 0)
			{
				Restart();
			}
			else if (drift > Tolerance)
			{
				Restart();
				callback();
			}
		}

		void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
