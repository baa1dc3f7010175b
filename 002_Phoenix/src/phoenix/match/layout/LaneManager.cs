/*
 * Lays out one player's lane as three card areas: front, left and right. They are backed by a
 * LanePilesModel that receives the subscribed LaneData. On start the lane registers with the
 * RendererManager, binds the areas to the model's piles and records itself as Player1's or
 * Player2's lane in AnimationMatchData. A collapse first creates move animations for the lane's
 * cards and then collapses the piles. It happens on request when the model says it is needed, or
 * when the renderer pushes cards while a side pile holds more than three.
 */
using System.Collections;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using UnityEngine;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.match;
using phoenix.data;
using phoenix.enums;
using phoenix.match.delorean;
using phoenix.utils;

namespace phoenix.match.layout 
{
  using data;

  public sealed class LaneManager : Subscriber<
    LaneData>, IRenderRequester
  {
    [SerializeField] private ListCardArea LargeFront;
    [SerializeField] private ListCardArea LargeLeft;
    [SerializeField] private ListCardArea LargeRight;
    [SerializeField] private Player OwningPlayer;

    private LanePilesModel piles;
    private CardAnimations animations;
    private RendererManager manager;

    public int Count
    {
      get { return
        LargeFront.Cards.Count + LargeLeft.Cards.Count + LargeRight.Cards.Count; }
    }

    void Awake()
    {
      // Created in Awake, before start binds the card areas to its piles.
      piles = new LanePilesModel(); 
    }

    protected override void modelChanged()
    {
      base.modelChanged();
      piles.Lane = model;
    }

    protected override void start()
    {
      base.start();
      animations = CardAnimations.Get();
      Finder.TryFind(out manager);
      manager.Register(this);

      LargeFront.Cards = piles.Front;
      LargeLeft.Cards = piles.Left; 
      LargeRight.Cards = piles.Right;

      if (OwningPlayer == Player.Player1)
        Finder.FindOrThrow<AnimationMatchData>().Player1Lane = this;
      else
        Finder.FindOrThrow<AnimationMatchData>().Player2Lane = this;
    }

    protected override void onDestroy()
    {
      // manager is set only in start, so it stays null if start never ran.
      if (manager != null)
      {
        manager.Unregister(this);
      }
    }

    public void CollapseLane()
    {
      if (piles.CollapseNeeded)
      {
        var images = manager.GetCards(96);
        animations.CreateMovesForChildren(model.ThisLane, null, images);
        piles.CollapseLane();
      }
    }

    public void UpdateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
    {
      // For example, four cards on the left triggers a collapse, but three on each side does not.
      if (LargeLeft.Cards.Count > 3 || LargeRight.Cards.Count > 3)
      {
        animations.CreateMovesForChildren(model.ThisLane, null, cards);
        piles.CollapseLane();
      }
    }

    public int Layer
    {
      get { return -16; }
    }
  }

}
