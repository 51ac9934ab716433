/*
 * Lifts or lowers the object so the bottom of its bounds sits at world height zero. The bottom is
 * measured from a child collider when useCollider is set, otherwise from the object's own
 * renderer, otherwise from a child MeshRenderer. In edit mode this runs on each Update; in play
 * mode it runs in Start and then the component removes itself.
 */
using System;
using UnityEngine;

using Ninject;

using Game;

using Object = UnityEngine.Object;


[ExecuteInEditMode]
[AddComponentMenu("Fenmerex/Util/ElevationController")]
class UnityElevationController : MonoBehaviour
{
    public enum ElevationLayer
    {
        layer_0,
        layer_1
    }

    public ElevationLayer layer;
    public bool useCollider;


    public void Start()
    {
        set();
        if (Application.isPlaying)
        {
            Destroy(this);
        }
    }

    public void Update()
    {
       set();
    }

    void set()
    {
        Collider collider = GetComponentInChildren<Collider>();

        if (useCollider && collider != null)
        {
            Vector3 corrected = gameObject.transform.position;
            // Example: a position y of 2 with the bounds bottom at 1.2 moves y to 0.8.
            corrected.y -= collider.bounds.min[1];

            gameObject.transform.position = corrected;
        }
        else if (renderer != null)
        {
            Vector3 corrected = gameObject.transform.position;
            corrected.y -= renderer.bounds.min[1];

            gameObject.transform.position = corrected;
        }
        else
        {
            MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
            Vector3 corrected = gameObject.transform.position;
            corrected.y -= meshRenderer.bounds.min[1];

            gameObject.transform.position = corrected;

        }
    }
}
