using UnityEngine;
using Game;

/// <summary>
/// The script an EZ GUI button invokes for one of the game's controls (pause, resume, exit...): a
/// tap fires its input to every listener.
/// </summary>
public class ControlInputButton : MonoBehaviour {
	public ControlInput input;

	public void OnTap() {
		EventManager.FireOnControlTapped(input);
	}
}
