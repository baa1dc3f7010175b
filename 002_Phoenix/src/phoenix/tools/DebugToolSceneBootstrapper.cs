/*
 * Empty MonoBehaviour; it declares no fields or methods of its own.
 */
using UnityEngine;

namespace phoenix.tools
{
    public class DebugToolSceneBootstrapper : MonoBehaviour
    {
    }
}
