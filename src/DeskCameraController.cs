/*
 * Drives the desk scene's main camera through a state machine that glides between a default view,
 * a lab monitor and a campaign map. Start registers the transitions and sets this object as both
 * the condition validator and the transition listener. Each frame Update steps the machine, which
 * polls validate, and the entry actions in call swap the camera target, hit boxes, cameras and
 * HUD. Update then moves the camera toward cameraTargetPosition for the current state, or pans it
 * by touch and mouse while the map is viewed. Static events tell map level markers when the map
 * view is joined or left, and EventManager inputs set the flags that validate reads.
 */
using System;
using System.Collections;
using Game;
using UnityEngine;

internal class DeskCameraController : MonoBehaviour, IValidator<DeskCondition>, ICallable<DeskState>
{
	public GameObject monitorHitBox;
	public GameObject mapHitBox;
	public GameObject mapHUD;
	public LabController lab;
	public AudioSource ambience;
	private RenderTexture hudCameraTarget;

	//Google analytics stuff
	private Google googleAnalytics;

	public Camera hudCamera;

	public GameObject labCamera;

	public static event Action OnDeskLeft;

	public static event Action OnDeskJoined;

	public Transform campaignMapCameraPoint;

	public Transform defaultCameraPoint;

	public Transform labCameraPoint;
	public Animation tinter;
	public GameObject mapSurfaceTransform;
	public BoxCollider mapCameraConstraints;
	public LevelDossierController dossier;
	private AudioSource source;
	public AudioClip turnOn;
	public AudioClip turnOff;
	public PackedSprite tinterSprite;
	private float minZoomHeight = 0.5f;
	private float maxZoomHeight = 1f;
	private StateMachine<DeskState, DeskCondition> stateMachine;
	private Camera mainCamera;

	public static void FireOnDeskLeft()
	{
		if (DeskCameraController.OnDeskLeft != null)
		{
			DeskCameraController.OnDeskLeft();
		}
	}

	public static void FireOnDeskJoined()
	{
		if (DeskCameraController.OnDeskJoined != null)
		{
			DeskCameraController.OnDeskJoined();
		}
	}

