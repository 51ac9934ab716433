using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Integer Range excludes n, so 0 comes once in n: n=4 gives 25%.
    /// </summary>
    class UnityMath : IMaths
    {
        public UnityMath()
        {
            
        }
        public bool trueOneInN(int n)
        {
            return 0 == UnityEngine.Random.Range(0, n);
        }
        public float randomNormalised()
        {
            return UnityEngine.Random.Range(0.0f, 1.0f);
        }
    }
}
