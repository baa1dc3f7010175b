/*
 * Editor-only trigger for the zoom-and-regenerate command. Start destroys the object outside the
 * editor, and ticking runIt runs ZoomAndRegenerateCommand once for player 1's first field card,
 * then clears the flag.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using phoenix.eventTriggers.clientActions;
using phoenix.eventTriggers.commands;
using System.Linq;
using UnityEngine;

namespace phoenix.match.examples
{
    public class ExampleZoomTutorialTester : MonoBehaviour
    {
        public bool runIt;

        private void Start()
        {
            if (!Application.isEditor)
            {
                Destroy(gameObject);
            }
        }

        void Update()
        {
            if (runIt)
            {
                runIt = false;
                // First() throws if player 1's field is empty.
                EntityComponent card = Finder.FindOrThrow<AnimationMatchData>().Entities.Player1.Field.Children.First();
                CommandUtil.Execute(
                    new ZoomAndRegenerateCommand(
                        new ZoomAndRegenerate(card.EntityID)
                        ));
            }
        }
    }
}
