/*
 * Builds the open-packs carousel from the OpenPackModel found at Start. It creates one prefab
 * instance per product whose set has owned packs, giving each its product composition plus a
 * CountData holding the owned count. It then initializes each item's HandlePackInput with its
 * index, passes the items' bounds to the layout and picks the starting selection.
 * PositionPackItems and SetPackOpenAnimatorControllerFromProductSet read PackItems by layout
 * index. Items are created only during Start; later model changes only update their counts.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.layout;
using UnityEngine;
using solnerex.core;
using solnerex.core.data.composition;

namespace phoenix.commerce.openPackDisplay
{
    public class InstantiatePackItems : VersionedView<OpenPackModel>
    {
        public List<GameObject> PackItems { get; private set; }

        [SerializeField]
        private OpenPackPrefab[] packPrefabs;
        [SerializeField]
        private ContextAndDepthArcLayoutArea layout;
        [SerializeField]
        private PositionPackItems packItemPositioner;
        [SerializeField]
        private OpenPacksController openPacksController;
        [SerializeField]
        private CreateAndSetAnimatedPack animatedPackCreator;

        /// <summary>
        /// Keyed by set number; Dictionary.Add throws if packPrefabs repeats a set number.
        /// </summary>
        private Dictionary<int, GameObject> setNumberToPrefabLookup = new Dictionary<int, GameObject>();

        protected override void Start()
        {
            base.Start();

            Model = Finder.FindOrThrow<OpenPackModel>();
            createPrefabLookup();

            setupPackItemList();
        }

        private void createPrefabLookup()
        {
            foreach (OpenPackPrefab item in packPrefabs)
            {
                setNumberToPrefabLookup.Add(item.SetNumber, item.Prefab);
            }
        }

        private void setupPackItemList()
        {
            List<DataComposition> packComposition = new List<DataComposition>();

            PackItems = new List<GameObject>();

            foreach (ProductData productData in Model.NonWeightedPacks)
            {
                packComposition.Add(productData.Composition);
            }

            // Sorted ascending by StandardProductSortOrder, so item index follows that order.
            packComposition.Sort(sortPacks);

            List<Bounds> packItemBounds = new List<Bounds>();

            for (int i = 0; i < packComposition.Count; i++)
            {
                createAndAddPackItem(packComposition[i], packItemBounds);
            }

            // With nothing owned, one item is still shown: the last sorted composition whose set
            // can be opened, created with a zero count. First throws if no composition qualifies.
            if (PackItems.Count == 0)
            {
                createAndAddPackItem(
                    packComposition.ReversedOrder().First(a => openPacksController.CanOpenPackFromSet(a.GetOne<ProductData>().SetNumber)),
                    packItemBounds,
                    true //Instantiate regardless of count
                );
            }

            // Each index is the item's position in PackItems, which matches the order of the
            // bounds passed to the layout.
            for (int i = 0; i < PackItems.Count; i++)
            {
                GameObject packItem = PackItems[i];
                HandlePackInput packInput = packItem.GetComponent<HandlePackInput>();
                packInput.Initialize(i, packItemPositioner, openPacksController, layout, animatedPackCreator);
            }

            layout.SetItems(packItemBounds);

            // Selects the highest index whose set can be opened, or 0 if none can. Example:
            // openable flags [yes, no, yes, no] give index 2.
            int indexToSelect = 0;
            for (int i = PackItems.Count - 1; i >= 0; i--)
            {
                ProductData packItemData = PackItems[i].GetComponent<SubscriptionProvider>().Data.GetOne<ProductData>();
                if (openPacksController.CanOpenPackFromSet(packItemData.SetNumber))
                {
                    indexToSelect = i;
                    break;
                }
            }
            layout.SelectedIndex = indexToSelect;
        }

        private void createAndAddPackItem(DataComposition packItemData, List<Bounds> packItemBounds,bool addWithNoneOwned = false)
        {
            int setNumber = packItemData.GetOne<ProductData>().SetNumber;
            int setCount = Model.GetOwnedCountForSetNumber(setNumber);
            // Items with no owned packs are skipped unless addWithNoneOwned forces them. Bounds
            // and items are added together, so both lists stay the same length.
            if (setCount > 0 || addWithNoneOwned)
            {
                GameObject packItem = createPackItem(packItemData, setNumber, setCount);
                packItemBounds.Add(packItem.GetComponent<MonoBounds>());
                PackItems.Add(packItem);
            }
        }

        protected override void dirtyUpdate()
        {
            updatePackCounts();
        }

        /// <summary>
        /// Brings each item's CountData in line with the model's owned count for its set, calling
        /// SetCount only when the value differs.
        /// </summary>
        private void updatePackCounts()
        {
            foreach (GameObject packItem in PackItems)
            {
                SubscriptionProvider provider = packItem.GetComponent<SubscriptionProvider>();
                CountData count = provider.Data.GetOne<CountData>();
                ProductData productData = provider.Data.GetOne<ProductData>();
                int setCount = Model.GetOwnedCountForSetNumber(productData.SetNumber);
                if (count.Count != setCount)
                {
                    count.SetCount(setCount);
                }
            }
        }

        private GameObject createPackItem(DataComposition packItemData, int setNumber, int ownedCount)
        {
            GameObject packPrefab = getPackPrefab(setNumber);

            GameObject packItem = GameObjectUtil.Instantiate(packPrefab, transform);

            SubscriptionProvider packItemProvider = packItem.GetComponent<SubscriptionProvider>();
            // The passed composition becomes the provider's data and then gains the CountData that
            // HandlePackInput reads for ownership.
            packItemProvider.Data = packItemData;
            packItemProvider.Data.Add(new CountData(ownedCount));

            packItem.SetActive(true);

            return packItem;
        }

        private static int sortPacks(DataComposition x, DataComposition y)
        {
            ProductData first = x.GetOne<ProductData>();
            ProductData second = y.GetOne<ProductData>();
            return first.StandardProductSortOrder.CompareTo(second.StandardProductSortOrder);
        }

        private GameObject getPackPrefab(int setNumber)
        {
            GameObject packPrefab;
            setNumberToPrefabLookup.TryGetValue(setNumber, out packPrefab);

            // Sets without an entry fall back to the first configured prefab, so packPrefabs must
            // not be empty.
            if(packPrefab == null)
            {
                packPrefab = setNumberToPrefabLookup[packPrefabs[0].SetNumber];
            }
            return packPrefab;
        }
    }
}
