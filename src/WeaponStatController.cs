/*
 * Displays one research parameter of one weapon: its title, filled notches for the current rating,
 * the upgrade cost, and a background colored by affordability. Initialise sets all of this state
 * and runs again after each zombucks balance change and each upgrade attempt. Clicks work in two
 * phases. The first click reveals the next notch blinking and shows confirmation text. The second
 * click tries the upgrade, plays a sound or fires an insufficient-zombucks event, and then
 * refreshes the display.
 */
using UnityEngine;
using Game;
public class WeaponStatController : MonoBehaviour
{

    #region editor properties

    public SpriteText upgradeCost;
    public SpriteText title;
    public PackedSprite bg;
    public UIPanel button;
    public UIPanelSynchroniser textToggle;
    public PackedSprite[] notches;

    #endregion

    #region private variables

    private int rating = 0;
    private WeaponParameter parameter;
    private InventoryItem weapon;
    private ResearchLab lab;
    AudioSource source;
    bool flashing = false;

    #endregion

    public void Start()
    {
        this.source = GetComponent<AudioSource>();
        // The event is static, so the handler is removed in OnDestroy to stop destroyed
        // controllers from being called.
        EventManager.OnZombucksChanged += changed;
    }

    public void OnDestroy()
    {
        EventManager.OnZombucksChanged -= changed;
    }

    void changed(int old, int newBalance)
    {
        // lab stays null until Initialise has run, so balance changes before then are ignored.
        if (this.lab != null)
        {
            this.Initialise(this.lab, this.weapon, this.parameter);
        }
    }

    public void Initialise(ResearchLab lab, InventoryItem weapon, WeaponParameter param)
    {
        // Resetting flashing cancels a pending confirmation, so a balance change mid-confirmation
        // requires two clicks again.
        flashing = false;
        this.textToggle.Dismiss();

        this.rating = lab.getWeaponResearch(weapon).getParameter(param);
        this.parameter = param;
        this.weapon = weapon;
        this.lab = lab;

        this.title.Text = param.ToString();

        // Loops MAX_RESEARCH_LEVEL times, so notches needs at least that many entries. For
        // example, with a rating of 2, notches 0 and 1 are shown and the rest stay hidden.
        for (int i = 0; i < WeaponResearchDetails.MAX_RESEARCH_LEVEL; ++i)
        {
            this.notches[i].Hide(true);
            this.notches[i].animation.Stop();
            this.notches[i].SetColor(Color.red);
        }

        for (int i = 0; i < this.rating; ++i)
        {
            this.notches[i].Hide(false);
        }

        this.upgradeCost.Text = string.Format("+{0}", lab.getResearchCostInZombucks(weapon, param));
        // Red when the upgrade is affordable, black otherwise.
        this.bg.SetColor(lab.canAffordToUpgrade(weapon, param) ? Color.red : Color.black);

        if (!lab.upgradeMaxed(weapon, param))
        {
            this.button.BringIn();
        }
        else
        {
            this.button.Dismiss();
        }

    }

    public void OnClick()
    {
        // second phase
        if (this.flashing)
        {
            this.flashing = false;
            this.textToggle.Dismiss();

            // notches[rating] is the notch set blinking in the first phase.
            this.notches[this.rating].animation.Stop();

            // A false result is always reported as insufficient zombucks.
            if (this.lab.upgrade(weapon, this.parameter))
            {
                this.source.Play();
            }
            else
            {
                EventManager.FireOnInsufficientZombucks();
            }

            // Refreshes the display, showing the new rating or hiding the previewed notch again
            // after a failure.
            this.Initialise(this.lab, this.weapon, this.parameter);

            return;
        }

        // first phase
        if (this.rating < this.notches.Length)
        {

            // Reached only while rating is below notches.Length, so notches[rating] is the next
            // unfilled notch. Once the rating equals the notch count, clicks do nothing.
            textToggle.BringIn();

            this.notches[this.rating].Hide(false);
            this.notches[this.rating].animation.Play("blinkRed");

            this.flashing = true;
            return;
        }


    }

}
