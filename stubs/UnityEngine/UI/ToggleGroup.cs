// Stand-in for UnityEngine.UI.ToggleGroup: keeps at most one of its toggles on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void register(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        internal void unregister(Toggle toggle) { toggles.Remove(toggle); }
        internal bool onlyOneOn(Toggle toggle) { return toggle.isOn && toggles.Count(t => t.isOn) == 1; }

        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

        /// <summary>
        /// Unity throws ArgumentException when the toggle is not in this group; this stub skips
        /// that check and turns the others off.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (var other in toggles.ToArray())
            {
                if (other == toggle) continue;
                if (sendCallback) other.isOn = false;
                else other.SetIsOnWithoutNotify(false);
            }
        }

        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }
}
