/*
 * Switches renderers on, off or to their opposite state. It acts on either this object's own
 * renderer or, with mAreChildrenToggled, every renderer found below it at Awake. Start applies
 * mIsOn once.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/Gui/NoToggleRenderer")]
public class NoToggleRenderer : MonoBehaviour
{
    public bool mIsOn;
    public bool mAreChildrenToggled;
    public bool mIsSizeToFit;

    private List<Renderer> mRenderers;

    void Awake()
    {
        mRenderers = new List<Renderer>();
        GetRenderers(transform);
    }

    /// <summary>
    /// Walks all descendants depth-first; the object's own renderer is not included, and children
    /// added after Awake are never found.
    /// </summary>
    void GetRenderers(Transform inTransform)
    {

        foreach (Transform t in inTransform)
        {
            if (t.renderer)
                mRenderers.Add(t.renderer);

            GetRenderers(t);
        }
    }

    void Start()
    {
        if (mAreChildrenToggled)
        {
            foreach (Renderer r in mRenderers)
                r.enabled = mIsOn;
        }
        else
        {
            // Without child toggling, the object needs its own renderer.
            renderer.enabled = mIsOn;
        }
    }

    public void SetRenderersOn()
    {
        if (mAreChildrenToggled)
        {
            foreach (Renderer r in mRenderers)
                r.enabled = true;
        }
        else
        {
            renderer.enabled = true;
        }
    }

    public void SetRenderersOff()
    {
        if (mAreChildrenToggled)
        {
            foreach (Renderer r in mRenderers)
                r.enabled = false ;
        }
        else
        {
            renderer.enabled = false;
        }
    }

    public void SetToggleRenderers()
    {
        if (mAreChildrenToggled)
        {
            // Toggle all renderers.
            foreach (Renderer r in mRenderers)
                r.enabled = !r.enabled;
        }
        else
        {
            // Just toggle this renderer.
            renderer.enabled = !renderer.enabled;
        }
    }
}
