/*
 * Holds a localizable prompt and its format arguments as versioned data. PromptData and
 * RevealPromptData differ only in type, so a renderer can bind to one kind or the other. The
 * version adds the argument list's version to the component's own, so a change to either the text
 * or the arguments counts as a change.
 */
using System;
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core;

namespace phoenix {
public abstract class BasePromptData : VersionedDataComponent
{
    LocalizableText promptText;
    public LocalizableText PromptText
    {
        get
        {
            return promptText;
        }
        set
        {
            // Assigning the same reference again leaves the version unchanged.
            if (promptText != value)
            {
                promptText = value;
                markDirty();
            }
        }
    }

    public readonly VersionedList<object> Args;

    public string DisplayText
    {
        get 
        {
            // Trim removes '$' from both ends of the ID before lookup, and the arguments fill the
            // localized format; a null prompt gives null.
            return PromptText != null ? L.LT(PromptText.ID.Trim('$'), Args.ToArray()) : null;            
        }
    }

    public BasePromptData(LocalizableText promptText, params object[] args)
    {
        this.PromptText = promptText;
        this.Args = new VersionedList<object>();
        this.Args.AddRange(args);
    }

    public override ulong Version
    {
        get
        {
            return base.Version + Args.Version;
        }
    }

    public override string ToString()
    {
        return string.Format("[{0}: PromptText={1}]", this.GetType().Name,
            this.PromptText != null ? this.PromptText.ID : "null");
    }
}

public class PromptData : BasePromptData
{
    public PromptData(LocalizableText promptText, params object[] args)
        : base(promptText, args)
    {        
    }
}

public class RevealPromptData : BasePromptData
{
    public RevealPromptData(LocalizableText promptText, params object[] args)
        : base(promptText, args)
    {        
    }
}

}
