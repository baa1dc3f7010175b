/*
 * Unity text component that runs the inherited name-rendering start-up, then logs an error on
 * every start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class DeckNameLabelRenderer : NameRenderer
{
  public DeckNameLabelRenderer()
  {}

  protected override void start()
  {
    base.start();
    Debug.LogError("I am Obsolete!");
  }

} // class
