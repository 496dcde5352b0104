/*
 * Sets the text of the tk2dTextMesh on the same object, which Awake caches, so SetText works only
 * after Awake has run.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoDynamicTextMesh")]
[RequireComponent(typeof(tk2dTextMesh))]
public class NoDynamicTextMesh : MonoBehaviour
{
    #region Public Variables

    public bool mIsCommaSeperated = false;

    #endregion

    #region Private Variables

    private tk2dTextMesh mTextMesh;

    #endregion

    #region MonoBehaviour Methods
    
    void Awake () 
    {
        mTextMesh = GetComponent<tk2dTextMesh>();
    }

    #endregion

    #region Public Methods

    public void SetText(string inString)
    {
        mTextMesh.text = inString;

        // Commit applies the new text to the mesh; assigning text alone does not redraw it.
        mTextMesh.Commit();
    }

    #endregion
}
