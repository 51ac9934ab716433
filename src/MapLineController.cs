/*
 * Shows a map connector line as animation 0, switching it to animation 1 once any neighbouring
 * level has progress.
 */
using Game;
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
internal class MapLineController : MonoBehaviour
{
	public void Start()
	{
		PackedSprite sprite = GetComponent<PackedSprite>();
		sprite.PlayAnim(0);
		foreach (MapLevelController neighbour in this.neighbours)
		{
			if (neighbour.getProgress() != LevelProgress.NONE)
			{
				sprite.PlayAnim(1);
				break;
			}
		}
	}

	public MapLevelController[] neighbours;
}
