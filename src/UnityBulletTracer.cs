/*
 * Draws bullet tracers as one VectorLine of up to 20 segments that fades to invisible over
 * fadeTime after the last shot. render queues start-end pairs for the current frame and restarts
 * from the first pair once Update has drawn. Update draws the line once after any renders, then
 * lowers alpha until the line clears and is hidden.
 */
using UnityEngine;
using Game;
using Testable;

public class UnityBulletTracer : TestableComponent, IBulletTracer
{
    static float fadeTime = 0.5f;
    static int numLines = 20;


    // Statefulness
    float fadePerSecond;
    float alpha;

    VectorLine line;

    private Material material;


    Vector3[] points;

    public UnityBulletTracer(IGameObject parent, IResourceLoader loader) : base(parent)
    {
        points = new Vector3[numLines * 2];
        material = loader.loadMaterial("material/VectorLineGlow");

        line = new VectorLine("tracerStreak", points, Color.white, material, 3f);

        // With fadeTime 0.5, alpha falls by 2 per second, going from 1 to 0 in half a second.
        fadePerSecond = 1f / fadeTime;
    }

    public override void OnDestroy()
    {
        Vector.DestroyLine(ref line);
    }

    bool frameDone = false;


    public override void Update()    
    {
        if (!frameDone)
        {
            Vector.DrawLine3D(line);
        }
        frameDone = true;

        if (alpha > 0f)
        {
            alpha -= (fadePerSecond) * Time.deltaTime;
            if (alpha < 0f)
            {
                alpha = 0f;
                // Drawing the zeroed points across the whole range collapses every segment before
                // the draw range is shrunk and the line deactivated.
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = Vector3.zero;
                }

                line.minDrawIndex = 0;
                line.maxDrawIndex = points.Length - 1;
                Vector.DrawLine(line);

                line.minDrawIndex = 0;
                line.maxDrawIndex = 0;

                line.active = false;
            }
            
            Color colour = Color.white;
            colour.a = alpha;
            Vector.SetColor(line, colour);
        }
    }

    int baseIndex = 0;

    public void render(Vector3 start, Vector3 end)
    {
        
        if (frameDone)
        {
            baseIndex = 0;
            frameDone = false;
        }
        
        line.points3[baseIndex] = start;
        line.points3[baseIndex + 1] = end;
        line.maxDrawIndex = baseIndex + 1;

        baseIndex += 2;
        // After 20 pairs in one frame, later pairs overwrite from the start.
        if (baseIndex >= line.points3.Length)
        {
            baseIndex = 0;
        }

        line.active = true;
        alpha = 1f;
    }
}
