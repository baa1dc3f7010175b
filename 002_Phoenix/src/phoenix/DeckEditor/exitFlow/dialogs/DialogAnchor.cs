/*
 * An empty MonoBehaviour with no members, usable only as a marker on a GameObject.
 */
using solnerex.core.commands;
using phoenix.UI;
using UnityEngine;

namespace phoenix.DeckEditor.exitFlow.dialogs
{
    public class DialogAnchor : MonoBehaviour
    {
    }
}
