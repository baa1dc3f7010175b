/*
 * When Event_LaunchWaitForKeystroke is called, starts a wait for a keystroke and forwards the
 * captured key to onKeystrokeCaptured.
 */
using solnerex.core.commands;
using InControl;
using InControl.commands;
using System;
using UnityEngine;
using UnityEngine.Events;


namespace phoenix.util {

    public class LaunchWaitForKeystroke : MonoBehaviour {
        [Serializable]
        public class KeystrokeEvent : UnityEvent<Key> { }

        public KeystrokeEvent OnKeystrokeCaptured { get { return onKeystrokeCaptured; } }

        [SerializeField]
        Key[] ignoreKeys;

        [SerializeField]
        KeystrokeEvent onKeystrokeCaptured;


        public void Event_LaunchWaitForKeystroke() {

            // ignoreKeys is passed to the wait command. WithBlockingInputContext is applied to the
            // whole chain, including the callback, before it is executed.
            var waitForKeyCmd =
                new WaitForKeystroke(ignoreKeys)
                    .Then(cmd => {
                        onKeystrokeCaptured.Invoke(cmd.Keystroke);                      
                    })
                .WithBlockingInputContext();

            CommandUtil.Execute(waitForKeyCmd);

        }
    }
}
