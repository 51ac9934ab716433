/*
 * Wraps a Vectrosity VectorLine that exists only once Initialise has run: the constructor ignores
 * its object, active does nothing before then, and points3, draw and destroy need the line made
 * first.
 */
using UnityEngine;

namespace Testable
{
	/// <summary>
	/// A Vectrosity line, drawn in 3D.
	/// </summary>
	public class UnityVectorLine : IVectorLine
	{
		private VectorLine line;

		public UnityVectorLine(IGameObject obj) { }

		public void Initialise(string name, Vector3[] points, Color color, Material material, float width)
		{
			line = new VectorLine(name, points, color, material, width);
		}

		public bool active { set { if (line != null) line.active = value; } }
		public Vector3[] points3 { get { return line.points3; } }

		public void draw()
		{
			Vector.DrawLine3D(line);
		}

		public void destroy()
		{
			Vector.DestroyLine(ref line);
		}
	}
}
