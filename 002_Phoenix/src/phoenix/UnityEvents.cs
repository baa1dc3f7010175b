// Moved from PlayerInteractionReporter.cs (first commit), whose class waits for the match model: the UnityEvent types the UI uses.
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.ui.prompt.prompts;

namespace phoenix
{
    /// <summary>
    /// A Bool with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventBool : UnityEngine.Events.UnityEvent<bool> { }

    /// <summary>
    /// An Int with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventInt : UnityEngine.Events.UnityEvent<int> { }

    /// <summary>
    /// A Float with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventFloat : UnityEngine.Events.UnityEvent<float> { }

    /// <summary>
    /// A String with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventString : UnityEngine.Events.UnityEvent<string> { }

    /// <summary>
    /// A DataComposition with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventForDataComp : UnityEngine.Events.UnityEvent<DataComposition> { }

    /// <summary>
    /// A prompt with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventIPrompt : UnityEngine.Events.UnityEvent<IPrompt> { }

    /// <summary>
    /// A Archetype ID with a Unity Event
    /// </summary>
    [System.Serializable]
    public class UnityEventArchID : UnityEngine.Events.UnityEvent<ArchetypeID> { }
}
