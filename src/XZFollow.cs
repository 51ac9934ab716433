/*
 * Keeps this object over the player's soldier on x and z, optionally matching its height, plus a
 * fixed offset. It disables itself once the soldier is destroyed.
 */
using UnityEngine;
using Game;
using Ninject;

	public class XZFollow : MonoBehaviour {

        private Soldier follow;
        public Vector3 offset = new Vector3();
        public bool followY = false;
	
		void Start () {
			// Resolved once, so the player's soldier must exist when Start runs.
			follow = UnityInjector.get().Get<Player>().soldier;
		}
		
		// Update is called once per frame
		void Update () {
        if (follow.Obj.destroyed) {
            this.enabled = false;
            return;
        }
		var newPos = new Vector3();
		var followPos = follow.Obj.Transform.Position;
		newPos.x = followPos.x;
		newPos.z = followPos.z;
		newPos.y = followY ? followPos.y : transform.position.y;
		this.transform.position = newPos + offset;
	}
	}
