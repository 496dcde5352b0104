/*
 * Turns GameObjects on, off or to their opposite state, acting on this object or, with
 * mAreChildrenToggled, on each direct child instead.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoToggleActive")]
public class NoToggleActive : MonoBehaviour
{
    public bool mAreChildrenToggled;

    public void SetActiveOn()
    {
        if (mAreChildrenToggled)
        {
            // Iterating a Transform visits direct children only, not deeper descendants.
            foreach (Transform t in transform)
                t.gameObject.active = true;
        }
        else
        {
            gameObject.active = true;
        }
    }

    public void SetActiveOff()
    {
        if (mAreChildrenToggled)
        {
            foreach (Transform t in transform)
                t.gameObject.active = false;
        }
        else
        {
            gameObject.active = false;
        }
    }

    public void SetToggleActive()
    {
        if (mAreChildrenToggled)
        {
            // Each child flips on its own, so mixed states stay mixed.
            foreach (Transform t in transform)
                t.gameObject.active = !t.gameObject.active;
        }
        else
        {
            gameObject.active = !gameObject.active;
        }
    }
}
