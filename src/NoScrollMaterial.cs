/*
 * Scrolls one texture property's offset horizontally by 0.1 per second of game time, on a copy of
 * the shared material that OnDestroy destroys.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Material/NoScrollMaterial")]
public class NoScrollMaterial : MonoBehaviour
{
    public string mPropertyName;

    private Material mMaterial;

    void Awake()
    {
        mMaterial = new Material(gameObject.renderer.sharedMaterial);
        gameObject.renderer.material = mMaterial;
    }

    void OnDestroy()
    {
        Destroy(mMaterial);
    }

    void Update()
    {
        mMaterial.SetTextureOffset(mPropertyName, new Vector2(Time.time * .1f, 0.0f));
    }
}
