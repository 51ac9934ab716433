/*
 * Spawns the prefab for a dropped item one unit in front of the owner, with the owner's rotation.
 * Turret prefabs are then told which item they came from.
 */
using UnityEngine;
using Testable;
using Game;

public class SoldierItemDropper : TestableComponent
{
	private UnityEngine.Vector3 offset = new Vector3(0,1,0);
	private IResourceLoader loader;

	public SoldierItemDropper(IGameObject parent, IResourceLoader loader) : base (parent)
	{
		this.loader = loader;
	}

	public void drop(DroppableItem item)
	{
		IGameObject obj = instantiate(item);
		// Places the item one unit along the owner's forward vector, at the owner's height.
		obj.Transform.Position = Obj.Transform.Position + Obj.Transform.Forward;
		obj.Transform.Rotation = Obj.Transform.Rotation;
		// Only Unity-backed objects can carry a TurretBehaviour, and Setup chooses its weapon and
		// mesh.
		if (obj is UnityGameObject)
		{
			UnityGameObject unityObject = (UnityGameObject)obj;
			TurretBehaviour turret = unityObject.obj.GetComponent<TurretBehaviour>();
			if (turret != null)
			{
				turret.Setup(item);
			}
		}
	}

	private IGameObject instantiate(DroppableItem item)
	{
		string path = string.Empty;
		switch (item)
		{
			case DroppableItem.CLAYMORE: path = "prefab/gameobject/Claymore"; break;
			case DroppableItem.EXPLOSIVE_MINE: path = "prefab/gameobject/Mine"; break;
			// The three turret kinds share one prefab and are told apart later by
			// TurretBehaviour.Setup.
			case DroppableItem.MACHINE_GUN_TURRET:
			case DroppableItem.SHOTGUN_TURRET:
			case DroppableItem.RPG_TURRET:
			path = "prefab/gameobject/Turret";
			break;
			
		}
		return loader.instantiate(path);
	}
}
