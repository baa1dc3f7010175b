namespace solnerex.core.input.compositeModule
{
    /// The type identifiers of the composite input module (its TypeIdentifier), as CurrentInputModuleType gives them.
    public static class InputModuleType
    {
        public const string Gamepad = "Gamepad";
    }
}
