/*
 * Scales the object uniformly so its sprite fits within maxWidth by maxHeight, recalculating only
 * when the sprite's current animation changes.
 */
using System;
using UnityEngine;

[AddComponentMenu("Fenmerex/Util/SpriteResizer")]
class SpriteResizer : MonoBehaviour
{

    PackedSprite sprite;

    public float maxWidth = 3f;
    public float maxHeight = 3f;

    UVAnimation lastAnimation;

    // Use this for initialization
    public void Start()
    {
        sprite = GetComponent<PackedSprite>();
    }


    public void LateUpdate()
    {
        if (sprite.GetCurAnim() == lastAnimation)
        {
            return;
        }
        else
        {
            lastAnimation = sprite.GetCurAnim();
            Recalculate();
        }
    }

    void Recalculate()
    {
        if (sprite.GetCurAnim() == null)
        {
            return;
        }
        sprite.pixelPerfect = true;
        // The current animation is replayed with pixelPerfect switched on, so the width and height
        // read next come from that replay; pixelPerfect is then switched off again.
        sprite.PlayAnim(sprite.GetCurAnim());
        sprite.pixelPerfect = false;


        float widthScaling = maxWidth / sprite.width;
        float heightScaling = maxHeight / sprite.height;
        // The smaller ratio wins: a 6 by 2 sprite in a 3 by 3 box gives 0.5 and 1.5, so 0.5 is
        // used, ending 3 by 1.
        float scaling = Math.Min(widthScaling, heightScaling);

        gameObject.transform.localScale = new Vector3(scaling, scaling, scaling);
    }
}
