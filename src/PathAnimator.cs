/*
 * Grows cube from its starting position toward end at speedInMetresPerSecond, stretching its local
 * x scale and shifting its centre by half the length so the far face advances while the near face
 * stays put. Start first moves end level with cube and onto its dominant horizontal axis. Reaching
 * the full distance activates objectsToStart, and the desk-left event resets the growth.
 */
using UnityEngine;

class PathAnimator : MonoBehaviour
{

    Vector3 startScale;
    Vector3 startAnchor;

    public bool started;
    public bool finished;

    public Transform end;
    public Transform cube;
    public float speedInMetresPerSecond;

    float targetDistance;
    float distance;

    public GameObject[] objectsToStart;

    public void Start()
    {
        
        

        Vector3 delta = end.transform.position - cube.transform.position;

        float righty = Mathf.Abs(Vector3.Dot(Vector3.right, delta));
        float forty = Mathf.Abs(Vector3.Dot(Vector3.forward, delta));


        Vector3 endPos = end.transform.position;
        endPos.y = cube.transform.position.y;
        // Example: delta (4,1,1) gives 4 > 1, so end keeps its x and takes the cube's z.
        if (righty > forty)
        {
            endPos.z = cube.transform.position.z;
        }
        else
        {
            endPos.x = cube.transform.position.x;
        }

        end.transform.position = endPos;

            
        startScale = cube.localScale;
        startAnchor = cube.transform.position;
        targetDistance = (end.position - startAnchor).magnitude;

        cube.transform.LookAt(end);
        // Facing end, then facing away from its own right, leaves local +x pointing at end, the
        // axis Update stretches along.
        cube.transform.LookAt(cube.transform.position - cube.transform.right); // look 90 degrees off

        DeskCameraController.OnDeskLeft += reset;

        reset();
    }

    public void OnDestroy()
    {
        DeskCameraController.OnDeskLeft -= reset;
    }

    void reset()
    {
        distance = 0f;
        cube.gameObject.active = started;
        this.gameObject.active = started;
        finished = false;
    }




    public void Update()
    {
        if (finished)
        {
            gameObject.active = false;
        }

        cube.gameObject.active = true;

        distance += speedInMetresPerSecond * Time.deltaTime;

        if (distance >= targetDistance)
        {
            // onFinished clamps distance to targetDistance before the scale below is set, so the
            // bar never overshoots.
            onFinished();
        }

        Vector3 newScale = startScale;
        newScale.x = distance;
        cube.localScale = newScale;


        cube.transform.position = startAnchor + (cube.transform.right * distance * 0.5f);

    }

    void onFinished()
    {
        finished = true;
        distance = targetDistance;
        foreach (GameObject obj in objectsToStart)
        {
            obj.active = true;

        }
    }
}
