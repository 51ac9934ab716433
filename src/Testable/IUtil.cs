using System;
using UnityEngine;

namespace Testable {
	public interface IUtil {
		RuntimePlatform Platform { get; }
		DateTime currentTime { get; }
		string persistentDataPath { get; }
		/// <summary>
		/// Every component in the loaded scenes that implements T.
		/// </summary>
		T[] getAnyComponentsOfType<T>();
	}
}
