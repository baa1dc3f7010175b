using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using phoenix;
using phoenix.animation;
using phoenix.animation.attribute;
using phoenix.animation.commands;
using phoenix.attributes;
using phoenix.UI.globalNav;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Animation
{
    /// The small components that drive an Animator from the game's events (and the random effect), and the blocking intro and outro animations
    /// a scene transition waits for.
    public class AnimatorHooksTests : TestEngine
    {
        /// <summary>
        /// Sets a field by name, public or not, on the component's runtime type and returns the
        /// component; a wrong name, or a private field declared on a base class, makes GetField
        /// give null and so throws here.
        /// </summary>
        static T serialize<T>(T component, string field, object value)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
            return component;
        }

        [Fact]
        public void EventsTheDiceAndAUnitsAttributeSetTheirAnimatorsParameters()
        {
            var button = Create<UnityEngine.UI.Button>("Open");
            var onEvent = button.gameObject.AddComponent<TriggerOnEvent>();
            onEvent.Trigger = "Pressed";
            button.onClick.AddListener(onEvent.SetTrigger);
            // One frame runs first, so the new components have had a frame before the click.
            EngineLoop.Frame();
            button.onClick.Invoke();
            Assert.True(button.GetComponent<Animator>().GetBool("Pressed"));

            var idle = Create<Animator>("idle");
            idle.SetFloat("Random", 0f);
            var dice = idle.gameObject.AddComponent<DiceRoll>();
            dice.multiplier = 10f;
            dice.interval = 1f;
            var rolls = new HashSet<float>();
            // With an interval of 1 the value changes only now and then over 90 frames: 3 to 5
            // distinct readings, the starting 0 possibly among them, each from 0 to 10.
            for (int i = 0; i < 90; i++)
            {
                EngineLoop.Frame();
                rolls.Add(idle.GetFloat("Random"));
            }
            Assert.InRange(rolls.Count, 3, 5);
            Assert.All(rolls, roll => Assert.InRange(roll, 0f, 10f));
            var plain = Create<Animator>("plain").gameObject.AddComponent<DiceRoll>();
            // Without a Random value on its Animator, or multiplier and interval set, this
            // DiceRoll is expected to be disabled at once, with no frame run.
            Assert.False(plain.enabled);

            var sparks = Create<InstantiateRandom>("sparks");
            serialize(sparks, "prefabs", new[] { new GameObject("red"), new GameObject("blue") });
            // Each round expects one child named unlike the last, so the old one is gone and, with
            // two prefabs, the picks alternate.
            for (int i = 0; i < 6; i++)
            {
                var before = sparks.transform.childCount == 1 ? sparks.transform.GetChild(0).name : null;
                sparks.CreateOne();
                EngineLoop.Frame();
                Assert.Equal(1, sparks.transform.childCount);
                Assert.NotEqual(before, sparks.transform.GetChild(0).name);
            }

            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            // Entity 1 is the root, 2 is player 1001's child of it, and unit 7 hangs under 2.
            var unit = PhoenixEntities.Create(new AccountID("1001"), new AccountID("2002"), new[]
            {
                new SerializedEntity { EntityID = new EntityID(1) },
                new SerializedEntity { EntityID = new EntityID(2), ParentID = new EntityID(1), OwningPlayerID = new AccountID("1001") },
                new SerializedEntity { EntityID = new EntityID(7), ParentID = new EntityID(2), OwningPlayerID = new AccountID("1001") },
            })[new EntityID(7)];
            unit.ModifyAttribute(new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 5, 5, 5));
            var card = Create<Animator>("card");
            card.gameObject.AddComponent<SubscriptionProvider>().Data = unit.Composition;
            serialize(card.gameObject.AddComponent<AttributeTrigger>(), "attributeName", PhoenixAttributes.Health.Key);
            EngineLoop.Frame();
            // Two frames let the card take up Health's first value of 5, which must not count as a
            // change.
            EngineLoop.Frame();
            var changed = PhoenixAttributes.Health.Key + "Changed";
            Assert.False(card.GetBool(changed));

            // Changing the first value to 2 sets the Changed flag and the Value integer.
            unit.ModifyAttribute(new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, 2, 5, 5));
            EngineLoop.Frame();
            Assert.True(card.GetBool(changed));
            Assert.Equal(2, card.GetInteger(PhoenixAttributes.Health.Key + "Value"));
        }

        /// <summary>
        /// Adds a child of holder named after the trigger, with an Animator, and appends an entry
        /// of the list's element type that maps the context to this animation.
        /// </summary>
        static TriggeredBlockingAnimation blocking(GameObject holder, string context, string trigger, IList byContext)
        {
            var anim = new GameObject(trigger, typeof(Animator));
            anim.transform.SetParent(holder.transform);
            var triggered = serialize(anim.AddComponent<TriggeredBlockingAnimation>(), "triggerName", trigger);
            var entry = Activator.CreateInstance(byContext.GetType().GetGenericArguments()[0]);
            entry.GetType().GetField("Context").SetValue(entry, context);
            entry.GetType().GetField("Animation").SetValue(entry, triggered);
            byContext.Add(entry);
            return triggered;
        }

        [Fact]
        public void ATransitionToThePlaymatWaitsForTheOutroThenTheIntroToUnblock()
        {
            var mutex = Create<TransitionMutex>();
            UnityEngine.Object.DontDestroyOnLoad(mutex.gameObject);
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
            var curtain = new GameObject("Curtain") { tag = ContextualBlockingAnimations.TAG };
            UnityEngine.Object.DontDestroyOnLoad(curtain);
            var animations = curtain.AddComponent<ContextualBlockingAnimations>();
            var field = typeof(ContextualBlockingAnimations).GetField("animsByContext", BindingFlags.Instance | BindingFlags.NonPublic);
            var byContext = (IList)Activator.CreateInstance(field.FieldType);
            // A fresh list of the field's own type replaces whatever the component held.
            field.SetValue(animations, byContext);
            var outro = blocking(curtain, PlayContextualBlockingAnimations.GenericOutroContext, "Close", byContext);
            var intro = blocking(curtain, PlayContextualBlockingAnimations.GenericIntroContext, "Open", byContext);
            EngineLoop.Frame();

            solnerex.core.platform.util.PlatformUtil.ProjectPlatform = new phoenix.platform.PhoenixPlatformUtil();
            var toPlaymat = new SceneTransition(PhxScenes.Playmat);
            CommandUtil.Execute(toPlaymat);
            for (int i = 0; i < 20; i++) EngineLoop.Frame();
            Assert.True(outro.Animator.GetBool("Close"));
            // After 20 frames the outro is playing but the scene has not changed: the transition
            // waits for it.
            Assert.Equal("Landing", SceneManager.GetActiveScene().name);

            outro.UnblockAnimation();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Playmat", 2f));
            Assert.True(EngineLoop.RunUntil(() => intro.Animator.GetBool("Open"), 2f));
            for (int i = 0; i < 20; i++) EngineLoop.Frame();
            // The intro is playing and still blocks completion.
            Assert.False(toPlaymat.Completed);

            intro.UnblockAnimation();
            Assert.True(EngineLoop.RunUntil(() => toPlaymat.Completed, 2f));
            // Releasing the intro completes the transition and clears the mutex.
            Assert.Equal(PhxScenes.NONE, mutex.TransitioningTo);
            solnerex.core.platform.util.PlatformUtil.ProjectPlatform = null;
        }
    }
}
