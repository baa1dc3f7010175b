using UnityEngine;

namespace phoenix.ui.feedback
{
    /// The feedback dialog's go-between: the feedback category the player chose.
    public class FeedbackMediator : MonoBehaviour
    {
        public string FeedbackCategory { get; private set; }

        public void SetFeedbackCategory(string category)
        {
            FeedbackCategory = category;
        }
    }
}
