/*
 * Plays the render effect for a triggered ability on the entity named in a TriggerInitiatedEffect
 * message. SetContext must run before execute, because execute reads the tags it stores. execute
 * waits until match data exists and looks the entity up. It skips playback when the context is
 * tagged ComeIntoPlay, Draw or Discard. Otherwise it builds an effect from card and platform
 * context, initializes it with GetCards(96) and the entity, and steps its animator to the end.
 */
using System.Collections;
using phoenix.animation.commands;
using phoenix.match.messages.effects;
using phoenix.match.prefabs;
using UnityEngine;
using solnerex.core;
using solnerex.core.animation;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using phoenix.match.data;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.util;

namespace phoenix.match.commands.message.effects
{
    public class TriggerInitiationCommand : Command, IObserveContext
    {
        private readonly TriggerInitiatedEffect message;

        [MessageCommandConstructor]
        public TriggerInitiationCommand(TriggerInitiatedEffect message)
        {
            this.message = message;
        }
        public EntityID EntityID { get { return message.EntityID; } }

        private PrefabContext _context;
        
        public void SetContext(PrefabContext context)
        {
            // Adds a tag made from the effect name; an EffectName of "Foo" gives the tag
            // "TriggerFoo".
            _context = context.WithTags(new []{"Trigger" + message.EffectName});
        }
        
        protected override IEnumerator execute()
        {
            AnimationMatchData match;
            // Polls once per frame, so the command stays running until the match data appears.
            while(!Finder.TryFind(out match))
                yield return null;

            EntityComponent entity;
            // A missing id leaves entity null, which the warning below reports instead of playing
            // anything.
            match.Entities.All.TryGetValue(message.EntityID, out entity);

            if (entity == null)
                Debug.LogWarningFormat("Failed to find entity {0}!", message.EntityID);
            else if ((!_context.Tags.Contains("ComeIntoPlay"))
                    && (!_context.Tags.Contains("Draw"))
                    && (!_context.Tags.Contains("Discard")))
            {
                var context = _context.WithCardContext(entity, match).WithPlatformContext();
                var effect = context.GetEffectInstance();
                if (effect != null)
                {
                    var initial = Finder.FindOrThrow<RendererManager>().GetCards(96);

                    effect.Initialize(initial, new[] { entity.Composition });
                    
                    var animator = new RunRenderAnimator(effect);

                    // Forwarding each step keeps this command running until the effect's animation
                    // has finished.
                    while (animator.MoveNext())
                        yield return animator.Current;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("TriggerInitiationCommand: {0}", message.EffectName);
        }
    }
}
