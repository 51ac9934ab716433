/*
 * Implements IMaths using Unity's random generator and quaternion helpers. Two of its methods call
 * MyMath rather than UnityEngine.Random directly.
 */
using System;
using UnityEngine;

namespace Game
{
    class UnityMath : IMaths
    {
        public UnityMath()
        {
            
        }
        public bool trueOneInN(int n)
        {
            // Unity's integer Random.Range excludes its upper bound, so this returns true with
            // probability 1/n. For example, n = 4 draws from 0..3.
            return 0 == UnityEngine.Random.Range(0, n);
        }
        public float randomNormalised()
        {
            return UnityEngine.Random.Range(0.0f, 1.0f);
        }
        public float randomNormalisedNeg1to1()
        {
            return MyMath.randomNormalisedNeg1to1();
        }
        public int randZeroToNMinusOne(int n)
        {
            return MyMath.randomInExclusiveRange(0, n);
        }
        public Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            return Quaternion.LookRotation(forward, up);
        }
    }
}
