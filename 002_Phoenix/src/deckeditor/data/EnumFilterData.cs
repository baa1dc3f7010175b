/*
 * Base for filters that keep a set of selected values. Filtering is active once any value is
 * selected, and Reset clears the set.
 */
using System;
using System.Collections.Generic;

using solnerex.core;
using solnerex.core.util;
using UnityEngine;
using phoenix.DeckEditor;
using phoenix.data;

namespace deckeditor.data
{
	public abstract class EnumFilterData<T> : DeckEditFilterData where T : struct
	{
		public readonly VersionedSet<T> SelectedValues;

		protected EnumFilterData(IEqualityComparer<T> comparer){
			this.SelectedValues = new VersionedSet<T>(comparer);
		}

		/// <summary>
		/// The set's own version is included, so adding or removing a selected value changes the
		/// filter's version.
		/// </summary>
		public override ulong Version{
			get{ return base.Version + this.SelectedValues.Version; }
		}

		public override bool FilteringActive {
			get { return SelectedValues.Count > 0; }
		}

        public override void Reset()
        {
            this.SelectedValues.Clear();
        }

		public override string ToString(){
			return string.Format ("{0}: {1}", base.ToString (), SelectedValues.JoinString(", "));
		}
	}
}
