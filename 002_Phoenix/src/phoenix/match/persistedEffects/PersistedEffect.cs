/*
 * Base class for match effects that each decide how to remove themselves.
 */
using UnityEngine;

namespace phoenix.match.persistedEffects
{
    public abstract class PersistedEffect : MonoBehaviour
    {
        public abstract void SelfDestruct();
    }
}
