using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.attributes.messages;
using solnerex.core.match;
using solnerex.core.match.sequence;
using solnerex.core.match.sequence.messages;
using phoenix.advancedCampaign;
using phoenix.attributes;
using phoenix.match.delorean;
using phoenix.match.selection.multipleselection;
using phoenix.match.messages.effects;

namespace phoenix.match.selection.preemptiveAttack
{
	/// <summary>
	/// This FauxAttackBundle is our solution to attacking *before* the attack step.
	/// It usually sends group of packets to the server when a local player attacks a creature or player in the first main phase.
	/// This bundle emulates those packets, forcing the server to use our same "early" attack creation codepath,
	///  similar to an attack step attack.
	/// All "early attacks" are actually sent at the beginning of the attack step, but only when
	///  in fact the player declares an attack in their main phase.
	/// Prior to this class coming into existance, we just used 'DeclareAttacker' whenever that maint-phase
	///  attack selection was made.  That was fine, but server.AnimationManager would never see the attackers.
	/// It would have even made targeting UBs for everything very hard to make.
	/// Do not create a FauxAttackBundle except as this file is originally used: to respond to an incoming IPlayerOffer.
	/// </summary>
	internal class FauxAttackBundle
	{
		/// <summary>
		/// Messages are in a fixed order: SelectionFinished, AllowReplay (outside tutorials),
		/// InitialCombatant, then the attack selection. That makes three or four in all.
		/// </summary>
		public readonly NetworkMessageEvent[] Messages;

		/// <summary>
		/// Reads the current selection timeline, so build a bundle only while a selection is
		/// active.
		/// </summary>
		internal FauxAttackBundle(EntityID selectedEntity, EntityID opponent)
		{
			var selPhase = Finder.FindOrThrow<MatchQueues>().GetSelectionTimeline();
			GameID gid = selPhase.GameID;

			// A capacity of 4 fits the largest case, with the AllowReplay message included.
			var messages = new List<NetworkMessageEvent>(4)
			{
				// 0.
				new SequenceMessage(
					null,
					new SelectionFinished {GameID = gid}
				),
			};

			// 1.
			if (!Finder.FindOrThrow<AdvancedCampaignProvider>().InTutorialMatch)
			{
				// Tutorial matches skip setting AllowReplay on the playmat, so the bundle then
				// holds three messages.
				messages.Add(new SequenceMessage(
					null,
					new AttributeModified
					{
						GameID = gid,
						EntityID = selPhase.Entities.Playmat.EntityID,
						Attribute = new MutableAttribute<bool?>(PhoenixAttributes.AllowReplay.Key, true, true, true),
					}
				));
			}

			// 2.
			messages.Add(new SequenceMessage(
				null,
				new InitialCombatant // Server.InitialCombatantHandler
				{
					GameID = gid,
					Fighter = selectedEntity,
					Opponent = opponent,
				}
			));

			// 3.
			messages.Add(FauxAttackSelection.Message());

			// Copied to an array, so the bundle's contents are fixed once it is built.
			Messages = messages.ToArray();
		}
	}
}
