/*
 * Brings in and dismisses the zombucks panel on control inputs, and plays a sound when the
 * zombucks balance rises. Start subscribes to EventManager events and finds the lab among the
 * children; OnDestroy unsubscribes.
 */
using Game;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(UIPanel))]
public class MapController : MonoBehaviour
{
	private void Start()
	{
		EventManager.OnControlTapped += OnMenuInputEvent;
		EventManager.OnZombucksChanged += onZombucksChanged;
		account = ZombucksAccount.unityInstance();
		source = GetComponent<AudioSource>();
		lab = GetComponentInChildren<LabController>();
	}

	private void OnDestroy()
	{
		EventManager.OnControlTapped -= OnMenuInputEvent;
		EventManager.OnZombucksChanged -= onZombucksChanged;
	}

	private void Update()
	{
	}

	public void OnMenuInputEvent(ControlInput input)
	{
		// Panel inputs are ignored unless the lab is showing item details.
		if (lab.getState() != LabController.LabState.VIEWING_ITEM_DETAILS)
		{
			return;
		}
		switch (input)
		{
		case ControlInput.ZOMBUCKS_SUMMONED:
			zombucksPanel.BringIn();
			break;
		case ControlInput.ZOMBUCKS_DISMISSED:
			zombucksPanel.Dismiss();
			break;
		}
	}

	private void onZombucksChanged(int old, int newBalance)
	{
		// Only increases play the purchase clip; spending is silent.
		if (newBalance > old)
		{
			source.PlayOneShot(onZombucksPurchased);
		}
	}

	public UIPanel zombucksPanel;

	public UIPanel buttonsPanel;

	public AudioClip onZombucksPurchased;

	private ZombucksAccount account;

	private AudioSource source;

	private LabController lab;
}
