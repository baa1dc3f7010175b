/*
 * Turns the player's unlocked rune list into per-color counts and hands them to a list of vial
 * renderers, one color per vial in sorted order. The counts are rebuilt from scratch on every
 * dirty update.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class PlayerHUDUnlockedRunesDisplay : VersionedSubscriber<phoenix.match.data.player.PlayerMana>
{
    /// <summary>
    /// Reused across updates and cleared first, so no count carries over from the previous update.
    /// Example: runes A, B, A give A→2 and B→1.
    /// </summary>
    private readonly Dictionary<phoenix.enums.Colors, int> ManaCounts = new Dictionary<phoenix.enums.Colors, int>(phoenix.data.ColorsComparer.Default);
    public List<PlayerHUDManaVialRenderer> vialRenderers = new List<PlayerHUDManaVialRenderer>();
    
    public PlayerHUDUnlockedRunesDisplay() {}

    protected override void dirtyUpdate()
    {
        setDisplayedRunes();
    }

    private void setDisplayedRunes()
    {
        ManaCounts.Clear();
        if (!CollectionUtil.IsEmpty(model.UnlockedRunes))
        {
            foreach (phoenix.enums.Colors color in model.UnlockedRunes)
            {
                if (!ManaCounts.ContainsKey(color))
                {
                    ManaCounts.Add(color, 1);
                }
                else
                {
                    ManaCounts[color]++;
                }
            }

            var colors = ManaCounts.ToList();
            colors.Sort(SortColors);

            // Vial i gets the i-th sorted color. Vials beyond the color count are hidden and
            // reset, and colors beyond the vial count are not shown.
            for (int i = 0; i < vialRenderers.Count; i++)
            {
                var hasColor = i < colors.Count;
                vialRenderers[i].gameObject.SetActive(hasColor);
                if (hasColor)
                {
                    vialRenderers[i].SetupRenderer(colors[i].Key, colors[i].Value);
                }
                else
                {
                    vialRenderers[i].Reset();
                }
            }
        }
        else
        {
            foreach (var vialRenderer in vialRenderers)
            {
                vialRenderer.Reset();
            }
        }
    }

    private int SortColors(KeyValuePair<phoenix.enums.Colors, int> kvpA, KeyValuePair<phoenix.enums.Colors, int> kvpB)
    {
        // Orders by the enum's own value, not by the ColorsComparer used for the dictionary keys.
        return kvpA.Key.CompareTo(kvpB.Key);
    }
}
