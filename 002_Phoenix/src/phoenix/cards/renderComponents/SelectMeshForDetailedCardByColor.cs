using System.Collections.Generic;
using System.Linq;
using phoenix.data;
using phoenix.bundles;
using phoenix.data.Cards;
using UnityEngine;

namespace phoenix.cards.renderComponents
{
	[RequireComponent( typeof( MeshFilter ) )]
	public class SelectMeshForDetailedCardByColor : VersionedSubscriber<CardTypeData>
	{
		protected override void start() {
			base.start();
			meshFilter = GetComponent<MeshFilter>();
			// Keeps the prefab's own mesh as the fallback before any swap overwrites sharedMesh.
			defaultMesh = meshFilter.sharedMesh;
		}

		protected override void modelChanged() {
			// Colours are cached per model change, and dirtyUpdate builds the mesh name from this
			// cache.
			colors = Model.GetOne<ColorsData>();
		}

		protected override void dirtyUpdate() {
			meshFilter.sharedMesh = getMesh();
		}

		/// <summary>
		/// The name of the Mesh is the prefix concatenated with the color
		/// (and a premium suffix).  Color gets mapped to filename.  If the mesh isn't found default is returned
		/// If the default hasn't been set then this will cause a null ref, but it means it's 
		/// broken in other ways, so that is the desired effect.
		/// </summary>
		private Mesh getMesh() {
			// For example, a single Fire colour on a premium card gives "EnergyMesh_Fire_Premium".
			// Two or more colours give "Multi", and no ColorsData gives "Colorless".
			string result = prefix;
			if( colors == null ) {
				result += "Colorless";
			}
			else if( colors.Count > 1 ) {
				result += "Multi";
			}
			else {
				result += colors.First().ToString();
			}

			if( Model.IsPremium ) {
				result += "_Premium";
			}

			Mesh mesh = ImageMaterial.LoadAsset<Mesh>( result, paths ) ?? defaultMesh;

			// If null and we get here, defaultMesh is also null - log an error
			if( mesh == null ) {
				Debug.LogError( "No mesh found (and no default) for " + result, this );
			}

			return mesh;
		}

		[SerializeField]
		private string prefix = "EnergyMesh_";

		[SerializeField]
		private List<string> paths = new List<string>() { "CardFrames/Power/{0}" };


		private MeshFilter meshFilter;

		private ColorsData colors;

		private Mesh defaultMesh;
	}
}
