/*
 * Exposes a cached, enumerable list of colors whose contents a subclass supplies. Every public
 * reader first calls updateColors, which rebuilds only when the subclass's Version differs from
 * the last one seen. A rebuild clears colorList, lets callBaseUpdateColorsInstead refill it, then
 * caches the first color (Colorless when empty) and the optional second. Subset and superset
 * checks ignore order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;
using phoenix.enums;

public abstract class ColorsData : DataComponent, IVersionedModel, IEnumerable<Colors>
{
    protected readonly List<Colors> colorList = new List<Colors>(2);

    /// <summary>
    /// Version seen at the last rebuild; a rebuild happens only when Version differs from it.
    /// </summary>
    private ulong cachedVersion = 0;
    private Colors first;
    private Colors? second;

    protected override Type universalTypeInList { get { return typeof(ColorsData); } }

    public bool IsMultiColor
    {
        get
        {
            updateColors();
            return second.HasValue;
        }
    }

    public bool IsColorless { get { return Count == 0; } }

    public int Count
    {
        get
        {
            updateColors();
            // A list led by Colorless counts as zero colors, so IsColorless is true for it.
            if (first == Colors.Colorless)
            {
                return 0;
            }
            else
            {
                return colorList.Count;
            }
        }
    }

    public List<Colors>.Enumerator GetEnumerator()
    {
        updateColors();
        return this.colorList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    IEnumerator<Colors> IEnumerable<Colors>.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public bool Has(Colors checkColor)
    {
        updateColors();
        foreach (Colors color in this.colorList)
        {
            if (color == checkColor)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For each of this object's colors, scans colorSet from its start and fails if no match is
    /// found. Example: own [X, Y] against [Y, X] matches X at index 1, resets, matches Y at index
    /// 0, and returns true. An empty own list always returns true.
    /// </summary>
    public bool IsSubsetOf(IList<Colors> colorSet)
    {
        updateColors();
        int indexA = 0;
        int indexB = 0;
        int lengthA = this.colorList.Count;
        int lengthB = colorSet.Count;
        while ((indexA < lengthA) && (indexB < lengthB))
        {
            if (this.colorList[indexA] == colorSet[indexB])
            {
                indexA++;
                indexB = 0;
            }
            else
            {
                indexB++;
            }
        }
        return indexA == lengthA;
    }

    /// <summary>
    /// Same scan with the roles swapped: true when every entry of colorSet appears somewhere in
    /// this object's colors.
    /// </summary>
    public bool IsSupersetOf(IList<Colors> colorSet)
    {
        updateColors();
        int indexA = 0;
        int indexB = 0;
        int lengthA = colorSet.Count;
        int lengthB = this.colorList.Count;
        while ((indexA < lengthA) && (indexB < lengthB))
        {
            if (colorSet[indexA] == this.colorList[indexB])
            {
                indexA++;
                indexB = 0;
            }
            else
            {
                indexB++;
            }
        }
        return indexA == lengthA;
    }

    public Colors First()
    {
        updateColors();
        return first;
    }

    public Colors? Second()
    {
        updateColors();
        return second;
    }

    private Colors? GetColorAtIndex(int index)
    {
        updateColors();
        // An index past the end yields null instead of throwing.
        if (this.colorList.Count <= index)
        {
            return null;
        }

        return this.colorList[index];
    }

    protected void updateColors()
    {
        if (cachedVersion != Version)
        {
            cachedVersion = Version;
            // Cleared before the subclass refills it so entries from the previous version don't
            // pile up.
            this.colorList.Clear();
            callBaseUpdateColorsInstead();
            first = colorList.Count > 0 ? colorList[0] : Colors.Colorless;
            if (colorList.Count > 1)
            {
                second = colorList[1];
            }
            else
            {
                second = null;
            }
        }
    }

    public abstract ulong Version { get; }

    protected abstract void callBaseUpdateColorsInstead();
}
