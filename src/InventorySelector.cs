/*
 * Runs a two-tab inventory screen with a guns panel and a tools panel, each holding a scroll list
 * filled by cloning one shared item template. Start hides everything, and BringIn opens on the
 * guns tab by default. The tools tab button is shown only if the equipment list already has items.
 * The tab handlers swap which panel is visible and recolour the tab backgrounds.
 */
using UnityEngine;

public class InventorySelector : MonoBehaviour {

	public UIScrollList weaponList;
	public UIScrollList equipmentList;

	public UIPanel weaponPanel;
	public UIPanel equipmentPanel;
	public UIPanel toolsButtonPanel;
	public UIPanel gunsButtonPanel;

	public GameObject listItemTemplate;

	public Color tabOnColour;

	public SpriteTextAnimator gunTabBG;
	public SpriteTextAnimator toolsTabBG;

	// Use this for initialization
	public void Start () {
		Dismiss();
	}

	public void BringIn() {

		gunsButtonPanel.BringIn();
		// This count is read only here, so equipment added afterwards shows the tools button only
		// on the next BringIn.
		if (equipmentList.Count > 0) {
			toolsButtonPanel.BringIn();
		} else {
			toolsButtonPanel.Dismiss();
		}

		this.GetComponent<UIPanelSynchroniser>().BringIn();

		weaponPanel.BringIn();
		equipmentPanel.Dismiss();

		onGunsButton();

	}

	public void Dismiss() {

		// If gunsButtonPanel is unassigned, this returns early and none of the other panels are
		// dismissed.
		if (gunsButtonPanel == null) {
			return;
		}

		gunsButtonPanel.Dismiss();

		toolsButtonPanel.Dismiss();		

		this.GetComponent<UIPanelSynchroniser>().Dismiss();

		weaponPanel.Dismiss();
		equipmentPanel.Dismiss();
	}

	/// <summary>
	/// The caller fills in the returned controller; it is null if the template has no
	/// ListItemController.
	/// </summary>
	public ListItemController addWeapon() {

		GameObject newListItem = (GameObject)GameObject.Instantiate(listItemTemplate);

		weaponList.AddItem(newListItem);

		return newListItem.GetComponent<ListItemController>();
		
	}

	public ListItemController addEquipment() {
		
		GameObject newListItem = (GameObject)GameObject.Instantiate(listItemTemplate);
		
		equipmentList.AddItem(newListItem);
		
		return newListItem.GetComponent<ListItemController>();
		
	}

	public void onGunsButton() {
		weaponPanel.BringIn();
		equipmentPanel.Dismiss();
		
		gunTabBG.colour = tabOnColour;
		// The inactive tab is always black, and the active one takes tabOnColour.
		toolsTabBG.colour = Color.black;
	}

	public void onToolsButton() {
		weaponPanel.Dismiss();
		equipmentPanel.BringIn();
		
		gunTabBG.colour = Color.black;
		toolsTabBG.colour = tabOnColour;
	}
}
