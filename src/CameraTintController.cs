/*
 * Plays named clips on a tint sprite's animation and switches the sprite's GameObject off once the
 * tint has faded to fully transparent with no clip running. darken and lighten only start clips,
 * while startGame also reactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
[RequireComponent(typeof(Animation))]
class CameraTintController : MonoBehaviour
{
    private PackedSprite sprite;
    private new Animation animation;

    public void Start()
    {
        this.sprite = this.GetComponent<PackedSprite>();
        this.animation = this.GetComponent<Animation>();
    }

    public void Update()
    {
        // Writes the current Color back through SetColor every frame, so changes made to Color
        // during a frame are applied to the sprite.
        this.sprite.SetColor(this.sprite.Color);

        // Alpha must be exactly 0 and no clip may be playing, so a clip that is still fading keeps
        // the object active until it ends.
        if (this.sprite.Color.a == 0 && !this.sprite.animation.isPlaying)
        {
            this.gameObject.active = false;
        }
    }

    public void darken()
    {
        this.sprite.animation.Play("darken");
    }

    public void lighten()
    {
        this.sprite.animation.Play("lighten");
    }

    public void startGame()
    {
        // Activated before starting the animation, which plays only on an active object.
        this.gameObject.active = true;
        this.sprite.animation.Play("startGame");
    }
}
