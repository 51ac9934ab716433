/*
 * Holds a rectangle as two Vector2 corners, min and max, both starting at zero.
 */
using UnityEngine;

class Boundary
{
	public Boundary () {}
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
