/*
 * Swaps the frame texture on a CardFrameMaterial between standard and premium each time the bound
 * AvatarData changes. start picks which CardFrameMaterial on this object to drive by matching
 * materialIndex.
 */
using System.Linq;
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Selects an avatar frame based on an avatar's premium state.
	/// </summary>
	[RequireComponent(typeof(CardFrameMaterial))]
	public class AvatarFrameRenderer : Subscriber<AvatarData>
	{
		protected override void start() {
			base.start();
			// Several CardFrameMaterial components can sit on one object. The first one whose
			// MaterialIndex equals materialIndex is the one this renderer drives.
			cardFrameMaterial = GetComponents<CardFrameMaterial>().FirstOrDefault(a => a.MaterialIndex == materialIndex);
		}

		protected override void modelChanged() {
			base.modelChanged();
			// Premium avatars get premiumAvatarFrameTexture and all others get
			// standardAvatarFrameTexture.
			cardFrameMaterial.SetFrameTexture(Model.AvatarIsPremium ? premiumAvatarFrameTexture : standardAvatarFrameTexture);
		}

		[SerializeField, Tooltip("The frame texture to use for regular avatars.")]
		private Texture standardAvatarFrameTexture;

		[SerializeField, Tooltip("The frame texture to use for premium avatars.")]
		private Texture premiumAvatarFrameTexture;

		[SerializeField, Tooltip("The material index to which to apply this renderer.")]
		private int materialIndex;

		private CardFrameMaterial cardFrameMaterial;
	}
}
