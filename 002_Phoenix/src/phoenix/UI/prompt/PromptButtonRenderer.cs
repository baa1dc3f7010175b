/*
 * Writes the text of one button from the bound PromptButtonsData into a label, choosing the entry
 * by a fixed index. When that index has no entry, it either deactivates the GameObject or logs an
 * error.
 */
using phoenix.UI.prompt.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.prompt
{
    public class PromptButtonRenderer : Subscriber<PromptButtonsData>
    {

        [Tooltip("The index of the button data to grab from the model.")]
        [SerializeField]
        private int buttonIndex;

        [Tooltip("The label of the button.")]
        [SerializeField]
        private Text buttonLabel;

        [Tooltip("Whether the GameObject should be deactivated " +
			"when the button index isn't present.")]
		[SerializeField]
		private bool deactivateWhenIndexOutOfRange;

        protected override void modelChanged()
        {
            base.modelChanged();
            // After unbinding, the label keeps its last text.
            if (this.model == null)
            {
                return;
            }

			// Only indexes past the end deactivate the object. Example: with two buttons and index
			// 2, the object is deactivated when the flag is set; otherwise execution falls through
			// to the error below. A negative index always logs an error.
			if (deactivateWhenIndexOutOfRange && buttonIndex >= model.Buttons.Count)
			{
				this.gameObject.SetActive(false);
				return;
			}

            if (buttonIndex < 0 || model.Buttons.Count <= buttonIndex) {
                Debug.LogErrorFormat("{0}.{1}: Button index {2} is out of range in PromptButtonsData.", this.gameObject.name, GetType().Name, buttonIndex);
                return;
            }

			buttonLabel.text = model.Buttons [buttonIndex].Text;
        }
    }
}
