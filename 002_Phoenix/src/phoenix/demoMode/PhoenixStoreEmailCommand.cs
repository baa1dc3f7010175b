/*
 * Command that sends an email to the server through a StoreEmailTransaction and exposes its
 * result. If an animator was given, the named bool is true while the transaction runs and false
 * afterwards.
 */
using solnerex.core.commands;
using solnerex.core.demoMode;
using UnityEngine;
using System.Collections;

namespace phoenix.demoMode {
    public class PhoenixStoreEmailCommand : Command {

        StoreEmailTransaction serverTransaction;

        private Animator animator;
        private string animBoolName;

        private readonly string email;

        /// <summary>
        /// Read only after execute has started, since serverTransaction is assigned there.
        /// </summary>
        public bool Success
        {
            get { return serverTransaction.Success; }
        }

        public string ErrorMessage
        {
            get { return serverTransaction.ErrorMessage; }
        }

        public PhoenixStoreEmailCommand(string email, Animator animator = null, string animBoolName = null) {
            this.email = email;
            // The bool name is stored only with an animator, so execute's animator checks cover
            // both.
            if (animator != null) {
                this.animator = animator;
                this.animBoolName = animBoolName;
            }
        }

        protected override IEnumerator execute() {
            serverTransaction = new StoreEmailTransaction(email);
            if (animator != null) {
                animator.SetBool(animBoolName, true);
            }
            yield return CommandUtil.Execute(serverTransaction);
            if (animator != null) {
                animator.SetBool(animBoolName, false);
            }
        }
    }
}
