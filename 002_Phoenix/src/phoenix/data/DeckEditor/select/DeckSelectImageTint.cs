/*
 * Tints an Image every frame according to the select mode of the nearest DeckSelectView in its
 * parents: Copy for Clone, Delete for Delete, and Base otherwise.
 */
using deckbuilder;
using phoenix.DeckEditor.select;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.data.DeckEditor.select
{
	[RequireComponent(typeof(Image))]
    class DeckSelectImageTint : MonoBehaviour
    {
        public Color Base = Color.blue;
        public Color Copy = Color.green;
        public Color Delete = Color.red;

        private DeckSelectView deckSelectView;
        private Image image;

        private void Awake()
        {
            image = GetComponent<Image>();
        }

        private void Start()
        {
            // Searched once; if no DeckSelectView is among the parents, Update leaves the image
            // unchanged.
            deckSelectView = GetComponentInParent<DeckSelectView>();
        }

        private void Update()
        {
            if (deckSelectView != null)
            {
                Color targetColor = Base;
                switch (deckSelectView.Model.SelectMode)
                {
                    case DeckSelectAction.Clone:
                        targetColor = Copy;
                        break;
                    case DeckSelectAction.Delete:
                        targetColor = Delete;
                        break;
                }

                // Assigns only when the color differs from the current one.
                if (image.color != targetColor)
                {
                    image.color = targetColor;
                }
            }
        }
    }
}
