using UnityEngine;

/// Makes a copy of its prefab, under its parent (else under itself), each time something triggers it.
public class TriggeredInstantiator : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private Transform parent;

    public GameObject Instantiate()
    {
        // Passing false keeps the prefab's local position, rotation and scale relative to the
        // parent.
        return Instantiate(prefab, parent != null ? parent : transform, false);
    }

    public T Instantiate<T>() where T : Component
    {
        return Instantiate().GetComponent<T>();
    }
}
