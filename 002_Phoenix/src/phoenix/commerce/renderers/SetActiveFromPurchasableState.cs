/*
 * Toggles two object lists according to whether an item is affordable and not yet owned. Both
 * validators must be on the same GameObject and are fetched in Start. Each frame the cached
 * results are compared and everything is recomputed on any change.
 */
using solnerex.core;
using phoenix.data.Shop;
using UnityEngine;

namespace phoenix.commerce.renderers
{
    [RequireComponent(typeof(AffordableValidator))]
    [RequireComponent(typeof(ArchetypeUnownedValidator))]
    public class SetActiveFromPurchasableState : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] itemsActiveOnCanPurchase;
        [SerializeField]
        private GameObject[] itemsInactiveOnCanPurchase;
        
        private AffordableValidator affordableValidator;
        private ArchetypeUnownedValidator archetypeUnownedValidator;
        private bool cachedAffordable = false;
        private bool cachedUnowned = false;

        private void Start()
        {
            affordableValidator = GetComponent<AffordableValidator>();
            archetypeUnownedValidator = GetComponent<ArchetypeUnownedValidator>();
            updateActiveForObjects();
        }

        private void Update()
        {
            if (cachedAffordable != affordableValidator.Validate())
            {
                updateActiveForObjects();
            }
            // If both values change in one frame the update runs twice, which gives the same final
            // state.
            if (cachedUnowned != archetypeUnownedValidator.Validate())
            {
                updateActiveForObjects();
            }
        }

        private void updateActiveForObjects()
        {
            cachedAffordable = affordableValidator.Validate();
            cachedUnowned = archetypeUnownedValidator.Validate();
            // For example, affordable but already owned gives false, so the "can purchase" items
            // hide and the other list shows.
            bool itemActive = cachedAffordable && cachedUnowned;
            foreach (GameObject go in itemsActiveOnCanPurchase)
            {
                go.SetActive(itemActive);
            }
            foreach (GameObject go in itemsInactiveOnCanPurchase)
            {
                go.SetActive(!itemActive);
            }
        }
    }
}
