/*
 * Shows an enlarged detailed copy of whatever card is under the mouse, with optional side panels
 * from a Hangers prefab, as a render pass over the frame's card configuration table. Each
 * updateCards call reads the hovered provider, keeps a source card and its clone while the hover
 * stays on the same card, and rebuilds the Hangers instance when it changes. After the configured
 * delay it measures and places the instance on screen, trying the left side first and then the
 * right. It then writes a visibility configuration back into the table so the card renderer draws
 * the copy.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.input;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.deckEditor;
using phoenix.renderer.configData;
using phoenix.UI.MOZ;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.cards.hangers
{
    /// <summary>
    /// Both required components are fetched in awake and start; borderedScreen supplies the camera
    /// and visible rectangle for all placement math, and mouse supplies the hovered provider.
    /// </summary>
    [RequireComponent(typeof(MonoScreenBorders), typeof(DataUnderMouse))]
    public sealed class ArchetypeMOZ : RenderRequester
    {
        [SerializeField]
        private Hangers HangersPrefab = null;

        private Hangers HangersInstance = null;

        /// <summary>
        /// Detailed-mode configuration used only to ask the prefab provider for a card's bounds,
        /// independent of how the card is currently configured.
        /// </summary>
        private PhoenixConfiguration mockConfig;

        private InputManager input;
        private MonoScreenBorders borderedScreen;
        private DataUnderMouse mouse;

        private Rect _mozScreenBounds;

        /// <summary>
        /// Source and rectangle of the hover being tracked; replaced only when the hovered card
        /// differs by reference from mozSource.
        /// </summary>
        private MozSource currentMoz = null;

        /// <summary>
        /// mozSource is the hovered card's data, and mozCard is a clone of it that the enlarged
        /// copy is rendered from, so the original's table entry stays separate.
        /// </summary>
        private DataComposition mozSource = null;
        private DataComposition mozCard = null;
        /// <summary>
        /// Time.time when the current hover began or a press last ended; the copy appears once
        /// Time.time reaches this plus the configured delay.
        /// </summary>
        private float mozStartTime = 0;


        override protected void awake()
        {
            mockConfig = new PhoenixConfiguration(false, true);
            mockConfig.Mode = DisplayMode.Detailed;
            DataComposition mockComposition = new DataComposition(mockConfig);

            borderedScreen = GetComponent<MonoScreenBorders>();
        }
        override protected void start()
        {
            input = InputManager.Find();
            mouse = GetComponent<DataUnderMouse>();
        }

        private void validate()
        {
            if (GameObjectUtil.GetComponentOnAncestor<Camera>(transform) == null)
            {
                throw new Exception("Moz must be a descendent of Camera");
            }
        }

        public override int Layer
        {
            get
            {
                return 512;
            }
        }

        /// <summary>
        /// Returns null unless the provider has data and a MonoBounds. An ArchetypeStack is
        /// replaced by its archetype's composition, so a stack shows its archetype card.
        /// </summary>
        private static MozSource getMozCard(SubscriptionProvider mousedOverCard)
        {
            MozSource source = null;
            if (mousedOverCard != null && mousedOverCard.Data != null)
            {
                DataComposition data = mousedOverCard.Data;
                MonoBounds monoBounds = mousedOverCard.GetComponent<MonoBounds>();
                if (monoBounds != null)
                {
                    ArchetypeStack archetypeStack;
                    if (data.TryGetOne(out archetypeStack))
                    {
                        data = archetypeStack.Archetype.Composition;
                    }
                    source = new MozSource(data, RayUtil.GetLargestVisibleScreenRect(monoBounds));
                }
            }
            return source;
        }

        protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
        {
            // Restarting the timer on press end hides the copy for another delay period after a
            // click.
            if (input.AnyPressEnded)
            {
                mozStartTime = Time.time;
            }

            MozSource newMoz = null;
            SubscriptionProvider mousedOverCard = mouse.Provider;
            if (mousedOverCard != null)
            {
                newMoz = ArchetypeMOZ.getMozCard(mousedOverCard);
            }
            // Nothing usable is hovered, so the source, the clone and the Hangers instance are
            // dropped.
            if (newMoz == null)
            {
                clearMOZ();
            }
            else
            {
                if (!ReferenceEquals(newMoz.Card, mozSource))
                {
                    currentMoz = newMoz;
                }
                // A different card restarts the delay, takes a fresh clone, and destroys the old
                // instance so it is rebuilt for the new card.
                if (currentMoz.Card != mozSource)
                {
                    mozStartTime = Time.time;
                    mozSource = currentMoz.Card;
                    mozCard = currentMoz.Card.Clone();
                    ResetHanger();
                }
                // Render
                if (cards.ContainsKey(mozSource))
                {
                    VisibilityConfiguration sourceConfig = getConfig(cards, mozSource);
                    MOZConfig mozConfig = sourceConfig.GetOne<MOZConfig>();

                    if (mozConfig.Type != MOZType.None
                        && Time.time >= mozStartTime + mozConfig.Delay)
                    {
                        // Created lazily once the delay has passed, and reused until ResetHanger
                        // destroys it.
                        if (HangersInstance == null)
                        {
                            HangersInstance = HangersPrefab.Create(transform, mozCard, mozConfig.Type == MOZType.HangersOnly, mozConfig.Delay, mozConfig.NoAnimate);
                        }

                        ScreenRect largestSourceRect = RayUtil.GetLargestVisibleScreenRect(mousedOverCard.GetComponent<MonoBounds>());
                        // Bounds come from the mock configuration, then have y and z swapped to
                        // match the Hangers measuring space.
                        Bounds cardBounds = manager.PrefabProvider.GetBoundsForData(mozSource, mockConfig);
                        cardBounds = getCardBoundsFromMock(cardBounds);

                        bool placeOnRight = false;
                        GlobalTransform mozPosition;

                        Bounds localCardBounds = cardBounds;
                        Bounds mozBounds = HangersInstance.Measure(false, cardBounds, true);
                        // The left placement is tried first; if its left edge falls outside the
                        // bordered screen, the layout is measured and placed again on the right,
                        // and that result is used as it is.
                        if (!positionMoz(largestSourceRect, mozConfig, false, localCardBounds, mozBounds, out mozPosition))
                        {
                            placeOnRight = true;
                            mozBounds = HangersInstance.Measure(true, cardBounds, true);
                            if (!positionMoz(largestSourceRect, mozConfig, true, localCardBounds, mozBounds, out mozPosition))
                            {
                            }
                        }

                        if (mozConfig.Type != MOZType.NoHangers)
                        {
                            HangersInstance.GenerateHangers(placeOnRight, false);
                        }
                        mozPosition.ApplyToTransform(HangersInstance.transform);

                        // HangersOnly leaves the original card where it is and only forces it to
                        // detailed mode; other types draw the clone parented to the instance's
                        // MOZCard with its collider off, so it does not take mouse hits.
                        PhoenixConfiguration cardConfig = null;
                        if (mozConfig.Type == MOZType.HangersOnly)
                        {
                            cardConfig = (PhoenixConfiguration)getConfig(cards, mozSource);
                        }
                        else
                        {
                            cardConfig = (PhoenixConfiguration)getConfig(cards, mozCard);
                            cardConfig.Transform = new GlobalTransform(HangersInstance.MOZCard);
                            cardConfig.ColliderDisabled = true;
                            cardConfig.Parent = HangersInstance.MOZCard;
                        }

                        cardConfig.Mode = DisplayMode.Detailed;
                        cardConfig.Show = true;
                        if (mozConfig.Type == MOZType.HangersOnly)
                        {
                            // Update the configuration
                            cards[mozSource] = cardConfig;
                        }
                        else
                        {
                            // Update the configuration
                            cards[mozCard] = cardConfig;
                        }
                    }
                }
            }
        }

        private Bounds getCardBoundsFromMock(Bounds mockBounds)
        {
            // Swaps y and z of center and size, e.g. center (1, 2, 3) becomes (1, 3, 2).
            Vector3 c = new Vector3(mockBounds.center.x, mockBounds.center.z, mockBounds.center.y);
            Vector3 s = new Vector3(mockBounds.size.x, mockBounds.size.z, mockBounds.size.y);
            mockBounds = new Bounds(c, s);
            return mockBounds;
        }

        private void clearMOZ()
        {
            mozSource = null;
            mozCard = null;
            ResetHanger();
        }

        /// <summary>
        /// Destroys the instance's GameObject and clears the field so updateCards creates a new one
        /// when needed.
        /// </summary>
        private void ResetHanger()
        {
            if (HangersInstance != null)
            {
                GameObject.Destroy(HangersInstance.gameObject);
                HangersInstance = null;
            }
        }

        /// <summary>
        /// Picks a screen anchor: the source center for centered or HangersOnly modes, one third of
        /// the layout height above the source top for PreferAbove, and otherwise the source's right
        /// or left edge at its vertical center.
        /// </summary>
        private Vector2 getDesiredScreenPoint(ScreenRect sourceRect, MOZConfig config, ScreenRect screenSize, bool right)
        {
            Vector2 position;
            float halfSourceWidth = sourceRect.Width / 2;
            if (config.Type == MOZType.HangersOnly || config.Position == MOZPosition.PreferCenter)
            {
                position = sourceRect.Center;
            }
            else if (config.Position == MOZPosition.PreferAbove)
            {
                position = new Vector2(sourceRect.Center.x, sourceRect.Top + screenSize.Size.y / 3);
            }
            else if (right)
            {
                position = new Vector2(sourceRect.Center.x + halfSourceWidth, sourceRect.Center.y);
            }
            else
            {
                position = new Vector2(sourceRect.Center.x - halfSourceWidth, sourceRect.Center.y);
            }
            // Keeps the layout's top inside the bordered height; e.g. y = 900, layout height 400
            // and bordered height 1000 give 900 + 200 - 1000 = 100, so y moves to 800.
            float screenTop = position.y + screenSize.Height / 2 - borderedScreen.Rect.Height;
            if (screenTop > 0)
            {
                position = position.plusY(-screenTop);
            }

            // Runs after the top check, so a layout taller than the screen ends up aligned to the
            // bottom.
            float screenBottom = position.y - screenSize.Height / 2;
            if (screenBottom < 0)
            {
                position = position.plusY(-screenBottom);
            }
            // Horizontal clamping applies only to centered layouts; side layouts are instead
            // checked by positionMoz so the other side can be tried.
            if (config.Position == MOZPosition.PreferCenter || config.Type == MOZType.HangersOnly)
            {
                float screenLeft = position.x - screenSize.Width / 2;
                if (screenLeft < 0)
                {
                    position = position.plusX(-screenLeft);
                }
                float screenRight = position.x + screenSize.Width / 2 - borderedScreen.Rect.Width;
                if (screenRight > 0)
                {
                    position = position.plusX(-screenRight);
                }
            }
            return position;
        }

        /// <summary>
        /// Converts the desired screen point to a world point at the depth of this component's
        /// plane, places the layout, and reports whether its left edge stays inside the bordered
        /// screen.
        /// </summary>
        private bool positionMoz(ScreenRect sourceScreenRect, MOZConfig config, bool onRight, Bounds cardbounds, Bounds mozBounds, out GlobalTransform position)
        {
            bool result = true;

            ScreenRect mozScreenSize = getSizeOnScreen(mozBounds, new GlobalTransform(transform));
            Vector2 desiredScreenPoint = getDesiredScreenPoint(sourceScreenRect, config, mozScreenSize, onRight);
            // Distance from the camera to this transform along the view axis, used as the
            // screen-to-world depth so the layout lies in this component's plane.
            float distance = VectorUtil.PlanePointDistance(borderedScreen.Camera.transform.position, borderedScreen.Camera.transform.forward.normalized, transform.position);
            Vector3 mozWorldPoint = borderedScreen.Camera.ScreenToWorldPoint(new Vector3(desiredScreenPoint.x, desiredScreenPoint.y, distance));
            Vector3 offset = Vector3.zero;

            // PreferRight offsets by the layout's own bounds: on the right it shifts by center.x;
            // on the left it shifts by -(extents.x + center.x), so the layout's right edge lands
            // on the anchor.
            if (config.Position == MOZPosition.PreferRight)
            {
                float dist = mozBounds.extents.x + mozBounds.center.x; 
                offset = new Vector3(onRight ? mozBounds.center.x : -dist, 0, 0);
            }

            position = calculatePosition(mozWorldPoint, offset, config);
            // Measured again at the final position because the on-screen size depends on where the
            // layout is placed.
            mozScreenSize = getSizeOnScreen(mozBounds, position);
            // Screen-rect Top is flipped against pixelHeight to get a Rect for the bounds check.
            _mozScreenBounds = new Rect(mozScreenSize.Left, borderedScreen.Camera.pixelHeight - mozScreenSize.Top, mozScreenSize.Width, mozScreenSize.Height);
            result = _mozScreenBounds.xMin >= borderedScreen.Rect.Left;
            return result;
        }

        private GlobalTransform calculatePosition(Vector3 mozWorldPoint, Vector3 offset, MOZConfig config)
        {
            GlobalTransform newPosition;
            newPosition = new GlobalTransform(transform);
            newPosition.position = mozWorldPoint;
            // The offset is applied only to side placements, matching the cases where
            // getDesiredScreenPoint anchors to a source edge.
            if (config.Type != MOZType.HangersOnly && config.Position != MOZPosition.PreferCenter)
            {
                newPosition.position += offset;
            }
            return newPosition;
        }

        private ScreenRect getSizeOnScreen(Bounds bounds, GlobalTransform position)
        {
            ScreenRect rect = RayUtil.GetScreenRect(borderedScreen.Camera, position, bounds);
            return rect;
        }
    }
}
