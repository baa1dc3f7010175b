/*
 * Renders every non-premium card archetype to a PNG. Save collects the cards, sizes a readback
 * texture to the camera's target texture and starts a coroutine. For each card, the coroutine sets
 * current, updates the progress label and waits two frames. It then renders the camera, reads its
 * pixels and writes a file under Path. While current is set, the updateCards override places that
 * card at TargetPosition and shows it, which puts it in front of the camera.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data.Cards;
using phoenix.util;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tools
{
	public class CardImageGenerator : RenderRequester
	{
		public Transform	TargetPosition;
		public Camera		RenderCamera;
		public Text			ProgressLabel;

		public string		Path					= "./images/";

		private Texture2D targetTexture;
		private ArchetypeComponent current;

		public void Save()
		{
			var archetypes = Finder.FindOrThrow<Archetypes>();
			Directory.CreateDirectory(Path);

			var cards = archetypes.All.Values.Where(ArchetypeUtil.IsCard).Where(arch => !arch.GetOne<CardTypeData>().IsPremium).ToList();
			targetTexture = new Texture2D(RenderCamera.targetTexture.width, RenderCamera.targetTexture.height, TextureFormat.ARGB32, false);

			StartCoroutine(setCards(cards));
		}

		public override int Layer
		{
			get { return 0; }
		}

		private IEnumerator setCards(IList<ArchetypeComponent> cards)
		{
			int index = 0;
			foreach(var card in cards)
			{
				current = card;
				ProgressLabel.text = string.Format("{0}/{1}", ++index, cards.Count);


				// The two frames give updateCards a chance to place the newly set card before the
				// render.
				yield return null;
				yield return null;

				string cardFileName = current.GetOne<NameLookup>().Name;
				// Makes the card name usable as a file name: colons become dashes, and exclamation
				// marks and straight and curly quotes are removed, so "A: B!" becomes "A- B".
				cardFileName		= cardFileName.Replace(':', '-').Replace("!", string.Empty).Replace("\"", string.Empty).Replace("'", string.Empty).Replace("”", string.Empty).Replace("“", string.Empty);
				var path			= string.Format("{0}{1}.png", Path, cardFileName);
				RenderCamera.Render();

				// ReadPixels reads from the active RenderTexture, so the camera's target must be
				// made active first.
				RenderTexture.active = RenderCamera.targetTexture;
				targetTexture.ReadPixels(new Rect(0, 0, RenderCamera.targetTexture.width, RenderCamera.targetTexture.height), 0, 0);
				File.WriteAllBytes(path, targetTexture.EncodeToPNG());
			}
		}

		protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
		{
			if(current != null)
			{
				VisibilityConfiguration config = getConfig(cards, current);
				config.Transform = new GlobalTransform(TargetPosition);
				config.Show = true;
				cards[current] = config;
			}
		}
	}
}
