/*
 * Map scene tests. ToDesk writes the tutorial and level1 progress into prefs between a first and a
 * second start, so the second boot reads them and ends at the desk. The tests click the map and
 * level markers and tap dossier buttons. Markers lists every MapLevelController with its current
 * animation, and Labels joins the visible texts among label1 to label3.
 */
using System.Linq;
using Game;
using UnityEngine;
using Xunit;
using static TestGame;

public class MapTests
{
	/// <summary>A second start with the given level progress, ending at the desk in the map scene.</summary>
	static void ToDesk(LevelProgress tutorial, LevelProgress level1)
	{
		TestGame.NewInstall();
		TestGame.Start("boot");
		Engine.RunFrames(5);
		// Each level's progress is saved as the int value of LevelProgress.
		new UnityUserPrefs().SetInt("com.fenmerexgames.levelprogress.tutorial", (int)tutorial);
		new UnityUserPrefs().SetInt("com.fenmerexgames.levelprogress.level1", (int)level1);
		TestGame.Restart();
		TestGame.Start("boot");
		Engine.RunFrames(30);
	}

	static string Markers() => string.Join(" ", UnityEngine.Object.FindObjectsOfType(typeof(MapLevelController)).Cast<MapLevelController>()
		.Select(m => m.name + ":" + m.GetComponent<PackedSprite>().GetCurAnim()?.name));

	static string Labels() => string.Join(",", Enumerable.Range(1, 3).Select(i => GameObject.Find("label" + i).GetComponent<SpriteText>())
		.Where(l => !l.IsHidden()).Select(l => l.Text));

	[Fact]
	public void TheCameraGlidesToTheMapShowingUnlockedMarkersAndDragsWithinItsBoxThenBack()
	{
		ToDesk(LevelProgress.BRONZE, LevelProgress.SILVER);
		Assert.Equal("map", Application.loadedLevelName);
		// An empty string means no marker object exists before the map is clicked.
		Assert.Equal("", Markers());

		Click("map");
		Engine.RunSeconds(2);
		Assert.True((Camera.main.transform.position - new Vector3(0, 0.8f, 0)).magnitude < 0.1f);
		Assert.Contains("analytics page view: map campaignMap", TestGame.Log);
		// Once the camera reaches the map, a marker exists for each listed level, endless1
		// included.
		Assert.Equal("tutorial:gold level1:silver endless1:endless", Markers());
		Assert.Equal("open", Anim("line2"));
		Assert.NotNull(GameObject.Find("path2Cube"));
		Assert.NotNull(GameObject.Find("back"));

		Input.mousePosition = new Vector3(512, 384, 0);
		Input.SetMouseButton(0, true);
		Engine.Step();
		// The drag moves 500 pixels right from the screen centre over ten frames.
		Input.mousePosition = new Vector3(1012, 384, 0);
		Engine.RunFrames(10);
		Input.SetMouseButton(0, false);
		Engine.RunFrames(10);
		// The camera ends at x -0.4 to three places, and y stays at 0.8.
		Assert.Equal(-0.4f, Camera.main.transform.position.x, 3);
		Assert.Equal(0.8f, Camera.main.transform.position.y, 2);

		Click("back");
		// The path cube is gone on the back click itself, before the camera glides back.
		Assert.Null(GameObject.Find("path2Cube"));
		Engine.RunSeconds(2);
		Assert.Equal("", Markers());
		Assert.Null(GameObject.Find("back"));
		Assert.True((Camera.main.transform.position - new Vector3(0, 1, -1.2f)).magnitude < 0.1f);
	}

	[Fact]
	public void TheDossierShowsTheChosenMedalsRewardsAndLaunchesTheLevelThroughTheLoader()
	{
		ToDesk(LevelProgress.GOLD, LevelProgress.SILVER);
		Click("map");
		Engine.RunSeconds(2);
		Click("level1");
		Assert.True(GameObject.Find("Dossier").GetComponent<UIPanel>().broughtIn);
		Assert.Equal("LEVEL1", Text("title"));
		// When the dossier opens, only the gold tab is Enabled, and two labels show.
		Assert.Equal("Disabled Disabled Enabled", Anim("bronzeTab") + " " + Anim("silverTab") + " " + Anim("goldTab"));
		Assert.Equal("RESEARCH,400", Labels());

		Tap("Dossier", "onSilverHit");
		Assert.Equal("Enabled", Anim("silverTab"));
		// Choosing silver enables its tab and changes the rewards to three labels.
		Assert.Equal("RESEARCH,RESEARCH,200", Labels());

		Tap("Dossier", "onLaunch");
		// Launching silences the ambience at once.
		Assert.False(GameObject.Find("ambience").GetComponent<AudioSource>().isPlaying);
		Engine.RunSeconds(3.8f);
		// At 3.8 seconds the map is still loaded, and level1 is in by five.
		Assert.Equal("map", Application.loadedLevelName);
		Engine.RunSeconds(1.2f);
		// The loader's prefs carry the chosen difficulty and the next level.
		Assert.Equal("SILVER", new UnityUserPrefs().GetString(LoadingController.difficultyKey, ""));
		Assert.Equal("level1", new UnityUserPrefs().GetString("com.solsavan.nextlevel", ""));
		Assert.Contains("analytics page view: loader", TestGame.Log);
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void ASecondSummonIsIgnoredUntilTheDossierIsClosed()
	{
		ToDesk(LevelProgress.GOLD, LevelProgress.BRONZE);
		Click("map");
		Engine.RunSeconds(2);
		Click("endless1");
		Assert.Equal("SURVIVAL", Text("title"));
		// The endless dossier has no medal tabs.
		Assert.Null(GameObject.Find("bronzeTab"));

		Click("level1");
		// A click on another marker while a dossier is open leaves the survival title in place.
		Assert.Equal("SURVIVAL", Text("title"));

		Tap("Dossier", "onClosePressed");
		// Closing removes the Dossier object, after which a new summon opens level1's.
		Assert.Null(GameObject.Find("Dossier"));

		Click("level1");
		Assert.Equal("LEVEL1", Text("title"));
	}
}
