// Stand-in for Vectrosity (old API): VectorLine and the static Vector drawing calls. Lines keep their points and state; nothing is drawn.
using UnityEngine;

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Color color;
	public Material material;
	public float lineWidth;
	public bool active = true;
	public int minDrawIndex, maxDrawIndex;
	/// <summary>Times the line was drawn, and whether it has been destroyed.</summary>
	public int drawCount;
	public bool destroyed;

	public VectorLine(string name, Vector3[] points, Color color, Material material, float width)
	{
		this.name = name; points3 = points; this.color = color; this.material = material; lineWidth = width;
		maxDrawIndex = points == null ? 0 : points.Length - 1;
	}
}

public static class Vector
{
	public static void DrawLine(VectorLine line) { if (line != null && line.active) line.drawCount++; }
	public static void DrawLine3D(VectorLine line) => DrawLine(line);
	public static void SetColor(VectorLine line, Color color) { line.color = color; }
	public static void DestroyLine(ref VectorLine line)
	{
		if (line != null) { line.destroyed = true; line.active = false; }
		line = null;
	}
}
