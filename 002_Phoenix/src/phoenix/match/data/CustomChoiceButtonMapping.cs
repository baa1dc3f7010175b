/*
 * Serializable pair of a name and a Unity UI Button.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

namespace phoenix.match.data
{
    [Serializable]
    public class CustomChoiceButtonMapping
    {
        public string Name;
        public Button Button;
    }
}
