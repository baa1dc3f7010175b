/*
 * Keeps this object active only while the deck reward's colors include the configured color.
 */
using phoenix.achievements.data;
using phoenix.enums;
using System;
using UnityEngine;

namespace phoenix.dailyQuests
{
  class DeckRewardFlagRenderer : Subscriber<DeckRewardData>
  {
    [SerializeField] Colors color = Colors.Colorless;

    protected override void modelChanged()
    {
      gameObject.SetActive(Array.IndexOf(model.Colors.Value, color) != -1);
    }
  }
}
