/*
 * Both components choose premium or regular art from the bound CardTypeData. One sets a
 * MeshFilter's shared mesh, and the other sets the main texture of one material on a MeshRenderer.
 * Each applies its choice at once in modelChanged by calling dirtyUpdate directly, and again on
 * every dirtyUpdate.
 */
using phoenix.bundles;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	[RequireComponent( typeof( MeshFilter ) )]
	public class SelectMeshForDetailedCard : VersionedSubscriber<CardTypeData>
	{
		protected override void start() {
			base.start();
			// Cached here and used by dirtyUpdate, so start has to run before the first model
			// change.
			meshFilter = GetComponent<MeshFilter>();
		}

		protected override void modelChanged() {
			base.modelChanged();

			dirtyUpdate();
		}

		protected override void dirtyUpdate() {
			meshFilter.sharedMesh = Model.IsPremium ? premiumMesh : regularMesh;
		}

		[SerializeField, Tooltip( "The mesh to use for regular (non-premium) cards." )]
		private Mesh regularMesh;

		[SerializeField, Tooltip("The mesh to use for premium cards.")]
		private Mesh premiumMesh;

		private MeshFilter meshFilter;
	}

	/// <summary>
	/// Selects a frame texture based on the premium state.
	/// </summary>
	[RequireComponent( typeof( MeshRenderer ) )]
	public class SelectTextureForEntityFrame : VersionedSubscriber<CardTypeData>
	{
		protected override void start() {
			base.start();
			// Reading Renderer.materials instantiates per-renderer copies, so the texture change
			// affects only this object. materialIndex must be within the material array.
			material = GetComponent<MeshRenderer>().materials[materialIndex];
		}

		protected override void modelChanged() {
			base.modelChanged();

			dirtyUpdate();
		}

		protected override void dirtyUpdate() {
			material.mainTexture = Model.IsPremium ? premiumTexture : standardTexture;
		}

		[SerializeField, Tooltip("The frame texture to use for regular frames.")]
		private Texture standardTexture;

		[SerializeField, Tooltip("The frame texture to use for premium frames.")]
		private Texture premiumTexture;

		[SerializeField, Tooltip("The material index to which to apply this renderer.")]
		private int materialIndex;

		private Material material;
	}
}
