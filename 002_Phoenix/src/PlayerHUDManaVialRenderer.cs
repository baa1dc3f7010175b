/*
 * Shows a mana vial as an instance of a colored frame prefab plus a count label, rebuilding both
 * only when the color or count changes.
 */
using UnityEngine;
using phoenix.enums;

public class PlayerHUDManaVialRenderer : MonoBehaviour {
	public FreeTypePluginTextArea CountLabel;
	public GameObject RedManaFrame;
	public GameObject YellowManaFrame;
	public GameObject GreenManaFrame;
	public GameObject BlueManaFrame;
	public GameObject PurpleManaFrame;
	
	private GameObject FrameInstance;
	
	private int cachedManaCount;
	private Colors? cachedManaColor;
	
	public void SetupRenderer(Colors manaColor, int manaCount)
	{
		// The cached color starts null, so the first call always builds a frame, even for a count
		// of zero.
		if (cachedManaCount != manaCount || manaColor != cachedManaColor)
		{
			Reset();
			cachedManaCount = manaCount;
			cachedManaColor = manaColor;
			GameObject frame = null;
			
			switch (manaColor)
			{
			case Colors.Fire:
				frame = RedManaFrame;
				break;
			case Colors.Time:
				frame = YellowManaFrame;
				break;
			case Colors.Justice:
				frame = GreenManaFrame;
				break;
			case Colors.Shadow:
				frame = PurpleManaFrame;
				break;
			case Colors.Primal:
				frame = BlueManaFrame;
				break;
			default:
				// Reset and the cache update have already run here, so an unmapped color leaves no
				// frame and an empty label.
				throw new System.NotSupportedException("Color not recogized:" + manaColor);
			}
			
			FrameInstance = (GameObject)GameObject.Instantiate(frame);
			FrameInstance.transform.SetParent(transform);
			// Zeroing the local position after parenting centers the frame on this object.
			FrameInstance.transform.localPosition = Vector3.zero;
			
			CountLabel.Text = manaCount.ToString();
		}
	}
	
	public void Reset()
	{
		if (FrameInstance != null)
		{
			Destroy(FrameInstance.gameObject);
		}
		cachedManaCount = 0;
		CountLabel.Text = string.Empty;
	}
}
