/*
 * Holds inspector-assigned sprite and text references for one achievement row and has no
 * behaviour.
 */
using UnityEngine;

using Game;

internal class AchievementListItem : MonoBehaviour {

    public PackedSprite background;
    public PackedSprite checkbox;

    public SpriteText title;
    public SpriteText description;
}
