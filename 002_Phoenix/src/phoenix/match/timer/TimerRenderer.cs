/*
 * Renders one named game timer. Each frame it asks GameTimersProvider for the timer matching
 * TimerName and Type. When the returned instance changes, it builds a TimerConfig and binds a
 * RadialTimer created once from TimerPrefab. While the timer runs unpaused, updateActiveTimer
 * crosses the config's show and activate thresholds one time each. A paused, stopped or negative
 * timer resets the config and reports a stop. TimerExpiredAction fires only after the timer was
 * seen running with time left. Equality, hashing and ordering use only the name and the type.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using solnerex.core.timers;

namespace phoenix.match.timer
{
    /*
        Subscribes to the named timer as provided by GameTimersProvider
        and renders it through an instance of the timer prefab.
    */

    internal class TimerRenderer : MonoBehaviour, IComparable<ITimerReceiver>
    {
        public string TimerName = string.Empty;//Name of timer in GameTimerProvider to subscribe for events on
        public TimerType Type = TimerType.Playmat;//Which gameTimer to subscribe events for
        public RadialTimer TimerPrefab;
        private RadialTimer timerInstance;
        public bool ShowDebug = false;
        public UnityEvent TimerExpiredAction;//Event that is triggered when the timer runs out

        private GameTimersProvider timersProvider;//instance of provider for access to timers
        private Timer sourceTimer;
        private TimerConfig _config;
        private bool timerRunning = false;
        

        private void Awake()
        {
            // Update dereferences this provider every frame, so it must be found here.
            timersProvider = GameTimersProvider.Find();
        }
        
        private void Update()
        {
            // check if the actual timer has changed under us
            var tempTimer = timersProvider.GetTimerByName(TimerName, Type);
            // This is a reference comparison, so a replaced timer object triggers a rebind. When
            // the lookup returns null, the old instance stays bound to the previous timer.
            if (sourceTimer != tempTimer)
            {
                sourceTimer = tempTimer;
                if (sourceTimer != null)
                {
                    _config = new TimerConfig(sourceTimer);
                    TimerCreated(sourceTimer);
                }
            }

            //check if the timer is expired and send the expired event
            if (sourceTimer != null)
            {
                //update existing timer render
                if (sourceTimer.Running && !sourceTimer.Paused)
                {
                    updateActiveTimer(sourceTimer);
                }
                // Arms the expiry event only after a positive remaining time has been seen, so a
                // timer that is already at or below zero does not fire it.
                if (sourceTimer.Running && !sourceTimer.Paused) 
                {
                    if (sourceTimer.Current.TotalSeconds > 0)
                    {
                        timerRunning = true;
                    }
                }
                
                // This branch runs on every frame the timer is paused or stopped, so Reset,
                // TimerStopped and timerInstance.Expired repeat each frame. A running timer at
                // exactly 0 does not enter here until it goes negative, is paused or stops.
                if (sourceTimer.Paused || !sourceTimer.Running || (sourceTimer.Current.TotalSeconds < 0))
                {
                    _config.Reset();
                    // Passes true only when no time remains. Pausing with 12 seconds left reports
                    // false and never triggers the expiry action.
                    TimerStopped(sourceTimer.Current.TotalSeconds <= 0);
                }
            }
            
            if (timerInstance != null)
            {
                timerInstance.ShowDebug = ShowDebug;
            }
        }

        private void updateActiveTimer(Timer timer)
        {
            var currentTimeInSeconds = timer.Current.TotalSeconds;

            // Activation is checked first. Once Active is set, later frames fall to the else
            // branch. Example with ActiveAt 10 and ShowAt 30: at 25 s the timer is shown, at 10 s
            // it is activated, and afterwards nothing fires unless the time rises above 30 s,
            // which hides it.
            if (currentTimeInSeconds <= _config.ActiveAt && !_config.Active)
            {
                _config.Active = true;
                // The (int) cast drops any fraction of ActiveAt, so 10.9 becomes 10.
                TimerActivate((int)_config.ActiveAt);
            }
            else 
            {
                if (currentTimeInSeconds <= _config.ShowAt && !_config.Shown)
                {
                    _config.Shown = true;
                    TimerShow();
                }
                else if (_config.Shown && currentTimeInSeconds > _config.ShowAt)
                {
                    _config.Shown = false;
                    TimerHide();
                }
            }
        }

        /*
            Properties for Editor accessible variables
        */
        private bool ShowDebugText {
            set {this.ShowDebug = value;}
            get {return this.ShowDebug; }
        }

        /*
            Events for different timer state changes.
        */

        public void TimerCreated(Timer timer)
        {
            if (timerInstance == null)
            {
                this.sourceTimer = timer;
                timerInstance = GameObjectUtil.Instantiate(this.TimerPrefab, this.transform);
                timerInstance.ShowDebug = this.ShowDebug;
            }
            timerInstance.Model = timer;
        }

        public void TimerStopped(bool expired)
        {
            // Clearing timerRunning makes the action fire a single time even though TimerStopped
            // repeats every frame while the timer stays stopped.
            if (timerRunning && expired && TimerExpiredAction != null)
            {
                this.timerRunning = false;
                this.TimerExpiredAction.Invoke();
            }
            if (timerInstance != null)
            {
                timerInstance.Expired();
            }
        }

        public void TimerShow()
        {
            if (timerInstance != null)
            {
                timerInstance.ShowTimer();
            }
        }

        public void TimerHide()
        {
            if (timerInstance != null)
            {
                timerInstance.HideTimer();
            }
        }

        public void TimerActivate(int timeLeft)
        {
            if (timerInstance != null)
            {
                timerInstance.ActivateTimer(timeLeft);
            }
        }

        public void TimerEvent (string eventName)
        {
            Debug.Log(string.Format("TimerEvent {0} for {1}", eventName, this.TimerName));
        }

        /// <summary>
        /// Matches any TimerRenderer with the same TimerName and Type; GetHashCode XORs the same
        /// two fields so hashing agrees with this.
        /// </summary>
        public override bool Equals(object o) {
            TimerRenderer other = o as TimerRenderer;

            return (other != null && other.TimerName.Equals(TimerName) && other.Type.Equals(Type));
        }

        public override int GetHashCode() {
            return this.TimerName.GetHashCode() ^ this.Type.GetHashCode();
        }

        /// <summary>
        /// Orders by TimerName using String.CompareTo, which is culture-sensitive. Equal names are
        /// then ordered by Type, so two renderers named "turn" are ordered by their enum values.
        /// </summary>
        public int CompareTo(ITimerReceiver other)
        {
            int result = this.TimerName.CompareTo(other.TimerName);
            if (result == 0)
            {
                result = this.Type.CompareTo(other.Type);
            }
            return result;
        }
    }
}
