/*
 * Survives scene changes and replaces UnityInjector.levelScope with a new object after each level
 * load.
 */
using System;
using System.Runtime.Remoting;
using UnityEngine;

internal class LevelLoadListener : MonoBehaviour
{
    public void Start()
    {
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public void OnLevelWasLoaded()
    {
        UnityInjector.levelScope = new object();
    }
}
