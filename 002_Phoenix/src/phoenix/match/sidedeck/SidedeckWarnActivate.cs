/*
 * Keeps an object hidden until the sidedeck timer reaches its warning phase, then shows it.
 */
using UnityEngine;
using phoenix.data;
using phoenix.data.basic;
using solnerex.core.data.composition;

namespace phoenix.match.sidedeck
{
    internal class SidedeckWarnActivate : Subscriber<SidedeckTimerData>
    {
        [SerializeField]
        private GameObject activateObject;
        
        [SerializeField]
        private float warnAtSeconds = 30f;
        
        protected override void start()
        {
            base.start();
            // Hidden at start; this class only ever activates the object afterwards and never
            // hides it again.
            activateObject.SetActive(false);
        }
        
        protected override void update()
        {
            base.update();

            if(model != null)
            {
                float secondsRemaining = model.PercentOfWarning(warnAtSeconds);
                bool timerIsWarning = secondsRemaining > 0f;
                bool timerActive = activateObject.activeSelf;

                // The check on activeSelf avoids calling SetActive every frame once the object is
                // shown.
                if(!timerActive && timerIsWarning)
                    activateObject.SetActive(true);
            }
        }
        
    }
}
