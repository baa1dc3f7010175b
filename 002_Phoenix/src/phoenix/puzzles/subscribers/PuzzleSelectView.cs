/*
 * Drives a two-level puzzle picker: a paged list of categories and, once a category is selected, a
 * paged list of that category's puzzle nodes. Only one of the two area roots is active at a time.
 * modelChanged picks starting pages for both lists and fills them, while dirtyUpdate reacts only
 * when the selected category reference changes. Paging and category selection run as coroutines
 * that wait for an optional blocking animation before changing indices and refreshing. The
 * category list comes from the PuzzleProvider found in start.
 */
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.layout.itemlist;
using solnerex.core.settings.playerPrefs.definitions;
using phoenix.animation;
using phoenix.campaign;
using phoenix.preferences;
using phoenix.puzzles.data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.puzzles.subscribers
{
    public class PuzzleSelectView : VersionedSubscriber<PuzzleSelectModel>
    {
        /// <summary>
        /// Inspector settings for one paged list; the category and node lists share this shape so
        /// updateSelectionArea and changePage can serve either.
        /// </summary>
        [Serializable]
        public class SelectionArea
        {
            [SerializeField]
            [Tooltip("The root object for the selection area.")]
            public GameObject Root;

            [SerializeField]
            [Tooltip("The item data list for populating the actual selectable instances.")]
            public ItemList ItemList;

            [SerializeField]
            [Tooltip("The number of items to show on a page.")]
            public int PageItemCount;

            [SerializeField]
            [Tooltip("The GameObject for incrementing the item page.")]
            public GameObject IncrementPageButton;

            [SerializeField]
            [Tooltip("The GameObject for decrementing the item page.")]
            public GameObject DecrementPageButton;

            [SerializeField]
            [Tooltip("The triggered blocking animation for transitioning pages in this selection area.")]
            public TriggeredBlockingAnimation PagingAnimation;

            [SerializeField]
            [Tooltip("The triggered blocking animation for turning this object off.")]
            public TriggeredBlockingAnimation OutroAnimation;
        }

        [SerializeField]
        [Tooltip("The category selection area.")]
        private SelectionArea categorySelectionArea = new SelectionArea();

        [SerializeField]
        [Tooltip("The node selection area.")]
        private SelectionArea nodeSelectionArea = new SelectionArea();

        /// <summary>
        /// Rounds up so a partial last page counts: 7 categories at 3 per page give ceil(2.33) = 3
        /// pages.
        /// </summary>
        private int categoryPageCount
        {
            get
            {
                return Mathf.CeilToInt((float)model.CategoryCount / (float)categorySelectionArea.PageItemCount);
            }
        }

        /// <summary>
        /// Zero when no category is selected, which keeps the node increment button hidden;
        /// otherwise rounded up the same way as categoryPageCount.
        /// </summary>
        private int nodePageCount
        {
            get
            {
                if (model.SelectedCategory == null)
                {
                    return 0;
                }

                var nodes = model.SelectedCategory.GetOne<PuzzleNodesData>().GetAllNodes();
                var nodeCount = nodes.Count();

                return Mathf.CeilToInt((float)nodeCount / (float)nodeSelectionArea.PageItemCount);
            }
        }

        /// <summary>
        /// Zero-based page indices; the paging methods clamp them to 0 through pageCount - 1, with
        /// an upper bound of 0 when there are no pages.
        /// </summary>
        private int currentCategoryPageIndex;
        private int currentNodePageIndex;
        /// <summary>
        /// The category last applied by updateForSelectedCategory, compared by reference. It starts
        /// null, so while nothing is selected the first check changes nothing and the area roots
        /// keep their scene-set active state.
        /// </summary>
        private DataComposition cachedSelectedCategory;
        private PuzzleProvider puzzleProvider;

        protected override void start()
        {
            base.start();
            puzzleProvider = Finder.FindOrThrow<PuzzleProvider>();
            currentCategoryPageIndex = 0;
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            // Starting pages are set before the areas are filled, so the first render already
            // shows the selected category's page and the node page chosen by getStartingNodePage.
            currentCategoryPageIndex = getStartingCategoryPage();
            currentNodePageIndex = getStartingNodePage();
            updateCategorySelectionArea();
            updateForSelectedCategory();
        }

        protected override void dirtyUpdate()
        {
            // Only the category selection is checked here; a change of the selected puzzle alone
            // causes no refill.
            updateForSelectedCategory();
        }

        public void IncrementCategoryPage()
        {
            // Clamping keeps repeated clicks in range: with 3 pages, index 2 + 1 stays 2. Max(0,
            // ...) stops the upper bound going negative when there are no pages.
            StartCoroutine(changePage(categorySelectionArea, () => currentCategoryPageIndex = Mathf.Clamp(currentCategoryPageIndex + 1, 0, Mathf.Max(0, categoryPageCount - 1)), updateCategorySelectionArea));
        }

        public void DecrementCategoryPage()
        {
            StartCoroutine(changePage(categorySelectionArea, () => currentCategoryPageIndex = Mathf.Clamp(currentCategoryPageIndex - 1, 0, Mathf.Max(0, categoryPageCount - 1)), updateCategorySelectionArea));
        }

        public void IncrementNodePage()
        {
            StartCoroutine(changePage(nodeSelectionArea, () => currentNodePageIndex = Mathf.Clamp(currentNodePageIndex + 1, 0, Mathf.Max(0, nodePageCount - 1)), updateNodeSelectionArea));
        }

        public void DecrementNodePage()
        {
            StartCoroutine(changePage(nodeSelectionArea, () => currentNodePageIndex = Mathf.Clamp(currentNodePageIndex - 1, 0, Mathf.Max(0, nodePageCount - 1)), updateNodeSelectionArea));
        }

        /// <summary>
        /// Runs as a coroutine so the model changes only after the outgoing area's outro animation
        /// finishes.
        /// </summary>
        public void SelectCategory(DataComposition category)
        {
            StartCoroutine(selectCategory(category));
        }

        /// <summary>
        /// The node list is refilled before the roots are toggled, so the node area holds the new
        /// category's items when it becomes active. The category area shows only when nothing is
        /// selected.
        /// </summary>
        private void updateForSelectedCategory()
        {
            if (model.SelectedCategory == cachedSelectedCategory)
            {
                return;
            }

            updateNodeSelectionArea();
            categorySelectionArea.Root.SetActive(model.SelectedCategory == null);
            nodeSelectionArea.Root.SetActive(model.SelectedCategory != null);

            cachedSelectedCategory = model.SelectedCategory;
        }

        private void updateCategorySelectionArea()
        {
            // Sorted by product sort order; getStartingCategoryPage uses the same ordering so its
            // page index matches this list.
            var orderedData = puzzleProvider.All.Values.OrderBy(a => a.GetOne<ProductData>().StandardProductSortOrder).ToList();
            updateSelectionArea(categorySelectionArea, orderedData, currentCategoryPageIndex, categoryPageCount);
        }

        private void updateNodeSelectionArea()
        {
            // With no category, an empty list clears the node ItemList.
            var nodes = model.SelectedCategory != null ? model.SelectedCategory.GetOne<PuzzleNodesData>().GetAllNodes().ToList() : new List<DataComposition>();
            updateSelectionArea(nodeSelectionArea, nodes, currentNodePageIndex, nodePageCount);
        }

        /// <summary>
        /// An outro plays only when moving between the two areas: the category area's outro when
        /// going from none to a category, and the node area's outro when clearing. Switching
        /// straight from one category to another, or from null to null, applies at once.
        /// </summary>
        private IEnumerator selectCategory(DataComposition category)
        {
            TriggeredBlockingAnimation outroAnimation = null;

            if (Model.SelectedCategory == null && category != null)
            {
                outroAnimation = categorySelectionArea.OutroAnimation;
            }
            else if (Model.SelectedCategory != null && category == null)
            {
                outroAnimation = nodeSelectionArea.OutroAnimation;
            }

            if (outroAnimation != null)
            {
                outroAnimation.Trigger();
                while (outroAnimation.Blocking)
                {
                    yield return null;
                }
            }

            Model.SelectCategory(category);
            // Set after the model update so getStartingNodePage reads the newly selected category.
            currentNodePageIndex = getStartingNodePage();
        }
        
        /// <summary>
        /// Copies one page of dataList into the ItemList: with 4 per page and pageIndex 2, items 8
        /// to 11, or fewer if the list ends sooner. The increment button shows only when a later
        /// page exists, and the decrement button only past the first page.
        /// </summary>
        private static void updateSelectionArea(SelectionArea selectionArea, IList<DataComposition> dataList, int pageIndex, int pageCount)
        {
            var startItemIndex = selectionArea.PageItemCount * pageIndex;
            var endItemIndex = startItemIndex + selectionArea.PageItemCount;

            selectionArea.ItemList.Data.Clear();

            for (int i = startItemIndex; i < endItemIndex && i < dataList.Count; ++i)
            {
                selectionArea.ItemList.Data.Add(dataList[i]);
            }

            selectionArea.IncrementPageButton.SetActive(pageIndex < pageCount - 1);
            selectionArea.DecrementPageButton.SetActive(pageIndex > 0);
        }

        /// <summary>
        /// Waits while the paging animation blocks, then applies the index change and the refill,
        /// so new items appear after the transition; with no animation it finishes in its first
        /// step.
        /// </summary>
        private static IEnumerator changePage(SelectionArea selectionArea, Action setPageIndex, Action updateSelectionArea)
        {
            if (selectionArea.PagingAnimation != null)
            {
                selectionArea.PagingAnimation.Trigger();
                while (selectionArea.PagingAnimation.Blocking)
                {
                    yield return null;
                }
            }

            setPageIndex();
            updateSelectionArea();
        }

        /// <summary>
        /// Finds the page holding the selected category: index 7 at 3 per page gives page 2. A
        /// category missing from the list gets IndexOf -1, which falls to page 0.
        /// </summary>
        private int getStartingCategoryPage()
        {
            var index = 0;
            if (model.SelectedCategory != null)
            {
                index = puzzleProvider.All.Values.OrderBy(a => a.GetOne<ProductData>().StandardProductSortOrder).ToList().IndexOf(model.SelectedCategory);
            }

            return index > 0 ? index / categorySelectionArea.PageItemCount : 0;
        }

        /// <summary>
        /// Chooses the node to open on, in priority order. First comes the first completed node
        /// whose completion is not recorded as seen. Next is the selected puzzle, if it belongs to
        /// this category. Last is the first incomplete node.
        /// </summary>
        private int getStartingNodePage()
        {
            var index = 0; // Show the beginning of the node list.

            if (Model.SelectedCategory != null)
            {
                // Seen completions are kept as one string of node identifiers joined by '|',
                // matched against each node's Node value as a string.
                var seenCompletions = new HashSet<string>(((PrefDefinition<string>)Prefs.Instance.SeenPuzzleCompletions).Get().Get().Split('|'));
                var nodes = Model.SelectedCategory.GetOne<PuzzleNodesData>().GetAllNodes().ToList();
                var firstUnseenCompleteNode = nodes.Where(x => x.GetOne<IsCompleteData>().IsComplete)
                                                  .Where(x => !seenCompletions.Contains(x.GetOne<NodeData>().Node.ToString()))
                                                  .FirstOrDefault();
                if (firstUnseenCompleteNode != null)
                {
                    index = nodes.IndexOf(firstUnseenCompleteNode);
                    // When that unseen node sits in the last slot of its page, it is also
                    // selected: with 4 per page, index 7 qualifies because 7 % 4 == 3.
                    if ((index % nodeSelectionArea.PageItemCount) == nodeSelectionArea.PageItemCount - 1)
                    {
                        Model.SelectPuzzle(firstUnseenCompleteNode);
                    }
                }
				else if (Model.SelectedPuzzle != null && nodes.Contains(Model.SelectedPuzzle)) // center on the selected puzzle if there is one
				{
					index = nodes.FindIndex(x => x == Model.SelectedPuzzle);
				}
				else
				{
					// FindIndex returns -1 when every node is complete, which the check below
					// turns into page 0.
					index = nodes.FindIndex(x => !x.GetOne<IsCompleteData>().IsComplete); // start on the first incomplete node.
				}
            }

            // Integer division maps the index to its page: index 9 at 4 per page is page 2.
            var page = 0;
            if (index > 0)
            {
                page = index / nodeSelectionArea.PageItemCount;
            }

            return page;
        }
    }
}
