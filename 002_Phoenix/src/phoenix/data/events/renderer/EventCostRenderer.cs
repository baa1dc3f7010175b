/*
 * Shows the entry cost of the current event on a text component. It picks the queue from the
 * event's game mode, asks the event data for the cost of the configured button mode on that queue,
 * and shows the number, or a localized free label when the cost is 0 or less.
 */
using phoenix.enums;
using phoenix.data.events.UI;
using UnityEngine.UI;
using solnerex.core;

namespace phoenix.data.events.renderer
{
    public sealed class EventCostRenderer : VersionedSubscriber<DraftEventData>
    {
        [UnityEngine.SerializeField]
        private EventButtonMode Mode;
        private QueueName QueueType;
        private EventData eventData;

        protected override void start()
        {
            Finder.TryFind<EventData>(out eventData);
        }

        protected override void dirtyUpdate()
        {
            // Gauntlet and Forge map to the single-player queue and Draft to one-versus-one; any
            // other mode keeps the queue from the previous update.
            switch (eventData.GameMode)
            {
                case GameModes.Gauntlet:
                    QueueType = QueueName.PhoenixSinglePlayer;
                    break;
                case GameModes.Forge:
                    QueueType = QueueName.PhoenixSinglePlayer;
                    break;
                case GameModes.Draft:
                    QueueType = QueueName.PhoenixOneVsOne;
                    break;
            }

            int cost = eventData.GetCost(Mode, QueueType);
            setText = cost > 0 ? cost.ToString() : L.LT("event.currency.free");
        }

        private string setText
        {
            set
            {
                Text bao = GetComponent<Text>();

                if (bao != null)
                {
                    bao.text = value;
                }
                else
                {
                    GetComponent<FreeTypePluginTextArea>().Text = value;
                }
            }
        }
    }
}
