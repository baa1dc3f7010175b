/*
 * Animates the sidedeck countdown warning from the subscribed timer data each frame.
 * PercentOfWarning(warnAtSeconds) feeds a burst bool, a fuse-burn float and an outro bool, with
 * parameter names hashed once at start.
 */
using UnityEngine;
using phoenix.data;
using phoenix.data.basic;
using solnerex.core.data.composition;

namespace phoenix.match.sidedeck
{
    public class SidedeckTimer : Subscriber<SidedeckTimerData>
    {
        [SerializeField]
        private Animator warningAnim;
        private int burstHash;
        [SerializeField]
        private string burstTrigger = @"Burst";
        private int fuseHash;
        [SerializeField]
        private string fuseFloat = @"FuseBurn";
        private int outroHash;
        [SerializeField]
        private string outroTrigger = @"Outro";
        
        [SerializeField]
        private float warnAtSeconds = 30f;

        protected override void start()
        {
            base.start();
            burstHash = Animator.StringToHash(burstTrigger);
            fuseHash = Animator.StringToHash(fuseFloat);
            outroHash = Animator.StringToHash(outroTrigger);
        }
        
        protected override void update()
        {
            base.update();
            if(model != null)
            {
                // For example, a value of 0.5 sets burst true, fuse 0.5 and outro false, and a
                // value of 1 also sets outro true.
                float secondsRemaining = model.PercentOfWarning(warnAtSeconds);
                bool timerIsWarning = secondsRemaining > 0f;
                warningAnim.SetBool(burstHash, timerIsWarning);                
                warningAnim.SetFloat(fuseHash, secondsRemaining);
                // Only a value of exactly 1 counts as finished.
                bool timerDone = secondsRemaining == 1f;
                warningAnim.SetBool(outroHash, timerDone);
            }
        }
        
    }
}
