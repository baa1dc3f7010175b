/*
 * Pairs a settable holder of one player's zone entity components with a read-only view over it.
 * PlayerEntities keeps a reference to the MutablePlayerEntities it wraps rather than copying its
 * values. Each getter therefore returns whatever the holder holds at that moment, and later
 * assignments through the holder are seen by every view built on it.
 */
using solnerex.core.ids;
using solnerex.core.match;
using UnityEngine;

namespace phoenix.match
{
  /// <summary>
  /// Every property stays null until it is assigned.
  /// </summary>
  public class MutablePlayerEntities
  {
    public EntityComponent Deck { get; set; }
    public EntityComponent Discard { get; set; }
    public EntityComponent Hand { get; set; }
    public EntityComponent Field { get; set; }
    public EntityComponent ManaPile { get; set; }
    public EntityComponent Player { get; set; }
    public EntityComponent RemoveFromGamePile { get; set; }
    public EntityComponent Overflow { get; set; }
    public EntityComponent PresentOne { get; set; }
    public EntityComponent PresentTwo { get; set; }
  }

  public class PlayerEntities
  {
    /// <summary>
    /// The view has no setters, so its values change only through whoever holds this same mutable
    /// object.
    /// </summary>
    private MutablePlayerEntities source;

    public PlayerEntities(MutablePlayerEntities src)
    {
      source = src;
    }

    public EntityComponent Deck
    {
      get { return source.Deck; }
    }

    public EntityComponent Discard
    {
      get { return source.Discard; }
    }

    public EntityComponent Hand
    {
      get { return source.Hand; }
    }

    public EntityComponent Player
    {
      get { return source.Player; }
    }

    public EntityComponent Field
    {
      get { return source.Field; }
    }

    public EntityComponent ManaPile
    {
      get { return source.ManaPile; }
    }

    public EntityComponent RemoveFromGamePile
    {
      get { return source.RemoveFromGamePile; }
    }

    public EntityComponent Overflow
    {
      get { return source.Overflow; }
    }

    public EntityComponent PresentOne
    {
      get { return source.PresentOne; }
    }

    public EntityComponent PresentTwo
    {
      get { return source.PresentTwo; }
    }
  }

}
