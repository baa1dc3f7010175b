using UnityEngine;

namespace phoenix.match.tutorial
{
    /// Places the tutorial arrow's text box at an offset from the arrow.
    public class PositionTutorialArrowTextBox : MonoBehaviour
    {
        [SerializeField]
        private Transform textBox;

        public void SetPosition(Vector3 offset)
        {
            (textBox != null ? textBox : transform).localPosition = offset;
        }
    }
}
