// Stand-in for Vectrosity (old API): VectorLine and the static Vector drawing calls. Nothing is drawn; a line keeps its points.
using UnityEngine;

public class VectorLine
{
	public Vector3[] points3;
	public bool active;
	public int minDrawIndex, maxDrawIndex;

	public VectorLine(string name, Vector3[] points, Color color, Material material, float width) { points3 = points; }
}

public static class Vector
{
	public static void DrawLine(VectorLine line) { }
	public static void DrawLine3D(VectorLine line) { }
	public static void SetColor(VectorLine line, Color color) { }
	public static void DestroyLine(ref VectorLine line) { line = null; }
}
