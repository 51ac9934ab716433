/*
 * Turns a target location into a unit steering direction for the object in parent, which must be
 * set before use, following the pathfinder's route when one exists.
 */
using Testable;
using UnityEngine;

namespace Game
{
    public class SteeringController
    {
        private IPathfinder finder;

        public SteeringController(IPathfinder finder)
        {
            this.finder = finder;
        }

        public IGameObject parent { get; set; }

        public Vector3 getDirectionToGetTo(Vector3 location)
        {
            Vector3[] path = finder.getPath(parent.Transform.Position, location);

            // Heads for the path's second point; with one point or none, it steers straight at the
            // target, and standing on the target gives a zero vector.
            if (path.Length > 1)
            {
                return (path[1] - parent.Transform.Position).normalized;
            }

            return (location - parent.Transform.Position).normalized;
        }
    }
}
