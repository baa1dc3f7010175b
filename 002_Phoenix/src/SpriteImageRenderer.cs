/*
 * Shows a card or avatar image on the attached UI Image whenever the subscribed ImageLookup model
 * changes. Awake makes sure the folder paths end in a slash and caches the Image. dirtyUpdate
 * reads the image name and passes it to getSprite, which searches each folder in turn with
 * Resources.LoadAll. In the first folder that has a match, it picks a crop: optionalSpriteName if
 * it is set, otherwise a sprite named Default, otherwise the first sprite loaded.
 */
using phoenix.data.Cards;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public sealed class SpriteImageRenderer : VersionedSubscriber<ImageLookup>
{
    private const string DEFAULT_SPRITE_CROP_NAME = "Default";
    UnityEngine.UI.Image image;

    [SerializeField] string imageFolder = "CardImages/";
    [SerializeField] string alternateImageFolder = "AvatarImages/borderless/";

    // used for special card images, for instance, borderless
    [SerializeField] string optionalSpriteName = string.Empty;

    void Awake()
    {
        if (!imageFolder.EndsWith("/")) imageFolder += "/";
        // An empty alternate folder is left empty. Path.Combine with an empty folder then yields
        // the bare image name.
        if(!string.IsNullOrEmpty(alternateImageFolder)  && !alternateImageFolder.EndsWith("/")) alternateImageFolder += "/";
        image = GetComponent<UnityEngine.UI.Image>();
    }

    protected override void dirtyUpdate()
    {
        var imageName = model.ImageName;
        // An empty name keeps the current sprite. A name that loads nothing in any folder sets the
        // sprite to null.
        if (!string.IsNullOrEmpty(imageName))
        {
            image.sprite = getSprite(imageName, imageFolder, alternateImageFolder);
        }
    }

    /// <summary>
    /// Returns from the first folder that gives a match. If optionalSpriteName is set and a folder
    /// has no sprite with that name, the search moves to the next folder instead of falling back to
    /// Default.
    /// </summary>
    private Sprite getSprite(string imageName, params string[] paths)
    {
        foreach (string path in paths)
        {
            string fullPath = Path.Combine(path, imageName);
            // LoadAll returns every sprite at the path, so a sliced texture yields several named
            // crops to choose from.
            Sprite[] images = Resources.LoadAll<Sprite>(fullPath);

            if (images != null && images.Length > 0)
            {
                if (!string.IsNullOrEmpty(optionalSpriteName))
                {
                    // find correct image
                    foreach (var img in images)
                    {
                        if (img.name == optionalSpriteName)
                            return img;
                    }
                }
                else
                {
                    // find default image
                    foreach (var img in images)
                    {
                        if (img.name == DEFAULT_SPRITE_CROP_NAME)
                            return img;
                    }

                    // get first image
                    Sprite sprite = images[0];
                    if (sprite == null)
                    {
                        Debug.LogWarningFormat("Failed to load '{0}' at '{1}'", imageName, fullPath);
                    }
                    else
                    {
                        return sprite;
                    }
                }
            }
        }

        Debug.LogWarning(string.Format("Failed to load '{0}' in any path provided.", imageName));
        return null;
    }
}
