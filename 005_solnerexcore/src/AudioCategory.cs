using System.Collections.Generic;

/// A named group of sounds sharing one volume (music, SFX, cinematics...).
public class AudioCategory
{
    /// The names of the audio items of the category, as the scene's controller is set up.
    public readonly List<string> Items = new List<string>();

    public AudioCategory(string name)
    {
        Name = name;
        Volume = 1f;
    }

    public string Name { get; private set; }

    public float Volume { get; set; }
}
