/*
 * Keeps one persistent object per name. On Awake, a copy whose name matches a registered object,
 * with or without "(Clone)", destroys itself; otherwise the object registers in
 * NoUtil.sDontDestroys and survives scene loads.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Utility/NoDontDestroy")]
public class NoDontDestroy : MonoBehaviour
{
    private void Awake () 
    {
        for (int i = 0; i < NoUtil.sDontDestroys.Count; i++)
        {
            GameObject tGameObject = NoUtil.sDontDestroys[i];

            if (name == tGameObject.name || name == tGameObject.name + "(Clone)")
            {
                Destroy(gameObject);

                return;
            }
        }

        // Cuts the 7-character "(Clone)" suffix, so "Player(Clone)" is stored as "Player" and
        // later copies match it.
        if (gameObject.name.EndsWith("(Clone)"))
            gameObject.name = gameObject.name.Remove(gameObject.name.Length - 7);

        NoUtil.sDontDestroys.Add(gameObject);

        DontDestroyOnLoad(gameObject);    
    }
}
