/*
 * Stores a text string, empty by default, that ShowWithText reads from a parent.
 */
using UnityEngine;

namespace phoenix.compositional.text
{
    public class ObjectText : MonoBehaviour
    {
        public string Text = string.Empty;
    }
}
