/*
 * Wraps a raw string as localizable text whose display text is its ID, untranslated.
 */
using solnerex.core.localization;

namespace phoenix.localization {
    public class UnlocalizedText : LocalizableText {

        public UnlocalizedText(string id) : base(id) {}

        public override string DisplayText {
            get {
                return ID;
            }
        }

    }
}
