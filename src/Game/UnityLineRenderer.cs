/*
 * Wraps a Unity LineRenderer as a two-point line that stays hidden until setEnabled(true); setLine
 * resets it to exactly two vertices.
 */
using UnityEngine;
using Game;

namespace Game {
	internal class UnityLineRenderer : ILineRenderer {

		private LineRenderer renderer;

		public UnityLineRenderer(LineRenderer renderer){
			this.renderer = renderer;
			this.renderer.enabled = false;
		}

		public void setLine(Vector3 start, Vector3 end){
			this.renderer.SetVertexCount(2);
			this.renderer.SetPosition(0,start);
			this.renderer.SetPosition(1,end);
		}

		public void setEnabled(bool enabled){
			this.renderer.enabled = enabled;
		}
	}
}
