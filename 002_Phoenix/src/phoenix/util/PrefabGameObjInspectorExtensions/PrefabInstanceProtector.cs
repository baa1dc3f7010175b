/*
 * Empty marker component. DisallowMultipleComponent allows at most one per game object.
 */
using UnityEngine;

namespace phoenix.util.PrefabGameObjInspectorExtensions
{
    [DisallowMultipleComponent]
    public class PrefabInstanceProtector : MonoBehaviour
    {
    }
}
