using UnityEngine.EventSystems;

namespace solnerex.core.input.compositeModule
{
    /// Questions asked of the event system's input module.
    public static class InputModuleExtensions
    {
        /// The kind of input the module reads ("Gamepad", "Mouse"...): a composite module's type, else none.
        public static string GetModuleType(this BaseInputModule module)
        {
            var composite = module as CompositeInputModule;
            return composite != null ? composite.TypeIdentifier : null;
        }
    }
}
