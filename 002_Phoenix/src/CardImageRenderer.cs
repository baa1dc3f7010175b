/*
 * Draws a card's image onto one frame material on the same object and reloads it whenever the
 * ImageLookup model changes. Awake picks the frame by matching MaterialIndex. Textures are
 * searched in imageFolder first, then in alternateImageFolder. Each update passes Desaturation to
 * the frame as its dim level.
 */
using UnityEngine;
using phoenix.cards.renderComponents;
using phoenix.data.Cards;

[RequireComponent(typeof(CardFrameMaterial))]
public sealed class CardImageRenderer : VersionedSubscriber<ImageLookup>
{
	private CardFrameMaterial cardFrame;

	[SerializeField]
	private int MaterialIndex;
	
	public float Desaturation = 1f;

	[SerializeField]
	private string imageFolder = "CardImages";
	[SerializeField]
	private string alternateImageFolder = "AvatarImages/borderless";
	[SerializeField]
	private string filePattern = "{0}/{1}";
  
	private void Awake()
  {
    // Keeps the first frame whose MaterialIndex matches. If none matches, Awake throws, so the
    // other methods use cardFrame without a null check.
    CardFrameMaterial[] _frames = GetComponents<CardFrameMaterial>();
	    for (int i = 0; i < _frames.Length; i++) 
    {
      if( _frames[i].MaterialIndex == this.MaterialIndex )
      {
		  cardFrame = _frames[i];
		  break;
      }
	}
	    
	if( cardFrame == null ){
		throw new System.Exception("Didn't find a frame with the same index!");
	}
  }
  
  protected override void modelChanged(){
	  base.modelChanged ();

	  dirtyUpdate ();
  }
  
  protected override void dirtyUpdate ()
  {
      if (model.ImageName != null) {
				Texture img = getImage(imageFolder, alternateImageFolder);
				if(img != null)
				{
                	cardFrame.SetImage (img);
				}
				else
				{
					Debug.LogWarning("Failed to load card image with name: " + model.ImageName, gameObject);
				}
		}
  }

	/// <summary>
	/// Tries each folder in order through filePattern. For example, "{0}/{1}" with folder
	/// CardImages and name X loads CardImages/X. It returns the first texture found, or null if no
	/// folder has one.
	/// </summary>
	private Texture getImage(params string[] paths)
	{
		Texture img = null;
		string imgName = model.ImageName;
		
		foreach(string folder in paths)
		{		
		  string filePath = string.Format(filePattern, folder, imgName);
		  img = (Texture)Resources.Load(filePath);
		  if(img != null) { break; }
		}
		
		return img;
	}
  
  protected override void update ()
  {
    base.update ();
    
    if( this.model != null )
    {
      	cardFrame.SetDimLevel(Desaturation);
    }
  }
}
