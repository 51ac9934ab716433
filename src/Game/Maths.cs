using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 2D ray; recipDirection caches 1/direction and is infinite on an axis where direction is
    /// zero.
    /// </summary>
    public struct Line
    {
        public Vector2 origin;
        public Vector2 direction;
        public Vector2 normal;
        public Vector2 recipDirection;

        public Line(Vector2 origin, Vector2 direction) 
        {
            this.origin = origin;
            this.direction = direction;
            this.recipDirection = direction;
            this.recipDirection.x = 1.0f / this.recipDirection.x;
            this.recipDirection.y = 1.0f / this.recipDirection.y;
            this.normal = new Vector2();
            // Normal is the direction turned clockwise by 90 degrees, e.g. (1,0) gives (0,-1).
            this.normal.x = this.direction.y;
            this.normal.y = -this.direction.x;
        }

        // returns t
        public float intersects(Line other)
        {
		float x1 = this.origin.x, y1 = this.origin.y;
		float xp = this.direction.x, yp = this.direction.y;
		float x2 = other.origin.x, y2 = other.origin.y;
		float xq = other.direction.x, yq = other.direction.y;

		float T, x, y, t;

		// awful workarounds for divide by 0
		// case w where we're comparing the horizontal path of the other (xp!=0), to this line with
		// a 0 vertical direction distance.  t is the horizontal (x direction) distance.
		if (Mathf.Abs(yp) < 1e-5f)
		{
			T = (y1 - y2)/yq;
			x = x2 + xq*T;
			t = (x - x1)/xp;
			y = y1 + yp*t;
		}
		else
		{
			// Solves for T along the other line, then recovers t from the y distance, using the
			// cached 1/yp.
			T = (x1-x2 + xp*(y2 - y1)/yp)/(xq - xp*yq*this.recipDirection.y);
			y = y2 + yq*T;
			x = x2 + xq*T;
			t = (y - y1)*this.recipDirection.y;
		}

		return t;
	}
    }

    public static class MyMath
    {
        // rotates transform about the y axis towards target's position,
        // at a rate given by swivelSpeed
        public static void turnToFace(Transform transform, Vector3 target, float swivelSpeed)
        {
            Vector3 targetDir = transform.InverseTransformDirection(target - transform.position);
            float angle = Mathf.Atan2(targetDir.x, targetDir.z) * Mathf.Rad2Deg;

            // Only do it on the y axis!
            float angularDistanceToRotate = (Mathf.LerpAngle(0, angle, Time.deltaTime * swivelSpeed));

            transform.Rotate(Vector3.up, angularDistanceToRotate);
        }

        // returns anything in the range 0 to 1
        public static float randomNormalised()
        {
            return UnityEngine.Random.Range(0.0f, 1.0f);
        }

        /// <summary>
        /// Returns anything in the range -1 to 1.
        /// </summary>
        public static float randomNormalisedNeg1to1()
        {
            return UnityEngine.Random.Range(-1.0f, 1.0f);
        }

        // returns anything from start up to but excluding endExclusive
        public static int randomInExclusiveRange(int start, int endExclusive)
        {
            return UnityEngine.Random.Range(start, endExclusive);
        }

        // returns anything from start up to but including endInclusive
        public static int randomInInclusiveRange(int start, int endInclusive)
        {
            return UnityEngine.Random.Range(start, endInclusive + 1);
        }

        // returns true if a random number between 0 and n - 1 is 0
        public static bool trueOneInN(int n)
        {
            // For n of 4 this is true about a quarter of the time.
            return 0 == UnityEngine.Random.Range(0, n);
        }

        public static float degreesToRadians(float degrees)
        {
            return ((degrees / 360) * 2 * (float)Math.PI);
        }

        /// will return a squared distance
        public static float squaredDistance(Vector3 a, Vector3 b)
        {
            float dist_x = a.x - b.x;
            float dist_y = a.y - b.y;
            float dist_z = a.z - b.z;
            return dist_x * dist_x + dist_y * dist_y + dist_z * dist_z;
        }

        public static int limitRange(int min, int max, int value)
        {
            return System.Math.Min(max, System.Math.Max(min, value));
        }

        /// <summary>
        /// Sums squared segment lengths, which is not the square of the path length: segments 3 and
        /// 4 give 25, not 49. Paths of zero or one point give 0.
        /// </summary>
        public static float getSquaredLength(this Vector3[] path)
        {
            float length = 0;
            for (int i = 0; i < path.Length; ++i)
            {
                if (i == path.Length - 1)
                {
                    break;
                }

                length += MyMath.squaredDistance(path[i], path[i + 1]);
            }

            return length;
        }

        public static float clipTo(float min, float max, float value)
        {
          return Mathf.Min(max, Mathf.Max(min, value));
        }

        /// <summary>
        /// Clamps each axis to the box around its object's position; the collider's own centre
        /// offset is not added.
        /// </summary>
        public static UnityEngine.Vector3 clipTo(UnityEngine.Vector3 vec, UnityEngine.BoxCollider box)
        {
          vec.x = Game.MyMath.clipTo(box.gameObject.transform.position.x - box.extents.x, box.gameObject.transform.position.x + box.extents.x, vec.x);
          vec.y = Game.MyMath.clipTo(box.gameObject.transform.position.y - box.extents.y, box.gameObject.transform.position.y + box.extents.y, vec.y);
          vec.z = Game.MyMath.clipTo(box.gameObject.transform.position.z - box.extents.z, box.gameObject.transform.position.z + box.extents.z, vec.z);

          return vec;
        }

        public static T pickOne<T>(T[] args)
        {
          // Throws for an empty array.
          return args[Game.MyMath.randomInExclusiveRange(0, args.Length)];
        }

        public static T findBehaviour<T>() where T : MonoBehaviour
        {
          return (T)MonoBehaviour.FindObjectOfType(typeof(T));
        }
    }
}
