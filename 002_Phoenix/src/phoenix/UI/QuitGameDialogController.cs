/*
 * Holds the Yes and No button references for the quit-game dialog.
 */
using phoenix.data;
using phoenix.enums;
using phoenix.match.commands;
using phoenix.match.commands.message;
using UnityEngine;

namespace phoenix.UI
{
    public class QuitGameDialogController : MonoBehaviour
    {
        public QuitGameDialogButton YesButton;
        public QuitGameDialogButton NoButton;
    }
}
