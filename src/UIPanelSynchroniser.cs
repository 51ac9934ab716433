/*
 * Switches two groups of panels in opposite directions: BringIn shows toBringIn and hides
 * toDismiss, Dismiss does the reverse, and DismissAll hides both groups.
 */
using UnityEngine;

[AddComponentMenu("Fenmerex/Util/UIPanelSynchroniser")]
public class UIPanelSynchroniser : MonoBehaviour
{
    public UIPanel[] toBringIn;
    public UIPanel[] toDismiss;

    public void BringIn()
    {
        foreach(UIPanel panel in toBringIn)
        {
            panel.BringIn();
        }

        foreach(UIPanel panel in toDismiss)
        {
            panel.Dismiss();
        }
    }

    public void Dismiss()
    {
        foreach (UIPanel panel in toBringIn)
        {
            panel.Dismiss();
        }

        foreach (UIPanel panel in toDismiss)
        {
            panel.BringIn();
        }
    }

    /// <summary>
    /// Unlike Dismiss, this leaves toDismiss hidden rather than bringing it back.
    /// </summary>
    public void DismissAll()
    {
        foreach (UIPanel panel in toBringIn)
        {
            panel.Dismiss();
        }

        foreach (UIPanel panel in toDismiss)
        {
            panel.Dismiss();
        }
    }

}
