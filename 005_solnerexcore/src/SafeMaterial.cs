using UnityEngine;

/// The object's own copy of its renderer's material, made once on first use and destroyed with the object, so that
/// changing it (a tint) touches neither the shared material nor leaks a copy each time it is asked for.
public class SafeMaterial : MonoBehaviour
{
    private Material material;

    public Material Material
    {
        get
        {
            if (material == null)
            {
                material = GetComponent<Renderer>().material;
            }
            return material;
        }
    }

    private void OnDestroy()
    {
        if (material != null)
        {
            Destroy(material);
        }
    }
}
