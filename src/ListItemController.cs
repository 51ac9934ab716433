/*
 * Drives one row of an inventory list. OnSelected fires the inventory-selected event with the
 * row's item string. showAsUnavailable fades the row's parts to 30% alpha and makes the padlock
 * fully transparent.
 */
using UnityEngine;

using Game;

public class ListItemController : MonoBehaviour {
	
	public PackedSprite background;
	
	public PackedSprite icon;
	public PackedSprite padlock;
	public SpriteText title;
	public SpriteText price;
	public UIProgressBar ammoGauge;
	public Game.ControlInput input;

	public PackedSprite tinter;

	public void OnSelected()
	{
		Game.EventManager.scopedInstance().FireOnInventoryItemSelected(item);
	}

	public void showAsAvailable()
	{
		// Only the icon is restored here; title, price, tinter, padlock and background keep any
		// faded colour.
		Color unfaded = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		icon.SetColor(unfaded);	
	}

	public void showAsUnavailable()
	{
		Color faded = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		icon.SetColor(faded);	
		title.SetColor(faded);

		Color secondFaded = new Color(0.0f, 0.0f, 0.0f, 0.3f);
		price.SetColor(secondFaded);
		tinter.SetColor(secondFaded);
		padlock.SetColor(new Color(0.0f, 0.0f, 0.0f, 0.0f));
		background.SetColor(secondFaded);	
	}

	public string item;
}
