/*
 * Unity component offering three public methods that take no arguments; calling any of them
 * currently does nothing.
 */
using solnerex.core;
using phoenix.match.commands;
using phoenix.match.commands.message;
using UnityEngine;
using solnerex.core.match;

namespace phoenix.match.animation
{
    class SuppressAnimationEvent : MonoBehaviour
    {
        public void DestroyTarget()
        {

        }

        public void ResetDemo()
        {
        }

        public void CreateOne()
        {

        }
    }
}
