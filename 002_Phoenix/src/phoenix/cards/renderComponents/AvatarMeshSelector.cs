/*
 * Each time the bound AvatarData changes, sets the SkinnedMeshRenderer's mesh to premiumMesh or
 * regularMesh according to AvatarIsPremium.
 */
using phoenix.match.data.player;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	/// <summary>
	/// Selects a mesh based on avatar premium state.
	/// </summary>
	[RequireComponent(typeof(SkinnedMeshRenderer))]
	public class AvatarMeshSelector : Subscriber<AvatarData>
	{
		protected override void modelChanged() {
			base.modelChanged();
			// sharedMesh assigns the mesh asset itself, so no per-object copy of the mesh is made.
			GetComponent<SkinnedMeshRenderer>().sharedMesh = Model.AvatarIsPremium ? premiumMesh : regularMesh;
		}

		[SerializeField, Tooltip("The mesh to use for regular (non-premium) avatars.")]
		private Mesh regularMesh;

		[SerializeField, Tooltip("The mesh to use for premium avatars.")]
		private Mesh premiumMesh;
	}
}
