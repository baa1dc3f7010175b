/*
 * Loads tip definitions from a JSON asset and finds the game's registry and comparer by scanning
 * the loaded assemblies; each Raise records the event, holds the seen data only while it checks,
 * and shows at most one tip, never one whose id this component has already shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.tips.data;
using UnityEngine;

namespace solnerex.core.tips.behaviours
{
    /// The scene's tips: loads them, and when the game raises a named event (with what the player sees), asks the
    /// game's registry for each unshown tip's resolver and shows the first tip met in the tip dialog.
    public class TipProvider : MonoBehaviour
    {
        [SerializeField]
        TextAsset tipDefinitions;

        [SerializeField]
        SubscriptionProvider tipDialog;

        public List<TipData> tipDataCollection = new List<TipData>();

        /// <summary>
        /// Grows with every event name and is never cleared here.
        /// </summary>
        readonly HashSet<string> namedTipsRaised = new HashSet<string>();
        /// <summary>
        /// Holds data only during a Raise call and is emptied in its finally block.
        /// </summary>
        readonly List<DataComposition> raisedData = new List<DataComposition>();
        readonly HashSet<string> shownTips = new HashSet<string>();

        ITipRegistry registry;
        ITipAttributeComparer comparer;

        /// The named events raised so far.
        public ICollection<string> NamedTipsRaised { get { return namedTipsRaised; } }

        /// What the player sees, raised with the event being resolved.
        public IEnumerable<DataComposition> RaisedData { get { return raisedData; } }

        /// The last tip met, if any.
        public TipData CurrentTip { get; private set; }

        void Awake()
        {
            // Null when no loaded type fits; a null registry leaves every tip unmet.
            registry = createGameImplementation<ITipRegistry>();
            comparer = createGameImplementation<ITipAttributeComparer>();
            if (tipDefinitions != null)
            {
                tipDataCollection.AddRange(JsonFx.Json.JsonReader.Deserialize<TipData[]>(tipDefinitions.text));
            }
            // Tips set in the inspector also get the comparer, since this runs after the JSON tips
            // are added.
            foreach (var tip in tipDataCollection)
            {
                tip.Comparer = comparer;
            }
        }

        public void Raise(string name, params DataComposition[] seen)
        {
            namedTipsRaised.Add(name);
            raisedData.AddRange(seen);
            try
            {
                // List order decides: the first unshown tip whose resolver is met wins.
                var met = tipDataCollection.FirstOrDefault(tip => !shownTips.Contains(tip.ID) && isMet(tip));
                if (met != null)
                {
                    show(met);
                }
            }
            finally
            {
                // Cleared even when a resolver throws, so seen data never carries into the next
                // Raise.
                raisedData.Clear();
            }
        }

        bool isMet(TipData tip)
        {
            Func<tips.resolvers.ITipResolver> generator;
            if (registry == null || tip.TipEvent == null || tip.TipEvent.Name == null || !registry.Generators.TryGetValue(tip.TipEvent.Name, out generator))
            {
                return false;
            }
            // A fresh resolver is made for every check and given the tip before Met is asked.
            var resolver = generator();
            resolver.Data = tip;
            return resolver.Met();
        }

        void show(TipData tip)
        {
            shownTips.Add(tip.ID);
            CurrentTip = tip;
            if (tipDialog != null)
            {
                tipDialog.Data = new DataComposition(tip.Clone());
                tipDialog.gameObject.SetActive(true);
            }
        }

        static T createGameImplementation<T>() where T : class
        {
            // Only concrete classes with a public parameterless constructor qualify, and types
            // that fail to load are skipped instead of aborting the scan; when several fit,
            // assembly and type order picks one.
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null);
            return type != null ? (T)Activator.CreateInstance(type) : null;
        }
    }
}
