/*
 * Each Update casts a ray from origin along forward, at most maxRange long, against the LIVING,
 * Scenery and UNDEAD layers. It records the GameObject that was hit and draws a red two-point
 * vector line to the hit point, or to the end of the range on a miss. The line is hidden on game
 * over and destroyed with the component, and call(bool) toggles both the line and the component's
 * enabled state.
 */
using UnityEngine;
using Testable;
using Game;

public class Laser : TestableComponent, ICallable<bool>
{
    public int mask { get; set; }
    private IPhysics physics;
    private GameObject hit;
    public Material material;
    private IVectorLine line;

    public Vector3 origin;
    public Vector3 forward;
    public float maxRange = 50.0f;

    public Laser(IGameObject parent, IPhysics physics, IResourceLoader loader, IVectorLine line, ILayerMask mask, EventManager mgr)
        : base(parent)
    {
        this.physics = physics;
        this.line = line;
        // Each layer index n adds bit 1<<n; for example, layers 8, 9 and 10 would give 256 | 512 |
        // 1024 = 1792.
        this.mask = (1 << mask.NameToLayer("LIVING"))
            | (1 << mask.NameToLayer("Scenery"))
            | (1 << mask.NameToLayer("UNDEAD"));

        var material = loader.loadMaterial("material/VectorLineGlow");
        // The line gets exactly two endpoints, which start at zero and are overwritten by setLine
        // on the first Update.
        var empty = new Vector3[2];
        line.Initialise("laser", empty, Color.red, material, 4.0f);

        mgr.OnGameOver += onGameOver;
    }

    public GameObject getObjectHit()
    {
        return hit;
    }

    void onGameOver(bool v)
    {
        this.line.active = false;
    }

    public override void OnDestroy()
    {
        line.destroy();
    }



    public override void Update()
    {
        RaycastHit hit = new RaycastHit();

        // On a miss the endpoint is origin + forward * maxRange, which lies maxRange units away
        // only when forward has unit length.
        if (physics.Raycast(this.origin, this.forward, out hit, this.maxRange, this.mask))
        {
            this.setLine(origin, hit.point);
            this.hit = hit.collider.gameObject;
        }
        else
        {
            this.setLine(origin, origin + forward * maxRange);
            // Cleared on a miss, so getObjectHit returns null whenever nothing is in range.
            this.hit = null;
        }
    }

    void setLine(Vector3 start, Vector3 end)
    {
        // Only the drawn line is raised one unit along the object's up axis; the raycast itself
        // still runs from the unshifted origin.
        start += this.Obj.Transform.Up * 1.0f;
        end += this.Obj.Transform.Up * 1.0f;

        this.line.points3[0] = start;
        this.line.points3[1] = end;
        this.line.draw();
    }

    public void call(bool param)
    {
        if(this.line != null)
            this.line.active = param;

        this.enabled = param;
    }
}
