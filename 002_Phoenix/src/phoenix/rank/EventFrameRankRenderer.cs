/*
 * Sets the Image sprite to the frame for an event's mode and rank. Each mode has its own sprite
 * array.
 */
using solnerex.core;
using phoenix.Draft.datacomponents;
using phoenix.data.league;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.rank
{
    public class EventFrameRankRenderer : Subscriber<Draft.datacomponents.EventRank>
    {
        [SerializeField]
        Sprite[] GauntletFrames;
        [SerializeField]
        Sprite[] ForgeFrames;
        [SerializeField]
        Sprite[] DraftFrames;

        protected override void modelChanged()
        {
            Image outputImage = GetComponent<Image>();
            // The rank is capped at the array's last index, so higher ranks reuse the final frame.
            // For example, rank 7 with five sprites uses index 4.
            switch (Model.Mode)
            {
                case GameModes.Gauntlet:
                    outputImage.sprite = GauntletFrames[Mathf.Min(Model.Rank, GauntletFrames.Length - 1)];
                    break;
                case GameModes.Forge:
                    outputImage.sprite = ForgeFrames[Mathf.Min(Model.Rank, ForgeFrames.Length - 1)];
                    break;
                case GameModes.Draft:
                    outputImage.sprite = DraftFrames[Mathf.Min(Model.Rank, DraftFrames.Length - 1)];
                    break;
                // Story leaves the current sprite unchanged.
                case GameModes.Story:
                    break;
                // Any mode not listed throws NotImplementedException.
                default:
                    throw new System.NotImplementedException(string.Format("EventFrameRankRenderer doesn't properly handle mode {0}", Model.Mode));
            }
        }
    }
}
