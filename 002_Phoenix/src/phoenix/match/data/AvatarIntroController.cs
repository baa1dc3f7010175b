/*
 * Exposes an intro Animator and a BlockingAnimation as public fields that Unity serializes on this
 * component. The class adds no behaviour of its own.
 */
using UnityEngine;

using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.animation;
using phoenix.match;
using phoenix.match.animation;
using phoenix.match.animation.effects;
using phoenix.match.commands.animation;
using phoenix.match.layout;
using phoenix.data.deck;
using phoenix.match.data.player;
using phoenix.utils;
using phoenix.enums;


namespace phoenix.match.data
{
	public class AvatarIntroController : MonoBehaviour
	{
		public UnityEngine.Animator IntroAnimator;
		public BlockingAnimation AvatarBlockingAnimation;

	}
}
