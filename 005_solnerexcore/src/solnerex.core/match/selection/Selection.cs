using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.match.selection.messages;
using UnityEngine;

namespace solnerex.core.match.selection
{
    /// The choice the server offers the player now, from the offer's message until the offer ends.
    public class Selection : MonoBehaviour
    {
        private readonly List<KeyValuePair<Type, Delegate>> responders = new List<KeyValuePair<Type, Delegate>>();
        private ISelectionNodeFactory factory = new SelectionNodeFactory();
        private ISelectionNode currentChoice;

        public SelectionMessage OfferMessage { get; private set; }

        /// The root node built from the offer's message, set by whoever builds the offer's nodes; null when no offer stands.
        public ISelectionRoot CurrentOffer { get; set; }

        /// The node of the offer the player is answering now, or null; each new one is handed to the responders of its kind.
        public ISelectionNode CurrentChoice
        {
            get { return currentChoice; }
            set
            {
                currentChoice = value;
                if (value == null)
                {
                    return;
                }
                foreach (var responder in responders.Where(r => r.Key.IsInstanceOfType(value)).ToList())
                {
                    if (currentChoice == value)
                    {
                        responder.Value.DynamicInvoke(value);
                    }
                }
            }
        }

        public static Selection Get()
        {
            return Finder.FindOrThrow<Selection>();
        }

        /// Has the game's factory build the nodes of the offers from now on.
        public void OverrideFactory(ISelectionNodeFactory factory)
        {
            this.factory = factory;
        }

        /// Calls the responder with each choice of its kind the player comes to.
        public void RegisterResponder<T>(Action<T> responder)
        {
            responders.Add(new KeyValuePair<Type, Delegate>(typeof(T), responder));
        }

        public void UnregisterResponder<T>(Action<T> responder)
        {
            responders.RemoveAll(r => r.Key == typeof(T) && Equals(r.Value, responder));
        }

        /// Puts the offer before the player: its root, built by the factory, is the current choice.
        public void BeginOffer(SelectionMessage message)
        {
            OfferMessage = message;
            var root = factory.GetSelection(message);
            if (root != null)
            {
                CurrentOffer = root;
                CurrentChoice = root;
            }
        }

        public void EndOffer()
        {
            OfferMessage = null;
            CurrentOffer = null;
            CurrentChoice = null;
        }
    }
}
