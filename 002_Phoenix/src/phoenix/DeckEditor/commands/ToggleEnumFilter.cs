/*
 * Command that adds a value to an enum filter's selection or removes it.
 */
using System;
using System.Collections;
using deckeditor.data;
using solnerex.core.commands;

namespace phoenix.deckeditor.commands
{
    /// <summary>
    /// Toggle an enum filter.
    /// </summary>
    public class ToggleEnumFilter<T> : Command where T : struct
    {
        private readonly EnumFilterData<T> filter;
        private readonly T enumValue;
        private readonly bool selected;

        public ToggleEnumFilter(EnumFilterData<T> filter, T enumValue)
        {
            // A null filter is rejected at construction rather than when the command runs.
            if (filter == null)
            {
                throw new ArgumentNullException();
            }

            this.filter = filter;
            this.enumValue = enumValue;
            // Whether to add or remove is decided here from the selection at construction time.
            // For example, two commands built for an unselected value before either runs will both
            // add it.
            this.selected = !filter.SelectedValues.Contains(enumValue);
        }

        protected override IEnumerator execute()
        {
            if (this.selected)
            {
                filter.SelectedValues.Add(this.enumValue);
            }
            else
            {
                filter.SelectedValues.Remove(this.enumValue);
            }
            yield break;
        }
    }
}
