/*
 * Every LateUpdate pushes a colour through SetColor on the first component found among SpriteText,
 * PackedSprite and UIButton: the fixed colour when useColour is set, otherwise that component's
 * own Color.
 */
using UnityEngine;

public class SpriteTextAnimator : MonoBehaviour
{
    SpriteText text;
    PackedSprite sprite;
    UIButton button;
    public bool useColour;
    public Color colour;

    public void Start()
    {
        text = GetComponent<SpriteText>();
        sprite = GetComponent<PackedSprite>();
        button = GetComponent<UIButton>();
    }

    public void LateUpdate()
    {
        // With useColour, a UIButton on its own is never coloured; only text or sprite are tried.
        if (useColour)
        {
            if (text != null)
            {
                text.SetColor(colour);
            }
            else if (sprite != null)
            {
                sprite.SetColor(colour);
            }
        }
        else 
        {
            if (text != null)
            {
                text.SetColor(text.Color);
            }
            else if (sprite != null)
            {
                sprite.SetColor(sprite.Color);
            }
            else if (button != null)
            {
                button.SetColor(button.Color);
            }
        }
    }

}
