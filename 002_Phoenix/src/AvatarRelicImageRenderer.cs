/*
 * Shows one image on a card frame, picked from the model's children: they are filtered and sorted,
 * and the ImageData of the first child in that order names a texture loaded from Resources. Awake
 * binds the CardFrameMaterial whose MaterialIndex matches this component's, and each update pushes
 * Desaturation to that frame.
 */
using System;
using System.Linq;

using UnityEngine;

using solnerex.core;
using solnerex.core.match;

using phoenix.cards.renderComponents;
using phoenix.data.Cards;
using phoenix.util;

[RequireComponent(typeof(CardFrameMaterial))]
public sealed class AvatarRelicImageRenderer : VersionedSubscriber<EntityComponent>
{
  private CardFrameMaterial cardFrame;

  public float Desaturation = 1f;

  [SerializeField] private string imageFolder = "CardImages";

  [SerializeField] private int MaterialIndex;
  /// <summary>
  /// Formatted with imageFolder and then the image name, so with the defaults an image named Foo
  /// loads "CardImages/Foo".
  /// </summary>
  [SerializeField] private string filePattern = "{0}/{1}";

  private IEntityComparer sortRules;
  private IEntityFilter filter;
  
  private void Awake()
  {
    sortRules = GetComponent<IEntityComparer>();
    filter = GetComponent<IEntityFilter>();
    var materials = GetComponents<CardFrameMaterial>();

    foreach (var m in materials)
    {
      if (m.MaterialIndex == MaterialIndex)
      {
        cardFrame = m;
        break;
      }
    }

    // A frame with the same index is required, because later updates use cardFrame without
    // checking it.
    if (cardFrame == null)
    {
      throw new Exception("Didn't find a frame with the same index!");
    }
  }

  protected override void dirtyUpdate()
  {
    var sorted = filter.Filter(model.Children).OrderBy(child => child, sortRules);

    ImageData image = (from child in sorted
                       let imageData = child.GetOne<ImageData>()
                       select imageData).FirstOrDefault();

    if (image != null && image.ImageName != null)
    {
      var imageName = image.ImageName;
      string filename = string.Format(filePattern, imageFolder, imageName);

      Texture loadedImage = Resources.Load<Texture>(filename);

      // A missing texture is only logged, and SetImage still receives the null result.
      if (loadedImage == null)
      {
        Debug.LogWarning(string.Format("Failed to load '{0}'", filename));
      }

      cardFrame.SetImage(loadedImage);
    }
  }

  protected override void update()
  {
    base.update();

    if (model != null)
    {
      cardFrame.Desaturation = Desaturation;
    }
  }

  protected override ulong version
  {
    // Sum of the base version and the sort rules' version, so a change in either one changes the
    // value.
    get { return base.version + sortRules.Version; }
  }
}
