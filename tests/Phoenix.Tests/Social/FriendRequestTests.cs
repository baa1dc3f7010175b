/*
 * Accepts carol's waiting friend invitation the way a player would. An AcceptFriendButton bound to
 * carol's profile data opens a binary accept-or-decline prompt, and resolving that prompt with
 * true must turn carol into a friend. The prompter is built by hand: reflection fills its scope
 * list and gives its PrefabLoader a lookup whose only entry is the BinaryPrompt view, so the
 * prompt it opens appears as its first child.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.data.social;
using phoenix.match.prefabs;
using phoenix.projects.phoenix.data.social;
using phoenix.social.ui;
using phoenix.UI.prompt;
using phoenix.UI.prompt.behaviours;
using solnerex.core;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// A friend request waiting in alice's roster (the platform's), accepted with its row's button.
    public class FriendRequestTests : Server.ServerTest
    {
        const System.Reflection.BindingFlags Field = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;

        /// <summary>
        /// Reads an instance field by name, public or not. GetField returns null for a missing
        /// name, so a renamed field fails here with a NullReferenceException.
        /// </summary>
        static object field(object target, string name)
        {
            return target.GetType().GetField(name, Field).GetValue(target);
        }

        [Fact]
        public void AnAcceptedRequestMakesTheInviterAFriend()
        {
            LogIn("alice", "wonderland");
            var social = Finder.FindOrThrow<PhoenixSocialProvider>();
            Assert.True(EngineLoop.RunUntil(() => social.IncomingFriendInvites.Any(i => i.Inviter.Screenname == "carol"), 5f));

            // the session's prompter, with the accept-or-decline view
            var prompter = new GameObject("prompter").AddComponent<GenericPrompter>();
            // The scope list, the metadata tags and the prefab lookup are not public, so
            // reflection sets them.
            typeof(GenericPrompter).GetField("scopes", Field).SetValue(prompter, new List<PhoenixModalScope> { PhoenixModalScope.LoggedInSession });
            var view = new GameObject("BinaryPrompt");
            ((List<string>)field(view.AddComponent<PrefabMetadata>().MetaData, "tags")).Add("BinaryPrompt");
            view.AddComponent<BinaryPromptBehaviour>();
            var lookup = ScriptableObject.CreateInstance<PrefabLookup>();
            ((List<PrefabMetadata>)field(lookup, "prefabs")).Add(view.GetComponent<PrefabMetadata>());
            typeof(PrefabLoader).GetField("prefabLookup", Field).SetValue(prompter.GetComponent<PrefabLoader>(), lookup);

            var invite = social.IncomingFriendInvites.First(i => i.Inviter.Screenname == "carol");
            var row = new GameObject("request").AddComponent<SubscriptionProvider>();
            row.Data = new DataComposition(invite.Inviter);
            var accept = row.gameObject.AddComponent<AcceptFriendButton>();
            // One frame lets the button take carol from the row's data before Accept is called.
            EngineLoop.Frame();
            accept.Accept();
            Assert.True(EngineLoop.RunUntil(() => prompter.transform.childCount > 0, 5f), "no prompt");
            // True is the accept answer; afterwards carol must appear in Friends and her invite
            // must leave IncomingFriendInvites.
            prompter.transform.GetChild(0).GetComponent<BinaryPromptBehaviour>().Event_Resolve(true);

            Assert.True(EngineLoop.RunUntil(() => social.Friends.Any(f => f.Screenname == "carol"), 5f), "carol is no friend");
            Assert.DoesNotContain(social.IncomingFriendInvites, i => i.Inviter.Screenname == "carol");
        }
    }
}
