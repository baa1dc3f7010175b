/*
 * Positions the render configurations of a deck list's items from its layout. updateCards first
 * refreshes the layout configuration, then for each of the first min(item count,
 * DeckListDisplayLimit) items sets its transform from the matching layout transform, parents it to
 * the list, and shows it only if calculateVisibleItems found it inside the VisibleArea. The
 * visible area is looked up on enable and dropped on disable, and with none every counted item is
 * visible.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.rendererManagement;
using UnityEngine;
using solnerex.core.rendererManagement.configData;
using solnerex.core.layout.bounds;
using System.Collections;
using phoenix.renderer.configData;

namespace solnerex.core.layout.itemlist
{
	[RequireComponent(typeof(LayoutBounds))]
	public sealed class DeckListAnimator : RenderRequester
	{
		private ItemList list;
		private LayoutBounds bounds; 
		public int DeckListDisplayLimit;
        VisibleArea VisibleArea;

        readonly HashSet<int> visibleIndicies = new HashSet<int>();

		public override int Layer { get { return 0; } } 

		private ILayoutConfiguration Configuration { get; set; }

		protected override void awake()
		{
			list = GetComponent<ItemList>();
			bounds = GetComponent<LayoutBounds>();
			Configuration = GameObjectUtil.GetMonoInterface<ILayoutConfiguration>(transform);
			// Without LayoutBounds the object is switched off, so it never renders.
			if(bounds == null)
			{
				Debug.LogError("Simple Animator requires a LayoutBounds.");
				gameObject.SetActive(false);
			}
		}

        HashSet<int> calculateVisibleItems(IList data)
        {
            // One set is reused and cleared on every call, so a returned set is only valid until
            // the next call.
            visibleIndicies.Clear();
            var itemBounds = new Bounds();

            if(Configuration.Layout.Transforms.Count > 0)
            {
                // With 40 items and a limit of 30, only indices 0 to 29 are tested; items past the
                // limit get no configuration from this class.
                for(int i = 0, cnt = Mathf.Min(list.Data.Count, DeckListDisplayLimit); i < cnt; i++)
                {
                    var index = Configuration.GetLayoutIndex(i);
                    var bounds = Configuration.Layout.Items[index];
                    itemBounds.size = bounds.size;
                    // The item's box takes the layout item's size and is centred on its transform
                    // position plus the item's own centre offset.
                    itemBounds.center = Configuration.Layout.Transforms[index].position + bounds.center;

                    //if we didn't find a visible area, or the item intersects it
                    if(VisibleArea == null || VisibleArea.Area.Intersects(itemBounds))
                    {
                        visibleIndicies.Add(i);
                    }
                }
            }

            return visibleIndicies;
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            if(list != null && Configuration != null && Configuration.Layout != null && Configuration.Layout.Transforms != null)
            {
				Configuration.UpdateLayoutConfiguration();

				var localTransforms = Configuration.Layout.Transforms;
                if(localTransforms.Count > 0)
                {
                    var visibleIndicies = calculateVisibleItems(list.Data);

                    for(int i = 0, cnt = Mathf.Min(list.Data.Count, DeckListDisplayLimit); i < cnt; i++)
                    {
                        var composition = ((DeckComponent)list.Data[i]).Composition;

                        var config = (PhoenixConfiguration)getConfig(cards, composition);

                        config.Transform = localTransforms[i].ToGlobal(list.transform);
                        config.Show = visibleIndicies.Contains(i);
                        config.Parent = list.transform;
                    }
                }
            }
            else
            {
                // Logged whenever the list, the configuration, its layout or the layout's
                // transforms is missing, not only the list.
                Debug.LogError("List is null.");
            }
		}

        void OnEnable()
        {
            VisibleArea = this.GetComponent<VisibleArea>();
        }

        void OnDisable()
        {
            VisibleArea = null;
        }
    }
}
