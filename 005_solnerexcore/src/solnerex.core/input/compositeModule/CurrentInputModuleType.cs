using solnerex.core.data.composition;
using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.input.compositeModule
{
    /// Sits on the event system: the type of its current input module ("MouseOrTouch", "Gamepad"...) as its
    /// CompositeInputModule names it; the version moves when the type changes.
    public class CurrentInputModuleType : MonoBehaviour, IVersionedModel
    {
        private string lastType;
        private ulong version;

        public string CurrentType
        {
            get
            {
                var system = GetComponent<EventSystem>();
                var module = system != null ? system.currentInputModule as CompositeInputModule : null;
                return module != null ? module.TypeIdentifier : null;
            }
        }

        public ulong Version
        {
            get
            {
                var type = CurrentType;
                if (type != lastType)
                {
                    lastType = type;
                    version++;
                }
                return version;
            }
        }
    }
}
