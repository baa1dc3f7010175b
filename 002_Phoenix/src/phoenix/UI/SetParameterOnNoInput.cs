/*
 * Holds an Animator trigger name, which defaults to "Over", on an object that must have an
 * Animator.
 */
using UnityEngine;
namespace phoenix.UI
{
    [RequireComponent(typeof(Animator))]
    class SetParameterOnNoInput : MonoBehaviour
    {
        [SerializeField]
        string trigger = "Over";
    }
}
