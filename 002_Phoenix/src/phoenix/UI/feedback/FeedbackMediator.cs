using UnityEngine;

namespace phoenix.ui.feedback
{
    /// The feedback dialog's go-between: the options dialog that opened it and the feedback category the player chose.
    public class FeedbackMediator : MonoBehaviour
    {
        public OptionsDialogController OptionsDialog { get; set; }

        /// <summary>
        /// Set only through SetFeedbackCategory, and null until a category is chosen.
        /// </summary>
        public string FeedbackCategory { get; private set; }

        public void SetFeedbackCategory(string category)
        {
            FeedbackCategory = category;
        }
    }
}
