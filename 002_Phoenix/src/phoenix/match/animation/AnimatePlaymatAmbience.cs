/*
 * Watches the playmat entity's ambience string attribute and, each time it changes, destroys the
 * ambience objects spawned before and instantiates the prefab of every mapping whose type equals
 * the new value. The model is bound in Start, after base.Start runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.attributes;
using UnityEngine;
using phoenix.attributes;
using phoenix.match.data;
using phoenix.util;

namespace phoenix.match.animation {
    /// <summary>
    /// A view which plays ambience animations / particles.
    /// </summary>
    public class AnimatePlaymatAmbience : VersionedView<IAttribute<string>> {
        [SerializeField, Tooltip("Mappings between ambience types and prefabs.")]
        AmbienceData[] ambienceData = new AmbienceData[0];

        [Serializable]
        public struct AmbienceData {
            public string AmbienceType;
            public GameObject Prefab;
        }

        readonly List<GameObject> ambienceInstances = new List<GameObject>();

        protected override void Start() {
            base.Start();
            Model = Finder.FindOrThrow<AnimationMatchData>().Entities.Playmat.GetAttribute<string>(PhoenixAttributes.PlaymatAmbience);
        }

        protected override void dirtyUpdate() {

            // Clearing first means an empty or unmatched value leaves no ambience; several
            // mappings for one type each spawn a prefab.
            ambienceInstances.ForEach(Destroy);
            ambienceInstances.Clear();

            if (!string.IsNullOrEmpty(Model.Value)) {
                ambienceData.Where(a => a.AmbienceType == Model.Value).ForEach(a => {
                    // Passing true keeps the prefab's world-space position, rotation and scale
                    // when it is parented under this object.
                    ambienceInstances.Add(Instantiate(a.Prefab, transform, true));
                });
            }
        }
    }
}
