namespace phoenix.preferences
{
    /// The languages a build offers: the standard set, or Russian only (the SELROVIA build).
    public enum LanguageSetOption
    {
        Standard,
        /// <summary>
        /// IsLocaleSupported compares against these names, so renaming a member changes which build
        /// matches.
        /// </summary>
        RU
    }
}
