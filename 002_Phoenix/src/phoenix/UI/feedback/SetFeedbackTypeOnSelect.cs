using UnityEngine;

namespace phoenix.UI.feedback
{
    /// <summary>
    /// Client feedback UI displays a list of feedback topic buttons.
    /// On select, each button will call into this class to set the
    /// feedback category on the feedback mediator.
    /// </summary>
    public class SetFeedbackTypeOnSelect : MonoBehaviour
    {
        public enum FeedbackType
        {
            General,
            BugReport,
            CardFeedback,
            Suggestion
        }

        [SerializeField]
        private FeedbackType typeToSet;

        [SerializeField]
        private phoenix.ui.feedback.FeedbackMediator mediator;
        
        /// <summary>
        /// These strings are what the mediator receives as the category. Renaming one changes the
        /// value sent, not only a label.
        /// </summary>
        private const string generalFeedbackName = "General Feedback";
        private const string bugReportName = "Bug Report";
        private const string cardFeedbackName = "Card Feedback";
        private const string suggestionName = "Suggestion";

        public void Event_SetSelectedFeedbackType()
        {
            mediator.SetFeedbackCategory(getCategoryFromType());
        }

        private string getCategoryFromType()
        {
            switch (typeToSet)
            {
                // Any value outside the enum falls through to General, so the mediator always gets
                // one of the four names.
                default:
                case FeedbackType.General:
                    return generalFeedbackName;
                case FeedbackType.BugReport:
                    return bugReportName;
                case FeedbackType.CardFeedback:
                    return cardFeedbackName;
                case FeedbackType.Suggestion:
                    return suggestionName;
            }
        }

    }
}
