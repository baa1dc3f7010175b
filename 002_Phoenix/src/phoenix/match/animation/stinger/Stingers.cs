/*
 * Creates the match stinger prefab as a child of this object; Find gets the scene instance through
 * Finder.FindOrThrow.
 */
using solnerex.core;
using UnityEngine;

namespace phoenix.match.animation.stinger
{
    class Stingers : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        GameObject MatchStinger;

        #endregion

        #region Public commands

        public GameObject CreateMatchStinger()
        {
            return GameObjectUtil.Instantiate(MatchStinger, transform);
        }

        #endregion

        public static Stingers Find()
        {
            return Finder.FindOrThrow<Stingers>();
        }
    }
}
