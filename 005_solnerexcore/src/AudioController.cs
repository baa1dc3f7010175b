using System.Collections.Generic;

/// The game's sound player: its categories of sounds, each with a volume.
public class AudioController : SingletonMonoBehaviour<AudioController>
{
    readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

    /// The category of that name, or null.
    public static AudioCategory GetCategory(string name)
    {
        AudioCategory category;
        return Instance.categories.TryGetValue(name, out category) ? category : null;
    }

    public static AudioCategory NewCategory(string name)
    {
        var category = new AudioCategory(name);
        Instance.categories[name] = category;
        return category;
    }
}
