using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.profile
{

/// <summary>
/// Displays an image from a dictionary of supplied set number indexes and associated sprites, using the collection progress data's displayed set info.
/// </summary>
[RequireComponent(typeof(Image))]
public class DisplayImageFromSelectedSet : VersionedSubscriber<CollectionProgressData>
{
    /// <summary>
    /// Each SetNumberIndex must be unique, because Dictionary.Add throws on a duplicate key.
    /// </summary>
    [SerializeField] private ProfileSetPackImage[] setPackImages;

    private Dictionary<int, Sprite> setNumberToSprite;

    protected override void start()
    {
        base.start();
        createLookup();
    }

    private void createLookup()
    {
        setNumberToSprite = new Dictionary<int, Sprite>();
        foreach (var entry in setPackImages)
        {
            setNumberToSprite.Add(entry.SetNumberIndex, entry.PackImageSprite);
        }
    }

    protected override void dirtyUpdate()
    {
        // model.DisplayedSet must be one of the configured set numbers, or the indexer throws
        // KeyNotFoundException.
        GetComponent<Image>().sprite = setNumberToSprite[model.DisplayedSet];
    }
}

}
