/*
 * Shows the selected inventory item in the lab: its image, upper-case title and description,
 * price, and either per-parameter stat panels or a locked panel. LabController calls onSelected
 * after picking an item and onDismissed when leaving details. Start also calls onDismissed so the
 * panels begin hidden. An UNLOCK_WEAPON control event tries to unlock the current item through
 * ResearchLab. Success redraws the details and plays a sound; failure raises the
 * insufficient-zombucks event that LabController answers.
 */
using UnityEngine;
using Game;

[RequireComponent(typeof(AudioSource))]
public class LabDetailsController : MonoBehaviour 
{
	public SpriteText itemTitle;
    public SpriteText itemPriceLabel;
    public SpriteText itemDescription;
    public WeaponStatController[] stats;
    public PackedSprite image;

    private InventoryItem selectedWeapon;
    private UnityInventoryDatabase db;

    private AudioSource source;
    public AudioClip onResearched;
    public AudioClip onUpgraded;

    public UIPanel[] statPanels;
    public UIPanel lockedPanel;
    public UIPanel descriptionPanel;

    private ResearchLab lab;

    public void Start()
    {
        this.source = GetComponent<AudioSource>();
        this.lab = ResearchLab.unityInstance();
        this.db = UnityInventoryDatabase.getInstance();
        EventManager.OnControlTapped += onEvent;

        this.onDismissed();
    }

	public void OnDestroy()
	{
		EventManager.OnControlTapped -= onEvent;	
	}

    /// <summary>
    /// Hides every stat panel and the description; the locked panel is left as it is.
    /// </summary>
    public void onDismissed()
    {
        foreach (UIPanel panel in statPanels)
        {
            panel.Dismiss();
        }

        this.descriptionPanel.Dismiss();
    }

    /// <summary>
    /// statPanels and stats need at least one entry for each of the item's weaponParameters.
    /// </summary>
    public void onSelected(InventoryItem inventoryItem)
    {
        this.selectedWeapon = inventoryItem;
        
        this.image.PlayAnim(inventoryItem.ToString());
        
        UnityInventoryEntry entry = db.get(inventoryItem.ToString());
        itemTitle.Text = entry.displayName.ToUpper();
        itemDescription.Text = entry.displayDescription.ToUpper();


        UnityInventoryEntry inventoryEntry = this.db.get(inventoryItem);
        WeaponResearchDetails details = this.lab.getWeaponResearch(inventoryItem);

        // Unlocked items, or items needing no purchase, show one stat panel per parameter and hide
        // the rest. For example, with 2 parameters panels 0 and 1 come in and any others are
        // dismissed.
        if (details.Unlocked || entry.noPurchaseNecessary)
        {
            this.lockedPanel.Dismiss();

            for (int i = 0; i < inventoryEntry.weaponParameters.Length; i++)
            {
                this.statPanels[i].BringIn();
                this.stats[i].Initialise(this.lab, this.selectedWeapon, inventoryEntry.weaponParameters[i]);
            }

            for (int i = inventoryEntry.weaponParameters.Length; i < this.statPanels.Length; i++)
            {
                this.statPanels[i].Dismiss();
            }

            // The description is shown only when the item has at most one parameter, leaving the
            // stat panels the space.
            if (inventoryEntry.weaponParameters.Length > 1)
            {
                descriptionPanel.Dismiss();
            }           
            else
            {
                descriptionPanel.BringIn();
            }
        }
        else
        {
            this.lockedPanel.BringIn();
            this.descriptionPanel.BringIn();

            foreach (UIPanel panel in statPanels)
            {
                panel.Dismiss();
            }
        }

		// The price is set in both branches, so the label always matches the current selection.
		itemPriceLabel.Text = string.Format("{0}", db.get(this.selectedWeapon.ToString()).researchCostInZombucks);
    }

    private void onEvent(ControlInput input)
    {
        switch(input) 
        {
            case ControlInput.UNLOCK_WEAPON:

                // On success the view is rebuilt through onSelected, so the unlocked layout
                // replaces the locked panel.
                if (this.lab.unlock(this.selectedWeapon))
                {
                    this.onSelected(this.selectedWeapon);
                    source.PlayOneShot(this.onResearched);
                }
                else 
                {
                    EventManager.FireOnInsufficientZombucks();
                }

                break;
            default: break;
        }
    }
}
