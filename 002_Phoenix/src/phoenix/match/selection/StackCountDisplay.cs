/*
 * Shows a count badge over entities while they are visible. Callers register positive counts with
 * Add and set the badge parent with SetParent. On each updateCards pass, a badge prefab is
 * instantiated for every visible registered entity and positioned from its visibility transform. A
 * badge whose entity is hidden is destroyed, while its count is kept so it reappears when the
 * entity is shown again.
 */
using solnerex.core.data.composition;
using solnerex.core.match;
using System.Collections.Generic;
using UnityEngine;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.match.selection;
using phoenix.selection.node;

namespace phoenix.match.selection
{
    public sealed class StackCountDisplay : RenderRequester
    {
        [SerializeField]
        private GameObject stackPrefab;

        private Transform stackParent;

        /// <summary>
        /// Live badge objects per entity; this class owns them and destroys them in Clear or when
        /// the entity becomes hidden.
        /// </summary>
        private readonly Dictionary<EntityComponent, GameObject> renderInstances = new Dictionary<EntityComponent, GameObject>();
        private readonly Dictionary<EntityComponent, int> stacksToRender = new Dictionary<EntityComponent, int>(); 
        public override int Layer { get { return 256; } }
        
        public void Add(EntityComponent entity, int count)
        {
            // Zero or negative counts are ignored, and a repeated Add for the same entity
            // overwrites its count.
            if(count > 0)
                stacksToRender[entity] = count;
        }

        /// <summary>
        /// Destroys every badge and forgets all counts, so nothing is shown until Add is called
        /// again.
        /// </summary>
        public void Clear()
        {
            foreach(var kvp in renderInstances)
                Destroy(kvp.Value);
            renderInstances.Clear();
            stacksToRender.Clear();
        }

        /// <summary>
        /// Affects only badges created after this call, because existing instances are not
        /// reparented.
        /// </summary>
        public void SetParent(Transform parent)
        {
            stackParent = parent;
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            foreach(KeyValuePair<EntityComponent, int> kvp in stacksToRender)
            {
                VisibilityConfiguration configuration = getConfig(cards, kvp.Key);
                VisibilityConfiguration localConfig = configuration;
                if(localConfig.Show)
                {
                    GameObject renderInstance;
                    if(!renderInstances.TryGetValue(kvp.Key, out renderInstance))
                    {
                        renderInstance = (GameObject)GameObject.Instantiate(stackPrefab);
                        // The count text is written only when the badge is created. A new count
                        // for an entity that already has a badge appears only after Clear or after
                        // the entity is hidden and shown again.
                        renderInstance.GetComponentInChildren<FreeTypePluginTextArea>().Text = kvp.Value.ToString();
                        renderInstance.transform.SetParent(stackParent);
                        renderInstances.Add(kvp.Key, renderInstance);
                    }
                    // The transform is reapplied on every pass, so a badge follows its entity
                    // while it stays visible.
                    localConfig.Transform.ApplyToTransform(renderInstance.transform);
                }
                else
                {
                    GameObject renderInstance;
                    if(renderInstances.TryGetValue(kvp.Key, out renderInstance))
                    {
                        renderInstances.Remove(kvp.Key);
                        Destroy(renderInstance);
                    }
                }
            }
        }
    }
}
