/*
 * Displays one pip in a stack list. Assigning Data casts the value to PipData and immediately
 * pushes its flags into the Animator parameters and the sellback lock object. Awake must run
 * first, because it fetches the Animator and caches the parameter hashes that the Data setter
 * uses.
 */
using solnerex.core.layout.itemlist;
using UnityEngine;

namespace  phoenix.cards.renderComponents.stackComponents
{
    [RequireComponent(typeof(Animator))]
    public class StackItemPip : MonoBehaviour, IListItem
    {
        [SerializeField]
        GameObject sellbackLock;

        public class PipData
        {
            public bool Owned;
            /// <summary>
            /// This flag drives the Animator parameter named "ShowUnowned".
            /// </summary>
            public bool ShowningUnowned;
            public bool Available;
            public bool Excess;
            public bool SellbackLocked;
        }
        
        private Animator anim;
        private PipData pip;

        /// <summary>
        /// These hashes are computed once in Awake so that each update avoids looking up parameter
        /// strings.
        /// </summary>
        private int ownedHash;
        private int availHash;
        private int showHash;
        private int excessHash;

        void Awake()
        {
            anim = GetComponent<Animator>();
            ownedHash = Animator.StringToHash("Owned");
            availHash = Animator.StringToHash("Available");
            showHash = Animator.StringToHash("ShowUnowned");
            excessHash = Animator.StringToHash("Excess");
        }

        void updateData()
        {
            anim.SetBool(ownedHash, pip.Owned);
            anim.SetBool(availHash, pip.Available);
            anim.SetBool(showHash, pip.ShowningUnowned);
            anim.SetBool(excessHash, pip.Excess);

            // SetActive is only called when the state changes.
            if (sellbackLock.activeSelf != pip.SellbackLocked)
            {
                sellbackLock.SetActive(pip.SellbackLocked);
            }
        }

        #region IListItem

        public object Data
        {
            get { return pip; }
            set
            {
                // A value that is not a PipData throws InvalidCastException.
                this.pip = (PipData)value;
                updateData();
            }
        }

        public int Index { get; set; }

        public bool Selected { get; set; }

        GameObject IGameObject.gameObject
        {
            get { return this.gameObject;  }
        }

        Transform IGameObject.transform
        {
            get { return this.transform; }
        }

        #endregion
    }
}
