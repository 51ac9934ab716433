using Game;
using UnityEngine;

/// <summary>
/// What a campaign level holds beside its rounds (a barricade, the AI ally's trigger, an explosive
/// barrel) and the prefabs of what a soldier drops (claymore, mine, turret) and of the turret's
/// rocket. The layer collision matrix lets a dropped item's body (on a layer of the project's own)
/// meet only scenery, so that it falls onto the ground, and its detector (on "Ignore Raycast") meet
/// only the undead; the undead do not meet LIVING triggers (the ally's).
/// </summary>
static partial class Scenes
{
	const int Dropped = 13;
	static readonly int Detecting = LayerMask.NameToLayer("Ignore Raycast"), Living = LayerMask.NameToLayer("LIVING");

	static void RegisterLevelItems()
	{
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(Detecting, layer, layer != LayerMask.NameToLayer("UNDEAD"));
			Physics.IgnoreLayerCollision(Dropped, layer, layer != LayerMask.NameToLayer("Scenery"));
		}
		Physics.IgnoreLayerCollision(Living, LayerMask.NameToLayer("UNDEAD"));
		Engine.RegisterPrefab("prefab/gameobject/Claymore", () => Solid(Make<Claymore>("Claymore").gameObject));
		Engine.RegisterPrefab("prefab/gameobject/Mine", () => { var mine = Solid(Make<ExplosiveMine>("Mine").gameObject); Detector(mine, 1); return mine; });
		Engine.RegisterPrefab("prefab/gameobject/Turret", Turret);
		Engine.RegisterPrefab("rocket", Rocket);
	}

	/// <summary>A barricade across the north-west spawner's way to the landing point, the ally's trigger south of the landing point and a barrel east of it.</summary>
	static void LevelItems()
	{
		var barricade = Make<Barricade>("Barricade");
		barricade.gameObject.layer = Living;
		barricade.transform.position = new Vector3(-6, 1, 6);
		barricade.transform.rotation = Quaternion.Euler(0, 135, 0);
		barricade.GetComponent<BoxCollider>().size = new Vector3(6, 2, 0.5f);
		barricade.physicalCollider = Make<BoxCollider>("Wall", barricade.gameObject);
		barricade.physicalCollider.size = new Vector3(6, 2, 0.5f);
		barricade.controller = Make<AnimationDVRController>("Planks", barricade.gameObject);
		barricade.controller.clipName = "Collapse";
		barricade.controller.animation.AddClip(new AnimationClip { length = 1, wrapMode = WrapMode.ClampForever }, "Collapse");
		barricade.normalisedAnimationPercentages = new[] { 0, 0.33f, 0.66f, 1 };
		barricade.collapseSounds = barricade.splinterSounds = new AudioClip[1];
		barricade.minePrefab = (GameObject)Resources.Load("prefab/gameobject/Mine");
		barricade.minePoint = new GameObject("MinePoint");
		barricade.minePoint.transform.parent = barricade.transform;
		barricade.minePoint.transform.localPosition = new Vector3(0, 0, -3);

		var ally = Box("AITrigger", new Vector3(0, 1, -7), new Vector3(3, 3, 3));
		ally.isTrigger = true;
		ally.gameObject.layer = Living;
		ally.gameObject.AddComponent<AIBehaviour>().weapon = Weapon.MP5;

		var barrel = Make<RocketBarrelBehaviour>("Barrel");
		barrel.gameObject.layer = LayerMask.NameToLayer("Scenery");
		barrel.transform.position = new Vector3(10, 1, 0);
		barrel.gameObject.AddComponent<UnityKineticDamageComponent>();
		barrel.gameObject.AddComponent<CapsuleCollider>();
		var body = barrel.GetComponent<Rigidbody>();
		body.mass = 10;
		body.drag = 1;
		body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		barrel.range = 6;
		barrel.damage = 10;
		barrel.impactClips = new AudioClip[1];
		barrel.forcePoint = new GameObject("ForcePoint").transform;
		barrel.forcePoint.parent = barrel.transform;
		barrel.forcePoint.localPosition = new Vector3(0, -1, 0);
		var force = barrel.GetComponent<RelativeForce>();
		force.magnitude = 120;
		force.forcePoint = barrel.forcePoint;
		Make<ParticleSystem>("Flame", barrel.gameObject);
		Make<MeshRenderer>("Mesh", barrel.gameObject);
	}

	/// <summary>One prefab for the three turrets; Setup shows the mesh of the one dropped.</summary>
	static GameObject Turret()
	{
		var turret = Make<TurretBehaviour>("Turret");
		turret.gameObject.AddComponent<UnityKineticDamageComponent>();
		Solid(turret.gameObject);
		turret.targetDetector = Detector(turret.gameObject, 12);
		turret.weaponMountPoint = new GameObject("Mount").transform;
		turret.weaponMountPoint.parent = turret.transform;
		turret.weaponMountPoint.localPosition = new Vector3(0, 1, 0.5f);
		turret.smgMesh = Make<MeshRenderer>("SMG", turret.gameObject).gameObject;
		turret.shotMesh = Make<MeshRenderer>("Shotgun", turret.gameObject).gameObject;
		turret.rpgMesh = Make<MeshRenderer>("RPG", turret.gameObject).gameObject;
		turret.damagedSounds = new AudioClip[1];
		return turret.gameObject;
	}

	static GameObject Rocket()
	{
		var rocket = Make<RocketBehaviour>("Rocket");
		rocket.range = 4;
		rocket.gameObject.layer = Detecting;
		rocket.gameObject.AddComponent<Rigidbody>().useGravity = false;
		rocket.gameObject.AddComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 60);
		var body = rocket.gameObject.AddComponent<SphereCollider>();
		body.isTrigger = true;
		body.radius = 0.3f;
		Make<MeshRenderer>("Mesh", rocket.gameObject);
		return rocket.gameObject;
	}

	/// <summary>A small falling body, so a dropped item comes to rest on the ground.</summary>
	static GameObject Solid(GameObject item)
	{
		item.layer = Dropped;
		item.AddComponent<Rigidbody>();
		item.AddComponent<SphereCollider>().radius = 0.3f;
		return item;
	}

	/// <summary>A trigger sphere that tells its item of the undead within it, through the item's body.</summary>
	static SphereCollider Detector(GameObject item, float radius)
	{
		var detector = Make<SphereCollider>("Detector", item);
		detector.isTrigger = true;
		detector.radius = radius;
		detector.gameObject.layer = Detecting;
		return detector;
	}
}
