/*
 * A level marker on the campaign map. Start builds a hidden text label titled from level metadata,
 * picks a sprite animation from saved progress or from special level names, and hooks the desk's
 * map-joined and map-left events. When the map is joined, a marker shows only if it has no
 * prerequisite or its prerequisite has progress; when the map is left, it hides. A left click that
 * hits this marker's collider raises the static OnLevelSummoned event.
 */
using Game;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
internal class MapLevelController : MonoBehaviour
{
	public static event MapLevelController.LevelSummoned OnLevelSummoned;

	public static void FireOnlevelSummoned(MapLevelController controller)
	{
		if (null != controller)
		{
			OnLevelSummoned(controller);
		}
	}

	public void Start()
	{
		LevelMetadataManager levelMetadataManager = UnityUtil.findInstanceOfType<LevelMetadataManager>();
		GameObject labelObject = new GameObject();
		label = labelObject.AddComponent<SpriteText>();
		label.transform.position = transform.position;
		label.SetCharacterSize(0.02f);
		label.Text = levelMetadataManager.lookupLevel(gameObject.name).displayTitle;
		label.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
		label.transform.Translate(new Vector3(0f, -0.035f, 0f));
		label.transform.LookAt(transform.position - transform.up);
		label.Hide(true);
		LevelProgress progress = getProgress();
		if (progress != LevelProgress.NONE)
		{
			// The animation index is the progress value minus one.
			GetComponent<PackedSprite>().PlayAnim((int)(progress - 1));
		}
		// These level names override the progress animation.
		if (gameObject.name == "endless1")
		{
			GetComponent<PackedSprite>().PlayAnim("endless");
		}
		else if (gameObject.name == "tutorial")
		{
			GetComponent<PackedSprite>().PlayAnim("gold");
		}
		else if (gameObject.name == "gauntlet1")
		{
			GetComponent<PackedSprite>().PlayAnim("gauntlet");
		}
		GetComponent<UIPanel>().Dismiss();
		DeskCameraController.OnDeskLeft += onDeskLeft;
		DeskCameraController.OnDeskJoined += onActive;
	}

	public void OnDestroy()
	{
		DeskCameraController.OnDeskLeft -= onDeskLeft;
		DeskCameraController.OnDeskJoined -= onActive;
	}

	private void onDeskLeft()
	{
		GetComponent<Animation>().enabled = false;
		GetComponent<UIPanel>().Dismiss();
		label.Hide(true);
	}

	private void onActive()
	{
		bool unlocked = this.dependentUpon == null || (this.dependentUpon != null && this.dependentUpon.getProgress() != LevelProgress.NONE);
		if (unlocked)
		{
			GetComponent<UIPanel>().BringIn();
		}
		GetComponent<Animation>().enabled = unlocked;
		// Locked markers deactivate their whole GameObject, so they also stop getting Update and
		// cannot be clicked.
		gameObject.active = unlocked;
		label.Hide(!unlocked);
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Camera.main is null while no main camera is active, as when the desk turns it off
			// for the monitor view.
			if (Camera.main == null)
			{
				return;
			}
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == gameObject)
			{
				FireOnlevelSummoned(this);
			}
		}
	}

	public LevelProgress getProgress()
	{
		return LevelProgressionTracker.getProgress(gameObject.name);
	}

	public MapLevelController dependentUpon;

	private LevelProgress levelProgress;

	private SpriteText label;

	private bool playable;

	public delegate void LevelSummoned(MapLevelController controller);
}
