/*
 * Gives the image its own copy of its material while enabled and writes the Desaturation slider
 * into that copy's _Desaturation float whenever the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace solnerex.core.ui { 
	[RequireComponent(typeof(Image))]
	public class Desaturator : MonoBehaviour {

		[Range(0, 1)]
		public float Desaturation;
		private Material clonedMaterial;
		private Material originalMaterial;
		private Image img;
		/// <summary>
		/// Starts at -1, outside the slider's range, so the first Update always redraws.
		/// </summary>
		public float cached = -1f;

		void OnEnable ()
		{
			img = GetComponent<Image>();
			originalMaterial = img.material;
			clonedMaterial = Instantiate(img.material);
			clonedMaterial.name = img.material.name + "(Cloned)";
			img.material = clonedMaterial;
			img.SetMaterialDirty();
			redraw();
		}

		void OnDisable()
		{
			// Restoring the shared material before destroying the copy keeps the image from
			// referencing a destroyed material.
			img.material = originalMaterial;
			Destroy(clonedMaterial);
		}

		void Update()
		{
			if (cached != Desaturation)
			{
				cached = Desaturation;
				redraw();
			}
		}

		void redraw()
		{
			img.materialForRendering.SetFloat("_Desaturation", Desaturation);
		}
	}
}
