using phoenix;
using UnityEngine;
using UnityEngine.UI;

/// Shows a prompt's localized text (with its arguments) in a label, again whenever the prompt data change.
public abstract class BasePromptRenderer<T> : VersionedSubscriber<T> where T : BasePromptData
{
    [SerializeField]
    private Text label;

    protected override void dirtyUpdate()
    {
        // A null text clears the label rather than leaving the previous prompt.
        label.text = model.DisplayText ?? string.Empty;
    }
}
