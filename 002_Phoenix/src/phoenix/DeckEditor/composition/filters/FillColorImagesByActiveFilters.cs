/*
 * Shows one image per color selected in the color filter, leaving unselected colors hidden. Each
 * shown image gets a smaller fill than the one before it, in list order, so overlapping images
 * form equal slices. An empty selection is drawn as if all five colors were selected.
 */
using System;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data;
using solnerex.core.util;
using deckeditor.data;
using phoenix.enums;

using UnityEngine;
using UnityEngine.UI;

namespace phoenix.DeckEditor.composition.filters {
	public class FillColorImagesByActiveFilters:VersionedSubscriber<ColorFilterData>
    {
		[Serializable]
		public class ColorToFilledImage
        {
			public Colors Color;
			public Image Image;
        }

		[SerializeField]
		private List<ColorToFilledImage> filledImagesByColor;

		protected override void start()
        {
            base.start();
            return;
        }

		protected override void dirtyUpdate() {
			VersionedSet<Colors> activeCardFilterList = this.model.SelectedValues;

            if(activeCardFilterList.Count == 0)
            {
                // No selected color means the filter is off, so every color is drawn.
                activeCardFilterList = new VersionedSet<Colors>(new Colors[] { Colors.Fire, Colors.Time, Colors.Justice, Colors.Primal, Colors.Shadow });
            }

			int filterOrder = 0;
            foreach (var ele in filledImagesByColor) {
				//Set Image to Active OR Inactive Depending on Status of Filter for that Color
				if (activeCardFilterList.Contains(ele.Color)) {
					ele.Image.enabled = true;
                    // Fill drops by 1/count for each shown image. With three active colors the
                    // fills are 1, 0.667 and 0.333; colors missing from the list do not advance
                    // filterOrder.
                    ele.Image.fillAmount = 1 - filterOrder * (1.0f / activeCardFilterList.Count);
					filterOrder++;
				} else {
					ele.Image.enabled = false;
                    ele.Image.fillAmount = 0;
				}
            }
        }




    }
}
