// Replacement for CodeStage Anti-Cheat's ObscuredCheatingDetector: keeps the callback for obscured values that fail their check.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	// src keeps no obscured values (no Obscured* type is used), so nothing here is ever found altered.
	public class ObscuredCheatingDetector : MonoBehaviour
	{
		static Action callback;

		public static void StartDetection(Action callback)
		{
			ObscuredCheatingDetector.callback = callback;
		}
	}
}
