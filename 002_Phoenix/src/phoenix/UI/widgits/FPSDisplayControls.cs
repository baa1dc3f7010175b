/*
 * Handlers for UI buttons that toggle or reset the on-screen text diagnostic display, which is
 * looked up in the scene on each call.
 */
using solnerex.core.diagnostics;
using UnityEngine;

namespace phoenix.UI.widgits
{
    class FPSDisplayControls : MonoBehaviour
    {
        public void Toggle()
        {
            TextDiagnosticDisplay diag = FindObjectOfType<TextDiagnosticDisplay>();

            diag.Visible = !diag.Visible;
        }

        public void Reset()
        {
            TextDiagnosticDisplay diag = FindObjectOfType<TextDiagnosticDisplay>();

            diag.Reset();
        }
    }
}
