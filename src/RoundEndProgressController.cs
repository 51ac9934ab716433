/*
 * Shows a round-end panel with a progress bar of rounds completed, then hides it after
 * showDuration seconds with a swipe sound, and sets the medal to match the current level target.
 * It disables itself when no OrchestratorSelector instance exists, before subscribing to round-end
 * events.
 */
using UnityEngine;
using Game;

class RoundEndProgressController : MonoBehaviour
{

    public float showDuration = 5f;

    UIPanel panel;
    public PackedSprite medal;
    public NotchedProgressBar progressBar;

    public bool showing;
    float shown;

    AudioSource source;
    public AudioClip swipe;


    public void Start()
    {
        source = GetComponent<AudioSource>();

        OrchestratorSelector selector = OrchestratorSelector.getInstance();
        if (selector == null)
        {

            gameObject.active = false;
            return;
        }

        EventManager.OnEndOfRound += OnRoundEnd;

        panel = GetComponent<UIPanel>();
        panel.Dismiss();

        // The animation index is the target minus one, clamped to the medal's range: target 3
        // plays animation 2, and target 0 plays 0.
        medal.PlayAnim(System.Math.Min(medal.animations.Length - 1, System.Math.Max(0, (int)LevelProgressionTracker.getCurrentTarget() - 1)));

    }


    public void OnDestroy()
    {
        EventManager.OnEndOfRound -= OnRoundEnd;
    }

    public void Update()
    {

        if (showing)
        {
            shown += UnityEngine.Time.deltaTime;
            if (shown >= showDuration)
            {
                panel.Dismiss();
                showing = false;
                source.PlayOneShot(swipe);
            }
        }
    }


    void OnRoundEnd(int round)
    {
        Orchestrator orchestrator = OrchestratorSelector.getInstance().orchestrator;

        // The final round shows nothing; with 5 rounds, round 2 sets progress 2/5 = 0.4.
        if (round < orchestrator.difficulty.numberOfRounds)
        {
            progressBar.setProgress(1f, (float)round / (float)orchestrator.difficulty.numberOfRounds);

            panel.BringIn();
            shown = 0f;
            showing = true;

        }
    }
}
