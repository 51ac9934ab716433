/*
 * Reports the trigger as active for a short window after a collider last stayed inside it,
 * counting frames in Update.
 */
using UnityEngine;
using Game;

	internal class UnityTrigger : MonoBehaviour, ITrigger {

		private int frameCount=0;
		private Vector3 location;
		private int triggeredAt = -10;

		void OnTriggerStay(Collider other) {
			this.triggeredAt = this.frameCount;
			this.location = other.transform.position;
		}
		
		public Vector3 getLocation() {
			return this.location;
		}
		
		public void Update() {
			this.frameCount++;
		}
		
		public bool triggered() {
			// With triggeredAt set at frame 5, this holds until frameCount reaches 7; the initial
			// -10 keeps it false at start.
			return this.triggeredAt >= this.frameCount - 2; 
		}
		
	}
