/*
 * Holds one DataComposition reference in a public field for other components to read.
 */
using UnityEngine;
using solnerex.core.data.composition;

namespace phoenix
{
    public class HangerMOZSource : MonoBehaviour
    {
        public DataComposition Source;
    }
}
