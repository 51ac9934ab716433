/*
 * A named line through given points, with the colour, material and width that Initialise sets.
 */
using UnityEngine;

namespace Testable {
	public interface IVectorLine {
		void Initialise(string name, Vector3[] points, Color color, Material material, float width);
		bool active { set; }
		Vector3[] points3 { get; }
		void draw();
		void destroy();
	}
}
