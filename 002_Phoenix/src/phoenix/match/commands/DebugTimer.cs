/*
 * Unity component with serialized Text, CanvasGroup and truncate length fields that destroys its
 * own GameObject as soon as Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core;

namespace phoenix.match.commands
{
    class DebugTimer : MonoBehaviour
    {
        [SerializeField]
        private Text text;
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private int truncateLength = 12;

        public void Start()
        {
            Destroy(gameObject);
        }

        public void Activate()
        {
            if (text != null && canvasGroup != null && truncateLength < 0)
            {
            }
        }
    }
}
