/*
 * Each public method is meant as a UI button callback and opens one fixed external web page in the
 * system browser through Application.OpenURL. The methods share no state and can be called in any
 * order.
 */
using UnityEngine;

public class AboutController : MonoBehaviour {
	public void onFenmerexClicked() {
		Application.OpenURL("http://www.twitter.com/examplestudio");
	}
	
	public void onStrongmanClicked() {
		Application.OpenURL("http://www.partnerstudio.example/");
	}

    public void onBelterenClicked() {
        Application.OpenURL("http://www.composer.example/");
    }

    public void onSolronexClicked() {
        Application.OpenURL("http://www.artist.example/");
    }

    public void onWootClicked() {
        Application.OpenURL("http://comms.example/");
    }
}
