using System.Collections.Generic;
using UnityEngine;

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

    /// Plays the sound of that name (from Resources) on a source of its own.
    public static AudioSource Play(string audioID)
    {
        var source = new GameObject(audioID).AddComponent<AudioSource>();
        source.transform.SetParent(Instance.transform, false);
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

    /// Stops every sound the controller plays.
    public static void StopAll()
    {
        foreach (var source in Instance.GetComponentsInChildren<AudioSource>())
        {
            source.Stop();
        }
    }
}
