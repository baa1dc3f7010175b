/*
 * Empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace phoenix.cards.hangers {
    internal class IgnoreMoz : MonoBehaviour {
    }
}
