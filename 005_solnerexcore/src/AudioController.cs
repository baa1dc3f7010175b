using System.Collections.Generic;
using UnityEngine;

/// The game's sound player: its categories of sounds, each with a volume.
public class AudioController : SingletonMonoBehaviour<AudioController>
{
    /// <summary>
    /// One category per name; NewCategory replaces whatever is under that name.
    /// </summary>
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
        // Overwrites a category of the same name; anyone holding the old one keeps an object no
        // longer in the map.
        Instance.categories[name] = category;
        return category;
    }

    /// Plays the sound of that name (from Resources) on a source of its own, releasing the sources that have stopped.
    public static AudioSource Play(string audioID)
    {
        // Finished sources are destroyed only here, when the next sound starts, so stopped sources
        // linger until then.
        foreach (var done in Instance.GetComponentsInChildren<AudioSource>())
        {
            if (!done.isPlaying) Destroy(done.gameObject);
        }
        // The object is named after the audio ID so that Stop can find its sources by name.
        var source = new GameObject(audioID).AddComponent<AudioSource>();
        source.transform.SetParent(Instance.transform, false);
        // Resources.Load gives null for an unknown ID, and the source then has no clip to play.
        source.clip = Resources.Load<AudioClip>(audioID);
        source.Play();
        return source;
    }

    /// Plays the sound of that name where the transform is.
    public static AudioSource Play(string audioID, Transform at)
    {
        var source = Play(audioID);
        source.transform.position = at.position;
        return source;
    }

    /// Stops the sounds of that name the controller plays.
    public static void Stop(string audioID)
    {
        foreach (var source in Instance.GetComponentsInChildren<AudioSource>())
        {
            if (source.gameObject.name == audioID)
            {
                source.Stop();
            }
        }
    }

    /// The audio item of that name, with its category, or null when no category holds it.
    public static AudioItem GetAudioItem(string audioID)
    {
        foreach (var category in Instance.categories.Values)
        {
            if (category.Items.Contains(audioID))
            {
                return new AudioItem(category);
            }
        }
        return null;
    }

    /// Stops the sounds of that name, fading out for that long (no fade on the stand-in's silent sources).
    public static void Stop(string audioID, float fadeOut)
    {
        Stop(audioID);
    }

    /// Stops the sounds of the category's items.
    public static void StopCategory(string categoryName)
    {
        var category = GetCategory(categoryName);
        // An unknown category name stops nothing.
        if (category == null)
        {
            return;
        }
        foreach (var item in category.Items)
        {
            Stop(item);
        }
    }

    /// Stops every sound the controller plays.
    public static void StopAll()
    {
        // Stops the sources without destroying them; the next Play destroys them.
        foreach (var source in Instance.GetComponentsInChildren<AudioSource>())
        {
            source.Stop();
        }
    }
}
