/*
 * Declares ModeTint, a MonoBehaviour with no members.
 */
using deckbuilder;
using UnityEngine;

namespace phoenix.data.DeckEditor.select
{
    class ModeTint : MonoBehaviour
    {
    }
}
