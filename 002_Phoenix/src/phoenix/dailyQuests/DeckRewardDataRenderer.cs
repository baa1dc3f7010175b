/*
 * Shows a deck reward's name and image. The name is blank when absent. The image is the sprite
 * named spriteName, taken from all sprites loaded at imageFolder plus the reward's ImageUrl.
 */
using phoenix.achievements.data;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.dailyQuests
{
  class DeckRewardDataRenderer : Subscriber<DeckRewardData>
  {
    [SerializeField] Text deckName;
    [SerializeField] Image deckImage;
    [SerializeField] string imageFolder = "AvatarImages/AvatarCrops_512";
    [SerializeField] string spriteName = "Theme";

    protected override void modelChanged()
    {
      deckName.text = model.DeckName.Value != null ? model.DeckName.Value.ToString() : string.Empty;

      string spritePath = string.Format("{0}/{1}", imageFolder, model.ImageUrl.Value);
      Sprite[] sprites = Resources.LoadAll<Sprite>(spritePath);

      Sprite sprite = sprites.FirstOrDefault(x => x.name == spriteName);
      // A missing sprite only logs a warning; the image is still assigned null.
      if (sprite == null)
      {
        Debug.LogWarningFormat("Failed to load sprite at {0}", spritePath);
      }

      deckImage.sprite = sprite;
    }
  }
}
