using System.Collections.Generic;
using System.Linq;
using solnerex.core.input.compositeModule.inputLocks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace solnerex.core.input.compositeModule
{
    /// An input module of the event system (mouse, touch, gamepad...), known by its type; it processes no input while a lock holds.
    public class CompositeInputModule : BaseInputModule
    {
        [SerializeField]
        private string typeIdentifier;

        private readonly List<ILockInputProcessing> locks = new List<ILockInputProcessing>();

        public string TypeIdentifier { get { return typeIdentifier; } }

        public bool IsInputProcessingLocked { get { return locks.Any(a => a.IsInputLocked); } }

        public void RegisterInputProcessingLock(ILockInputProcessing inputLock)
        {
            if (!locks.Contains(inputLock))
            {
                locks.Add(inputLock);
            }
        }

        public void UnregisterInputProcessingLock(ILockInputProcessing inputLock)
        {
            locks.Remove(inputLock);
        }
    }
}
