/*
 * Each time it is enabled, looks up a GameMode component on a named context object. It destroys
 * this GameObject if that mode appears in modesToDestroyIn.
 */
using System;
using System.Collections.Generic;
using phoenix.command;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;

namespace phoenix.UI.globalNav
{
    public class DestroyInGameModeByContext : MonoBehaviour
    {
        [SerializeField]
        private List<GameModes> modesToDestroyIn;
        [SerializeField]
        private bool failSilently;
        [SerializeField]
        private string contextName = string.Empty;

        private void OnEnable()
        {
            GameMode gameModeContext = ContextObjectUtil.GetContextObjectByComponent<GameMode>(contextName);
            // A missing context logs an error unless failSilently is set. The object is kept in
            // both cases.
            if (gameModeContext == null)
            {
                if (!failSilently)
                {
                    Debug.LogError("No GameMode context was found with context name " + contextName + " by " + this);
                }
                return;
            }
            if (modesToDestroyIn.Contains(gameModeContext.Mode))
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }
}
