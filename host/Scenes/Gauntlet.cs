using UnityEngine;

/// <summary>
/// The challenge levels. gauntlet1: a run north from the pod past four zombie spawners to an exit,
/// with no rounds, its own funds and its own game-over panel. endless1: a campaign level (rounds,
/// shop, game-over menu) with a timer of the time survived.
/// </summary>
static partial class Scenes
{
	static void RegisterChallenges()
	{
		Engine.RegisterScene("gauntlet1", Gauntlet);
		Engine.RegisterScene("endless1", () => { Level(); Make<CountupTimer>("Timer").GetComponent<SpriteText>().Text = "00:00"; });
	}

	static void Gauntlet()
	{
		GameObject tinter = Arena();
		Hud(tinter);
		Make<GauntletController>("Gauntlet");
		int n = 0;
		foreach (var at in new[] { new Vector3(-8, 0, -10), new Vector3(8, 0, 4), new Vector3(-8, 0, 16), new Vector3(8, 0, 26) })
		{
			var spawner = Make<GauntletSpawner>("Spawner" + ++n);
			spawner.transform.position = at;
			spawner.GetComponent<BoxCollider>().size = new Vector3(4, 1, 4);
		}
		var exit = Box("Exit", new Vector3(0, 1, 29), new Vector3(8, 3, 2));
		exit.isTrigger = true;
		exit.gameObject.AddComponent<GameOverVictoryTrigger>();

		GameOver();
	}
}