	public void Start()
	{
		// Height over width of the screen resolution: 1920x1080 gives 0.5625, so the render
		// texture becomes 288 pixels tall. call reuses this ratio to letterbox the lab view.
		screenAspect = (float)Screen.currentResolution.height / (float)Screen.currentResolution.width;
		renderTexture.height = (int)(512f * screenAspect);
		source = GetComponent<AudioSource>();
		// May find nothing; logPageView checks for null before using it.
		googleAnalytics = UnityUtil.findInstanceOfType<Google>();
		mapHUD.SetActiveRecursively(false);
		stateMachine = new StateMachine<DeskState, DeskCondition>(this, DeskState.DEFAULT);
		stateMachine.AddTransition(DeskState.DEFAULT, DeskState.MOVING_TO_MONITOR, DeskCondition.CLICKED_MONITOR);
		stateMachine.AddTransition(DeskState.MOVING_TO_MONITOR, DeskState.VIEWING_MONITOR, DeskCondition.CAMERA_AT_TARGET);
		stateMachine.AddTransition(DeskState.VIEWING_MONITOR, DeskState.MOVING_FROM_MONITOR, DeskCondition.EXITED_MONITOR);
		stateMachine.AddTransition(DeskState.MOVING_FROM_MONITOR, DeskState.DEFAULT, DeskCondition.CAMERA_AT_TARGET);
		stateMachine.AddTransition(DeskState.DEFAULT, DeskState.MOVING_TO_MAP, DeskCondition.CLICKED_MAP);
		stateMachine.AddTransition(DeskState.MOVING_TO_MAP, DeskState.VIEWING_MAP, DeskCondition.CAMERA_AT_TARGET);
		stateMachine.AddTransition(DeskState.VIEWING_MAP, DeskState.MOVING_FROM_MAP, DeskCondition.EXITED_MAP);
		stateMachine.AddTransition(DeskState.MOVING_FROM_MAP, DeskState.DEFAULT, DeskCondition.CAMERA_AT_TARGET);
		// While gliding back from either view, a click on the map or the monitor turns the camera
		// around at once instead of waiting to reach DEFAULT.
		stateMachine.AddTransition(DeskState.MOVING_FROM_MAP, DeskState.MOVING_TO_MONITOR, DeskCondition.CLICKED_MONITOR);
		stateMachine.AddTransition(DeskState.MOVING_FROM_MONITOR, DeskState.MOVING_TO_MAP, DeskCondition.CLICKED_MAP);
		stateMachine.AddTransition(DeskState.MOVING_FROM_MAP, DeskState.MOVING_TO_MAP, DeskCondition.CLICKED_MAP);
		stateMachine.AddTransition(DeskState.MOVING_FROM_MONITOR, DeskState.MOVING_TO_MONITOR, DeskCondition.CLICKED_MONITOR);
		// Level details are a sub-state of the map view, entered and left by whether the dossier
		// is showing.
		stateMachine.AddTransition(DeskState.VIEWING_MAP, DeskState.VIEWING_LEVEL_DETAILS, DeskCondition.CLICKED_LEVEL);
		stateMachine.AddTransition(DeskState.VIEWING_LEVEL_DETAILS, DeskState.VIEWING_MAP, DeskCondition.DISMISSED_LEVEL);
		// This class receives state entries through call, so the listener is registered before the
		// jumps below.
		stateMachine.setTransitionListener(this);
		stateMachine.jumpToFiringListeners(DeskState.DEFAULT);
		EventManager.OnControlTapped += onInput;
		EventManager.OnWeaponResearched += onResearch;
		MapLevelController.OnLevelSummoned += onMapControllerTapped;
		Camera.main.animation["idle"].wrapMode = WrapMode.Loop;
		viewMap = Camera.main.animation["viewMap"];
		viewMonitor = Camera.main.animation["viewMonitor"];
		tinter.animation["lighten"].normalizedSpeed = 0.5f;
		tinter.Play("lighten");
		tinterSprite.SetColor(Color.black);
		// Touches and clicks are projected onto this plane, which lies along the map surface's
		// forward axis, to find the map point being dragged.
		plane = new Plane(mapSurfaceTransform.transform.forward, mapSurfaceTransform.transform.position);
		mainCamera = Camera.main;
		// Keeps the HUD camera's own render texture so MOVING_FROM_MONITOR can restore it after
		// VIEWING_MONITOR sets the texture to null.
		hudCameraTarget = hudCamera.targetTexture;
		// Startup ends in MOVING_FROM_MAP, whose entry points cameraTargetPosition at the default
		// view, enables the map hit box and hides the map HUD. The camera then glides home, and
		// CAMERA_AT_TARGET settles it in DEFAULT.
		stateMachine.jumpToFiringListeners(DeskState.MOVING_FROM_MAP);
	}

	private void onResearch(string item)
	{
		// Research silences the ambience, which then comes back after 3.4 seconds.
		StartCoroutine(dipMusic(3.4f));
	}

	private IEnumerator dipMusic(float initialWait)
	{
		// The volume returns to a fixed 0.6, not to whatever it was before the dip.
		float originalVolume = 0.6f;
		ambience.volume = 0f;
		yield return new WaitForSeconds(initialWait);
		WaitForSeconds waiter = new WaitForSeconds(0.05f);
		float time = Time.deltaTime;
		float endTime = time + 1f;
		// Steps the volume toward 0.6 every 0.05 seconds, then sets it to exactly 0.6 after the
		// loop.
		while (time < endTime)
		{
			ambience.volume = Mathf.Lerp(ambience.volume, originalVolume, Time.deltaTime);
			time += Time.deltaTime;
			yield return waiter;
		}
		ambience.volume = originalVolume;
		yield break;
	}

	public void OnDestroy()
	{
		// The static events hold references to this instance, so the handlers must be removed when
		// it is destroyed.
		EventManager.OnControlTapped -= onInput;
		EventManager.OnWeaponResearched -= onResearch;
		MapLevelController.OnLevelSummoned -= onMapControllerTapped;
	}

