/*
 * Base for subscribers that write text and color to a FreeType text area, a Unity UI Text, or
 * both, depending on which ones sit on the same object. Either component may be missing. Setters
 * skip whichever is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.data.composition;

public abstract class TextRenderer<T> : VersionedSubscriber<T> where T : DataComponent, IVersionedModel
{
    UnityEngine.UI.Text textObject;
    FreeTypePluginTextArea freeTypeText;

    /// <summary>
    /// Subclasses hook startup through awake rather than Awake, so the text components are already
    /// cached when their code runs.
    /// </summary>
    protected void Awake()
    {
        textObject = GetComponent<UnityEngine.UI.Text>();
        freeTypeText = GetComponent<FreeTypePluginTextArea>();
        awake();
    }

    protected virtual void awake()
    {

    }

    protected virtual void setText(string text)
    {
        if(freeTypeText != null)
            freeTypeText.Text = text;
        if(textObject != null)
            textObject.text = text;
    }

    protected virtual void setColor(Color color)
    {
        if(freeTypeText != null)
            freeTypeText.InitialColor = color;

        if(textObject != null)
            textObject.color = color;

    }
}
