/*
 * Answers through Unity's LayerMask, which returns -1 for a name with no layer.
 */
using UnityEngine;
using Game;

public class UnityLayerMask : ILayerMask
{
	public int NameToLayer(string layerName)
	{
		return LayerMask.NameToLayer(layerName);
	}
}
