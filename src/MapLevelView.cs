/*
 * Holds inspector references for a map level's detail view: the panel, splat and medal sprites per
 * tier, the progress bar, buttons and text. It has no behaviour of its own.
 */
using UnityEngine;

internal class MapLevelView : MonoBehaviour
{
	public UIPanel panel;

	public PackedSprite bronzeSplat;

	public PackedSprite silverSplat;

	public PackedSprite goldSplat;

	public PackedSprite bronzeMedal;

	public PackedSprite silverMedal;

	public PackedSprite goldMedal;

	public PackedSprite appearance;

	public UIProgressBar progressBar;

	public Animation bronze;

	public UIButton actionButton;

	public UIButton playButton;

	public SpriteText questionMark;

	public SpriteText title;

	public GameObject medalRoot;

	public GameObject buttonRoot;
}
