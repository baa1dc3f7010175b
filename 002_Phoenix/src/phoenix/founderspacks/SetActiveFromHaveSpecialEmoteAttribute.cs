/*
 * On Start, activates the listed objects only if player 1's avatar has a non-empty special emote,
 * read from the scene's AnimationMatchData, which must exist.
 */
using UnityEngine;
using solnerex.core;
using phoenix.match.data.player;

namespace phoenix.founderspacks
{
	public class SetActiveFromHaveSpecialEmoteAttribute : MonoBehaviour 
	{
		[SerializeField]
		private GameObject[] itemsToSet;

		private void Start()
		{
			var animationMatchData = Finder.FindOrThrow<AnimationMatchData>();
			var specialEmote = animationMatchData.Entities.Player1.Player.GetOne<AvatarData>().SpecialEmote;
			var show = !string.IsNullOrEmpty(specialEmote);
			
			foreach (var item in itemsToSet)
			{
				item.SetActive(show);
			}
		}
	}
}
