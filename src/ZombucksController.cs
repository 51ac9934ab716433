/*
 * Shows the current zombucks balance in a SpriteText, written once in Start and again on every
 * change event.
 */
using System;
using UnityEngine;

using Game;

[RequireComponent(typeof(SpriteText))]
public class ZombucksController : MonoBehaviour
{
    SpriteText text;

    public bool useDollar = true;

    private void Start()
    {
        text = GetComponent<SpriteText>();
        changed(0, ZombucksAccount.unityInstance().Balance);
        EventManager.OnZombucksChanged += changed;
    }

    private void OnDestroy()
    {
        EventManager.OnZombucksChanged -= changed;
    }

    private void changed(int old, int balance)
    {
        if (useDollar)
        {
            // With useDollar, a balance of 150 shows as $150; otherwise it shows as 150.
            text.Text = String.Format("${0}", balance);
        }
        else
        {
            text.Text = String.Format("{0}", balance);
        }
    }


}
