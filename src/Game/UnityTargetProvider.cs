/*
 * Targets a fixed Transform and reads its position afresh on each call, so a moving target is
 * followed.
 */
using UnityEngine;

namespace Game {
	internal class UnityTargetProvider : ITargetProvider {
		private Transform transform;
		
		public UnityTargetProvider (Transform transform) {
			this.transform = transform;
		}
		
		public Vector3 getMeATarget() {
			return transform.position;
		}
	}
}
