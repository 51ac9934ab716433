using System;
using System.Runtime.Remoting;
using UnityEngine;
using R = Rewired;
using Assets.Scripts.UI;
using Assets.Scripts.Gameplay.UI;
using Assets.Scripts.UI.Combat;
using Assets.Scripts.Utils;
using Assets.Scripts;
using Assets.Scripts.Gameplay;
using Thrive.Port.Sound;
using I2.Loc;
using Thrive;
using Thrive.Port.UI;
using TransmissionMod;

internal class LevelLoadListener : MonoBehaviour
{
    public LevelLoadListener()
    {
    }

    public void Start()
    {
        // Keeps this listener alive across scene loads so it sees every later level.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public void OnLevelWasLoaded()
    {
        // A fresh object is a new identity, so anything keyed on the previous scope no longer
        // matches and per-level state starts over.
        UnityInjector.levelScope = new object();
    }
}
