/*
 * Groups random-number helpers and a look-rotation builder behind one injectable interface.
 */
using UnityEngine;

namespace Game {

	public interface IMaths {
		
		bool trueOneInN (int n);
		
		float randomNormalised ();
		
		float randomNormalisedNeg1to1 ();

		int randZeroToNMinusOne (int n);

		Quaternion LookRotation (Vector3 forward, Vector3 up);
	}
}
