/*
 * Holds the state of one spawned effect: the composition it targets, whether it follows that
 * target's position and rotation, an optional player entity to follow, and the effect object. The
 * constructor leaves HasBeenPositioned false.
 */
using phoenix.match.animation.effects;

public class EffectInstance
{
	public solnerex.core.data.composition.DataComposition Target;

	public bool TrackPosition;

	public bool TrackRotation;

	public EffectObject Effect;

	public bool HasBeenPositioned;

	public solnerex.core.data.composition.DataComposition PlayerEntityToFollow;

	public EffectInstance(solnerex.core.data.composition.DataComposition target, bool trackPos, bool trackRot, solnerex.core.data.composition.DataComposition playerEntityToFollow, EffectObject effectInstance)
	{
		this.Target = target;
		this.TrackPosition = trackPos;
		this.TrackRotation = trackRot;
		this.PlayerEntityToFollow = playerEntityToFollow;
		this.Effect = effectInstance;
	}
}
