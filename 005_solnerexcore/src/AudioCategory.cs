/// A named group of sounds sharing one volume (music, SFX, cinematics...).
public class AudioCategory
{
    public AudioCategory(string name)
    {
        Name = name;
        Volume = 1f;
    }

    public string Name { get; private set; }

    public float Volume { get; set; }
}
