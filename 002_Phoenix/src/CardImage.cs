/*
 * Shows a card's artwork on the attached Image whenever the ImageLookup model changes. The image
 * name fills filePattern with the folder and name, and every Sprite at that Resources path is
 * loaded. A sprite is then chosen from that set: an exact spriteName match when one is configured,
 * otherwise the "Default" crop, otherwise the first sprite. An empty image name leaves the current
 * sprite untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using phoenix.data.Cards;

[RequireComponent(typeof(Image))]
public class CardImage : VersionedSubscriber<ImageLookup>
{
    [SerializeField]
    string filePattern = "{0}/{1}";      //With two inputs, folder and file
    [SerializeField]
    string imageFolder = "CardImages";
    /// <summary>
    /// Optional crop to pick. When it is empty, the Default-or-first fallback applies instead.
    /// </summary>
    [SerializeField]
    private string spriteName = string.Empty;

    private const string DEFAULT_SPRITE_CROP_NAME = "Default";

    protected override void dirtyUpdate()
    {
        var imageName = model.ImageName;
        
        if(!string.IsNullOrEmpty(imageName))
        {
            var fileLocation = string.Format(filePattern, imageFolder, imageName);
            var sprites = Resources.LoadAll<Sprite>(fileLocation);

            if(sprites != null && sprites.Length > 0)
            {
                Sprite toSet = null;

                if(!string.IsNullOrEmpty(spriteName))
                {
                    foreach(var sprite in sprites)
                    {
                        if(sprite.name == spriteName)
                        {
                            toSet = sprite;
                            break;
                        }
                    }

                    // With no match, toSet stays null and the Image's sprite is cleared below.
                    if(toSet == null && Application.isEditor)
                    {
                        Debug.LogWarningFormat(this, "Failed to find a sprite named '{0}' from image at {1}", spriteName, fileLocation);
                    }
                }
                else
                {
                    foreach(var sprite in sprites)
                    {
                        if(sprite.name == DEFAULT_SPRITE_CROP_NAME)
                        {
                            toSet = sprite;
                            break;
                        }
                    }

                    if(toSet == null)
                    {
                        toSet = sprites[0];
                    }
                }


                this.GetComponent<Image>().sprite = toSet;
            }
            else if(Application.isEditor && imageName != "Unavailable")
            {
                Debug.LogWarningFormat(this, "Failed to find a Sprite image named '{0}' at path {1}", imageName, fileLocation);
            }
        }
    }
}
