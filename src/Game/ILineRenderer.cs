/*
 * Internal line drawing contract that sets both endpoints and toggles visibility.
 */
using UnityEngine;

namespace Game {

	internal interface ILineRenderer {
		void setLine(Vector3 start, Vector3 end);
		
		void setEnabled(bool enabled);
	}
}
