/*
 * Exposes Unity's frame delta time and real time since startup through ITimer, and getDeltaTime
 * and DeltaTime return the same value.
 */
using UnityEngine;

namespace Game
{
	class UnityTimer : ITimer
	{
		public UnityTimer()
		{
			
		}

		public float getDeltaTime()
			{
				return Time.deltaTime;
			}

		public float DeltaTime { get { return Time.deltaTime; } }

		public float realtimeSinceStartup { get { return Time.realtimeSinceStartup; } }
	}
	
}
