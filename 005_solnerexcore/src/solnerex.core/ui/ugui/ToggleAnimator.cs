using UnityEngine;

namespace solnerex.core.ui.ugui
{
    /// Shows an on/off state through the object's Animator, in its bool parameter (by default "IsOn").
    [RequireComponent(typeof(Animator))]
    public class ToggleAnimator : MonoBehaviour
    {
        [SerializeField] string parameter = "IsOn";

        public void UpdateToggle(bool isOn)
        {
            GetComponent<Animator>().SetBool(parameter, isOn);
        }
    }
}
