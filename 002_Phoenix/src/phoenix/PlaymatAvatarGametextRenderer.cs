/*
 * Copies the avatar's game text into the attached Text each time the AvatarData model changes.
 */
using phoenix.match.data.player;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix
{
    [RequireComponent(typeof(Text))]
    public class PlaymatAvatarGametextRenderer : Subscriber<AvatarData>
    {
        protected override void modelChanged()
        {
            GetComponent<Text>().text = model.AvatarGameText;
        }
    }
}
