using Game;
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
internal class MapLineController : MonoBehaviour
{
	/// <summary>
	/// Route lines start in frame 0 and switch to frame 1 once any neighbouring level has progress.
	/// </summary>
	public void Start()
	{
		PackedSprite component = base.GetComponent<PackedSprite>();
		component.PlayAnim(0);
		MapLevelController[] array = this.neighbours;
		foreach (MapLevelController mapLevelController in array)
		{
			if (mapLevelController.getProgress() != LevelProgress.NONE)
			{
				component.PlayAnim(1);
				break;
			}
		}
	}

	public MapLevelController[] neighbours;
}
