/*
 * Holds a card's highlight-list attribute and reports whether a given hint name appears in it; a
 * missing list shows no hints. ToString adds each listed hint on its own indented line after the
 * base text.
 */
using System;
using System.Linq;
using System.Text;
using solnerex.core.data.JSON;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using UnityEngine;

namespace phoenix.cardChanges.data {
    internal class DesignChangeHints : DataComponent {
        private readonly IAttribute<string[]> hints;

        internal DesignChangeHints(IHasAttributes attributes) {
            // The attribute itself is kept, so Shown and ToString read its value at the time they
            // are called.
            this.hints = attributes.GetAttribute<string[]>(phoenix.attributes.PhoenixAttributes.HighlightList);
        }

        internal bool Shown(string hintName) {
            return (hints.Value != null && hints.Value.Contains(hintName));
        }

        public override string ToString() {
            var builder = new StringBuilder();

            builder.AppendLine(base.ToString());
            if(hints.Value != null) {
                foreach(var hint in hints.Value) {
                    builder.AppendFormat("   {0}{1}", hint, Environment.NewLine);
                }
            }

            return builder.ToString();
        }
    }
}
