/*
 * Drives one player's ready indicator during sidedecking. dirtyUpdate decides whether that
 * player's account is in the ready set. modelChanged caches the timer data from the same
 * composition. Each update combines readiness with the timer warning into three animator bools, of
 * which exactly one is true: ready; unready red while the warning is running; or unready blue
 * otherwise.
 */
using JetBrains.Annotations;
using UnityEngine;
using solnerex.core.data.composition;
using phoenix.data;
using solnerex.core.account;

namespace phoenix.match.sidedeck
{
    internal sealed class SidedeckReadyRenderer : VersionedSubscriber<SidedeckReadyData>
    {
        [SerializeField]
        private Animator animator;

        private bool isReady = false;

        [SerializeField]
        private string unreadyRedParam = "Unready_Red";
        
        [SerializeField]
        private string unreadyBlueParam = "Unready_Blue";
        
        [SerializeField]
        private string readyParam = "Ready";
        
        /// <summary>
        /// Chooses which match account is checked: the match's Player1AccountID when true,
        /// Player2AccountID when false.
        /// </summary>
        [SerializeField]
        private bool player1 = true;
        
        private int redHash;
        private int blueHash;
        private int readyHash;

        [SerializeField]
        private float warnAtSeconds = 30f;
        private SidedeckTimerData timerData;
        
        /// <summary>
        /// Parameter names are hashed once here, so changing the serialized names at runtime has no
        /// effect.
        /// </summary>
        protected override void start()
        {
            base.start();            
            redHash = Animator.StringToHash(unreadyRedParam);
            blueHash = Animator.StringToHash(unreadyBlueParam);
            readyHash = Animator.StringToHash(readyParam);
        }        
        
        [UsedImplicitly]
        protected override void modelChanged()
        {
            base.modelChanged();
            // Timer data is read from the subscribed composition and is used by update to decide
            // between the red and blue states.
            timerData = model.GetOne<SidedeckTimerData>();
        }

        protected override void dirtyUpdate()
        {         
            var readyPlayers = Model.ReadyPlayers;
            var currentMatch = CurrentMatch.Find();
            if (player1)
            {
                isReady = readyPlayers.Contains(currentMatch.Player1AccountID);                
            }
            else
            {
                isReady = readyPlayers.Contains(currentMatch.Player2AccountID);
            }
        }

        [UsedImplicitly]
        protected override void update()
        {
            base.update();      
            if(model != null)
            {
                // A value above zero counts as the warning phase. For example, an unready player
                // with a value of 0.2 gets red true and blue false, and the same player with 0
                // gets blue.
                float secondsRemaining = timerData.PercentOfWarning(warnAtSeconds);
                bool timerIsWarning = secondsRemaining > 0;
                bool isRedState = isReady == false && timerIsWarning == true;
                bool isBlueState = isReady == false && timerIsWarning == false;

                animator.SetBool(redHash, isRedState);
                animator.SetBool(blueHash, isBlueState);

                animator.SetBool(readyHash, isReady);        
            }                   
        }
        
    }
}
