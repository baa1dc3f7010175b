/*
 * Every frame, copies the chosen MOZ behavior to the sibling ArchetypeRequester, or None while
 * MozEnabled is off. Changes to either field therefore take effect on the next frame.
 */
using phoenix.data.DeckEditor.render;
using phoenix.renderer.configData;
using UnityEngine;

namespace phoenix.packs
{
    [RequireComponent(typeof (ArchetypeRequester))]
    internal class AnimateMozBehavior : MonoBehaviour
    {
        ArchetypeRequester requester;
        public MOZType Behavoir;
        public bool MozEnabled;
        
        void Awake()
        {
            requester = GetComponent<ArchetypeRequester>();
        }

        void Update()
        {
            requester.MOZBehavior = MozEnabled ? Behavoir : MOZType.None;
        }
    }
}
