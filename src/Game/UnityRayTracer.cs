/*
 * Answers raycast queries through Unity physics: hit points, line of sight, and the kinetic damage
 * handler of the first object struck. firstHit, limited to the Scenery and UNDEAD layers, feeds
 * both damageable lookups. extractKinetic tries a UnityKineticDamageComponent first and otherwise
 * an IKineticDamage reached through a UnityGameObjectBridge.
 */
using UnityEngine;
using Testable;
using Game;

namespace Game {
	internal class UnityRayTracer : IRaytracer {
		
		public UnityRayTracer() {}
		
		/// <summary>
		/// Shift binds tighter than |, so mask has one bit set for each of the two layers, while
		/// sceneryMask has only the Scenery bit.
		/// </summary>
		private static int sceneryMask = 1 << LayerMask.NameToLayer("Scenery");
		private static int mask = 1 << LayerMask.NameToLayer("Scenery") | 1 << LayerMask.NameToLayer("UNDEAD");
		
		public Vector3 traceRay(Vector3 origin, Vector3 direction) {
			RaycastHit hit;
			if(Physics.Raycast(origin, direction, out hit)) {
				return hit.point;
			} else {
				// On a miss this returns the point 1000 units along direction, or farther if
				// direction is longer than one unit.
				return origin + direction * 1000f;		// Just return some far away point
			}
		}

        /// <summary>
        /// The mask parameter hides the static field; the cast stops at 10000 units.
        /// </summary>
        public Vector3 traceRay(Vector3 origin, Vector3 direction, int mask) {
            RaycastHit hit;
            if (Physics.Raycast(origin, direction, out hit, 10000f,mask)) {
                return hit.point;
            }
            else {
                return origin + direction * 1000f;		// Just return some far away point
            }
        }

		/// <summary>
		/// Unlike traceRayToDamageable, this checks only for a direct component and ignores bridged
		/// objects.
		/// </summary>
		public IKineticDamage traceLineOfSightRayToDamageable(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			var target = firstHit(origin, direction, out hit);
			if(null != target) {
				var damageable = target.GetComponent<UnityKineticDamageComponent>();
				if(damageable != null) {
					return damageable;
				}
			}
			
			return null;
		}
		
		public static GameObject firstHit(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			if(Physics.Raycast(origin,direction, out hit, 99999f,mask)) {	
				return hit.transform.gameObject;
			}
			return null;
		}
		
		public IKineticDamage traceRayToDamageable(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			var target = firstHit(origin, direction, out hit);
			return extractKinetic(target);
		}

        internal static IKineticDamage extractKinetic(GameObject obj) {
            if (null != obj) {
                var damageable = obj.GetComponent<UnityKineticDamageComponent>();
                if (damageable != null) {
                    return damageable;
                } else {
                    var bridge = obj.GetComponent<UnityGameObjectBridge>();
                    if (bridge != null) {
                        var wrapped=bridge.wrapping.getComponent<IKineticDamage>();
                        if (wrapped != null) {
                            return wrapped;
                        }
                    }
                }
            }
            return null;
        }
		
		/// <summary>
		/// Casts from a toward b for exactly their distance against Scenery only, so undead in
		/// between do not block sight.
		/// </summary>
		public bool lineOfSightBetweenPoints(Vector3 a, Vector3 b) {
			RaycastHit hit = new RaycastHit();
			var distance = (a-b).magnitude;
	
			var norm = (b-a).normalized;
			
			return !Physics.Raycast(a, norm, out hit, distance, sceneryMask);
		}
	}
}
