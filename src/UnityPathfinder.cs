/*
 * Computes NavMesh paths between two points, filtered by the layer named Everything, reusing one
 * NavMeshPath object for every getPath call.
 */
using UnityEngine;
using Game;

public class UnityPathfinder : IPathfinder {
    private int mask;
    private NavMeshPath path = new NavMeshPath();

    public UnityPathfinder() {
        this.mask = NavMesh.GetNavMeshLayerFromName("Everything");
    }

    public Vector3[] getPath(Vector3 source, Vector3 dest) {
        NavMesh.CalculatePath(source, dest, mask, path);
        return path.corners;
    }
}
