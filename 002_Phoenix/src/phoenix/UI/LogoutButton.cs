/*
 * Logs the player out from an options screen. Start looks up the audio/video preferences and the
 * options dialog among the parent objects. Logout runs performLogout through CommandUtil. That
 * routine first closes and resets those preferences and hides the options. It then waits on an
 * EndorseSceneTransition command and issues the Logout command only if that command succeeded.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

using solnerex.core.commands;
using phoenix.account.commands;
using phoenix.UI.globalNav;
using UnityEngine;

using Random = UnityEngine.Random;


namespace phoenix.UI
{
    public class LogoutButton : MonoBehaviour
    {
        //---------------------------------------
        // Fields
        //---------------------------------------------
        AudioVideoPreferences audioVideoPreferences;
        OptionsDialogController optionsDialogController;

        //---------------------------------------
        // Mono
        //---------------------------------------------
        void Start()
        {
            // Either lookup can return null when the button is not under such a component, so
            // performLogout checks both.
            audioVideoPreferences = GetComponentInParent<AudioVideoPreferences>();
            optionsDialogController = GetComponentInParent<OptionsDialogController>();
        }

        //--------------------------------------
        // Methods
        //--------------------------------------
        public void Logout()
        {    
            CommandUtil.Execute(performLogout());
        }

        IEnumerator performLogout()
        { 
            //The local preferences mess up matching local preferences with server preferences
            if(audioVideoPreferences != null)
            {
                audioVideoPreferences.Close();
                audioVideoPreferences.Reset();
            }
                
            if(optionsDialogController != null)
            {
                optionsDialogController.ShowOptions(false);                
            }

            EndorseSceneTransition endorse = new EndorseSceneTransition();
            yield return endorse;
            // If the transition is not endorsed, the preferences and options are already closed
            // but no logout is issued.
            if(endorse.Status().Succeeded)
            {
                CommandUtil.Execute(new Logout());
            } 
        }
    }
}