	public void Update()
	{
		// The machine is stepped first, so a target set by call's entry actions already drives
		// this frame's motion below.
		stateMachine.Update();
		DeskState state = stateMachine.getState();
		switch (state)
		{
		case DeskState.VIEWING_MAP:
		{
			processFingers();
			Vector3 position = Camera.main.transform.position;
			// While a finger or the mouse holds the map, the camera moves by the gap between the
			// map point first grabbed and the point now under the pointer, which keeps the grabbed
			// spot under it. That per-frame move is kept as velocity.
			if (trackingCount > 0)
			{
				moveInstructed = false;
				locked = false;
				Vector3 touchingPoint = getTouchingPoint(singleLatch.touchPoint);
				Vector3 drag = singleLatch.touchedMapPoint - touchingPoint;
				position = Camera.main.transform.position + drag;
				velocity = position - Camera.main.transform.position;
			}
			else
			{
				locked = false;
				if (moveInstructed)
				{
					Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, moveTo, 10f * Time.deltaTime);
				}
				// After release, the stored velocity, updated through SmoothDamp's ref argument,
				// keeps being added so the map coasts.
				if (velocity.magnitude > 0f)
				{
					Vector3.SmoothDamp(velocity, new Vector3(0f, 0f, 0f), ref velocity, 1f);
					position += velocity;
				}
			}
			// Moves 60% of the way to the wanted position each frame, which smooths both dragging
			// and coasting.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, position, 0.6f);
			// The scroll wheel zooms by moving the camera along the map surface's forward axis,
			// with the axis sign flipped.
			float axis = -Input.GetAxis("Mouse ScrollWheel");
			if (axis != 0f)
			{
				moveInstructed = false;
				Camera.main.transform.position += mapSurfaceTransform.transform.forward * axis;
			}
			// The clamp comes last so that drag, coast and zoom all stay inside the constraint
			// box.
			Camera.main.transform.position = Game.MyMath.clipTo(Camera.main.transform.position, mapCameraConstraints);
			break;
		}
		case DeskState.MOVING_TO_MAP:
		case DeskState.MOVING_TO_MONITOR:
		case DeskState.MOVING_FROM_MONITOR:
			// These frame-scaled lerps approach the target without quite reaching it; validate
			// counts 0.1 units and 0.5 degrees as arrived.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTargetPosition.position, Time.deltaTime * 6f);
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, cameraTargetPosition.localRotation, Time.deltaTime * 5f);
			break;
		case DeskState.MOVING_FROM_MAP:
			// Leaving the map uses a slower position rate than the other moves, 4 instead of 6.
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, cameraTargetPosition.position, Time.deltaTime * 4f);
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, cameraTargetPosition.localRotation, Time.deltaTime * 5f);
			break;
		case DeskState.DEFAULT:
			// timeSincePerturb starts at 1000, so the first DEFAULT frame picks a sway target at
			// once and then a new one every 10 seconds.
			timeSincePerturb += Time.deltaTime;
			if (timeSincePerturb > 10f)
			{
				idleQuat = defaultCameraPoint.transform.localRotation;
				// Shifts the y and z quaternion components by up to about 0.0157 each (pi times
				// 0.005). The slow lerp below, at rate 0.1, drifts toward this slight sway.
				idleQuat.y += MyMath.randomNormalisedNeg1to1() * Mathf.PI * 0.005f;
				idleQuat.z += MyMath.randomNormalisedNeg1to1() * Mathf.PI * 0.005f;
				timeSincePerturb = 0f;
			}
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, idleQuat, Time.deltaTime * 0.1f);
			break;
		case DeskState.VIEWING_MONITOR:
			break;
		}
		// Within about 1.58 units of the lab point (sqrMagnitude 2.5), onLogin is called on each
		// frame before arrival, as well as on entering VIEWING_MONITOR.
		if (state == DeskState.MOVING_TO_MONITOR && (Camera.main.transform.position - cameraTargetPosition.position).sqrMagnitude < 2.5f)
		{
			lab.onLogin();
		}
	}

	private void processFingers()
	{
		// Only finger ids 0 and 1 map to the two latches; other fingers are ignored.
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.fingerId <= 1)
			{
				TrackedLatch trackedLatch = latches[touch.fingerId];
				trackedLatch.touchPoint = touch.position;
				if (touch.phase == TouchPhase.Began)
				{
					trackedLatch.active = true;
					// Records the map point under the finger at touch start; Update drags the map
					// so this point follows the finger.
					trackedLatch.touchedMapPoint = getTouchingPoint(touch.position);
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					trackedLatch.active = false;
				}
				// TrackedLatch is a struct, so the edited copy must be written back or the changes
				// are lost.
				latches[touch.fingerId] = trackedLatch;
			}
		}
		trackingCount = 0;
		for (int j = 0; j < latches.Length; j++)
		{
			trackingCount += (latches[j].active ? 1 : 0);
		}
		// Without multi-touch, the left mouse button drives latch 0 instead. Releasing it clears
		// latch 0 and sets the tracking count to zero, whatever the touch latches hold.
		if (!Input.multiTouchEnabled)
		{
			if (Input.GetMouseButton(0))
			{
				if (!latches[0].active)
				{
					trackingCount++;
					latches[0].active = true;
					latches[0].touchPoint = Input.mousePosition;
					latches[0].touchedMapPoint = getTouchingPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
				}
				else
				{
					latches[0].touchPoint = Input.mousePosition;
				}
			}
			else
			{
				latches[0].active = false;
				trackingCount = 0;
			}
		}
		if (trackingCount > 0)
		{
			// Dragging reads only latch 0, copied here; the copy keeps its last value while
			// nothing is tracked.
			singleLatch = latches[0];
		}
	}

	private Vector3 getTouchingPoint(Vector2 touchPosition)
	{
		// Intersects the screen ray with the map plane. When Raycast finds no hit ahead of the
		// camera, the distance it gives is zero or negative, so the result is the ray origin or a
		// point behind it.
		Ray ray = Camera.main.ScreenPointToRay(touchPosition);
		float distance;
		plane.Raycast(ray, out distance);
		return ray.origin + ray.direction * distance;
	}

	/// <summary>
	/// The state machine polls this for each candidate condition; an unlisted condition throws.
	/// </summary>
	public bool validate(DeskCondition condition)
	{
		switch (condition)
		{
		case DeskCondition.CLICKED_MAP:
			return clickedOn(mapHitBox);
		case DeskCondition.CLICKED_MONITOR:
			return clickedOn(monitorHitBox);
		case DeskCondition.EXITED_MAP:
			return clickedBackFromMap();
		case DeskCondition.EXITED_MONITOR:
			return loggedOff;
		case DeskCondition.CAMERA_AT_TARGET:
			// Arrival means within 0.1 units (0.01 squared) and within 0.5 degrees of the target
			// rotation.
			if ((Camera.main.transform.position - cameraTargetPosition.position).sqrMagnitude < 0.01f)
			{
				return Quaternion.Angle(Camera.main.transform.rotation, cameraTargetPosition.localRotation) < 0.5f;
			}
			return false;
		case DeskCondition.CLICKED_LEVEL:
			// Level details follow the dossier's visibility rather than a click.
			return dossier.dossierVisible;
		case DeskCondition.DISMISSED_LEVEL:
			return !dossier.dossierVisible;
		default:
			throw new Exception();
		}
	}

	/// <summary>
	/// Entry actions, run when the machine moves into each state.
	/// </summary>
	public void call(DeskState state)
	{
		switch (state)
		{
		case DeskState.MOVING_TO_MONITOR:
			Camera.main.animation.Stop();
			cameraTargetPosition = labCameraPoint;
			// A hit box is disabled while its view is in use so a click cannot trigger the
			// transition again; it is enabled again on the way back.
			monitorHitBox.active = false;
			source.PlayOneShot(turnOn);
			break;
		case DeskState.VIEWING_MONITOR:
			// The HUD and black cameras draw straight to the screen instead of into the render
			// texture, and the main camera is turned off.
			hudCamera.targetTexture = null;
			blackDrawingCamera.targetTexture = null;
			mainCamera.gameObject.active = false;
			hudCamera.ResetAspect();
			float labAspect = 5f / 3f;
			// Letterboxes a 5:3 view. On a 1024x768 screen, screenAspect is 0.75, so the height is
			// 1 / 0.75 / 1.667 = 0.8 of the screen and y is (1 - 0.8) / 2 = 0.1, which centers it.
			float viewportHeight = 1f / screenAspect / labAspect;
			hudCamera.aspect = labAspect;
			Rect viewport = hudCamera.rect;
			viewport.Set(0f, (1f - viewportHeight) / 2f, 1f, viewportHeight);
			hudCamera.rect = viewport;
			lab.onLogin();
			logPageView("lab");
			break;
		case DeskState.MOVING_FROM_MONITOR:
			// Clearing the flag here stops EXITED_MONITOR from firing at once on the next visit.
			loggedOff = false;
			monitorHitBox.active = true;
			hudCamera.targetTexture = hudCameraTarget;
			hudCamera.ResetAspect();
			blackDrawingCamera.targetTexture = hudCameraTarget;
			mainCamera.gameObject.active = true;
			cameraTargetPosition = defaultCameraPoint;
			source.PlayOneShot(turnOff);
			break;
		case DeskState.MOVING_TO_MAP:
			mapHitBox.active = false;
			Camera.main.animation.Stop();
			cameraTargetPosition = campaignMapCameraPoint;
			break;
		case DeskState.VIEWING_MAP:
			mapHUD.SetActiveRecursively(true);
			// Map level markers listen for this event to show themselves; MOVING_FROM_MAP fires
			// the matching leave event.
			FireOnDeskJoined();
			labCamera.active = false;
			moveInstructed = false;
			logPageView("campaignMap");
			break;
		case DeskState.MOVING_FROM_MAP:
			loggedOffCampaignMap = false;
			mapHitBox.active = true;
			cameraTargetPosition = defaultCameraPoint;
			labCamera.active = true;
			mapHUD.SetActiveRecursively(false);
			FireOnDeskLeft();
			break;
		case DeskState.DEFAULT:
			// Resets the idle sway target to the rest rotation.
			idleQuat = defaultCameraPoint.transform.localRotation;
			break;
		}
	}

	private void onMapControllerTapped(MapLevelController controller)
	{
		if (null != controller)
		{
		}
	}

	private void onInput(ControlInput input)
	{
		if (input == ControlInput.LOGGED_OUT_OF_TERMINAL)
		{
			// validate returns this flag for EXITED_MONITOR.
			loggedOff = true;
		}
		else if (input == ControlInput.LOGGED_OUT_OF_CAMPAIGN_MAP)
		{
			loggedOffCampaignMap = true;
		}
		else if (input == ControlInput.LOAD_LEVEL)
		{
			ambience.Stop();
		}
	}

	private bool clickedBackFromMap()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// The back button is hit-tested through backCamera, and only the nearest collider
			// counts.
			Ray ray = backCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				return hit.transform.gameObject == backButton;
			}
		}
		return false;
	}

	private void logPageView(string title)
	{
		if (null != googleAnalytics)
		{
			googleAnalytics.logPageView(Application.loadedLevelName, title);
		}
	}

	private bool clickedOn(GameObject gameObject)
	{
		// Only on the frame the left button goes down, and only if the nearest collider under the
		// pointer belongs to the given object.
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				return hit.transform.gameObject == gameObject;
			}
		}
		return false;
	}

	/// <summary>
	/// Drag record for one finger: whether it is held, the map point grabbed at touch start, and
	/// its current screen position.
	/// </summary>
	private struct TrackedLatch
	{
		public bool active;

		public Vector3 touchedMapPoint;

		public Vector3 touchPoint;
	}
	public Camera blackDrawingCamera;

	public GameObject backButton;

	public Camera backCamera;

	private Plane plane;

	private AnimationState viewMap;

	private AnimationState viewMonitor;

	public RenderTexture renderTexture;

	private float screenAspect;

	public Vector3[] linePoints;

	public Material lineMat;

	private Quaternion idleQuat = new Quaternion();

	private Vector3 velocity;

	private int trackingCount;

	private Vector3 lockPoint;

	private bool locked;

	/// <summary>
	/// One latch for each tracked finger id, 0 and 1.
	/// </summary>
	private TrackedLatch[] latches = new TrackedLatch[2];

	public GameObject defaultTarget;

	private TrackedLatch singleLatch;

	/// <summary>
	/// Set by call's entry actions; Update and validate read it, so a state entry must set it
	/// first.
	/// </summary>
	private Transform cameraTargetPosition;

	private bool moveInstructed;

	private Vector3 moveTo;

	private float timeSincePerturb = 1000f;

	private bool loggedOff;

	private bool loggedOffCampaignMap;
}
