/// One sound the AudioController plays: the category it belongs to.
public class AudioItem
{
    public readonly AudioCategory category;

    public AudioItem(AudioCategory category)
    {
        this.category = category;
    }
}
