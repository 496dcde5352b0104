using UnityEngine;

[AddComponentMenu("Prisavio/Material/NoScrollMaterial")]
public class NoScrollMaterial : MonoBehaviour
{
    public string mPropertyName;

    private Material mMaterial;

    void Awake()
    {
        mMaterial = new Material(gameObject.renderer.material);
        gameObject.renderer.material = mMaterial;
    }

    void Update()
    {
        mMaterial.SetTextureOffset(mPropertyName, new Vector2(Time.time * .1f, 0.0f));
    }
}
