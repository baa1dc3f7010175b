/*
 * Base class for pie charts. UpdateDisplay builds the subclass's lookup tables once, stores the
 * items, has the subclass create slices and sorts them. It then feeds cumulative fills to the
 * renderers and updates the labels.
 */
using System;
using System.Collections.Generic;
using phoenix.deckEditor;
using UnityEngine;
using UnityEngine.UI;
namespace phoenix.DeckEditor.dialogs
{
	public abstract class PieDataDisplay : MonoBehaviour
	{
		[SerializeField]
		DeckPieSliceRenderer[] sliceRenderers;

		protected abstract void createTypeToItemDicts();

		private bool typeToItemDictsCreated = false;
		protected List<ArchetypeStack> items = new List <ArchetypeStack>();
		protected List<DeckPieSliceData> pieSliceDatas = new  List<DeckPieSliceData> ();

		public void UpdateDisplay (List<ArchetypeStack> items) 
		{
			if (!typeToItemDictsCreated) {
				typeToItemDictsCreated = true;
				createTypeToItemDicts();
			}

			this.items = items;

			pieSliceDatas.Clear();

			createSliceData();
			sortSliceData();
			setRendererData();
		}

		private void setRendererData () 
		{
			// Needs at least as many slices as renderers, or the indexing throws. Fills become
			// running totals because the previous slice was already updated: 0.2, 0.3 and 0.5
			// become 0.2, 0.5 and 1.0.
			for (int i = 0; i < sliceRenderers.Length; i++) {
				var sliceData = pieSliceDatas[i];
				var previousFill = i > 0 ? pieSliceDatas[i-1].FillAmount : 0;
				var newTotalFill = sliceData.FillAmount + previousFill;
				sliceData.FillAmount = newTotalFill;
				// Renderers are read from the end, so the first sorted slice goes to the last
				// renderer.
				var renderer = sliceRenderers[sliceRenderers.Length - i - 1];
				renderer.UpdateDisplay(sliceData);	
				setLabelTextFromData(sliceData);
			}
		}

		protected abstract void createSliceData();
		protected abstract void setLabelTextFromData (DeckPieSliceData sliceData);

		protected virtual void sortSliceData ()
		{
			pieSliceDatas.Sort(pieSliceTypeSort);
		}

		private int pieSliceTypeSort (DeckPieSliceData x, DeckPieSliceData y)
		{
			return x.FillAmount.CompareTo(y.FillAmount);
		}
	}
}
