using System;
using UnityEngine;

namespace phoenix.profile
{

/// <summary>
/// A set's index (as the collection progress data counts its displayed set) and the pack image shown for it.
/// </summary>
[Serializable]
public class ProfileSetPackImage
{
    /// <summary>
    /// Serializable lets Unity edit lists of these in the inspector.
    /// </summary>
    public int SetNumberIndex;
    public Sprite PackImageSprite;
}

}
