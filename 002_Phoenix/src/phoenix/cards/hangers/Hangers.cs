/*
 * Builds and lays out hanger objects for the composition in MOZTarget. These are small explanatory
 * prefabs for statuses, keywords, game terms, archetypes, attached cards and avatar text, plus
 * stack hangers for card entities that target it. getHangerEntries and getStackHangerEntries
 * collect HangerEntry records in display order, and entryToHanger turns each record into an
 * instantiated prefab. GenerateHangers then places up to six of them on the left or right
 * positioner and up to two on the stack positioner. Create sets up a copy with placeholder items
 * so Measure can report bounds before real hangers exist, using offsets and scales cached in
 * Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.match.data.player;
using phoenix.renderer;

using solnerex.core;
using solnerex.core.data.composition;
using solnerex.core.archetypes;
using solnerex.core.ids;
using solnerex.core.localization;
using solnerex.core.util;

namespace phoenix.cards.hangers
{
	[RequireComponent(typeof(Animator))]
	public class Hangers: MonoBehaviour
	{
		/// <summary>
		/// These caps drop extra entries in getHangerObjects and clamp the placeholder counts in
		/// InitializeVirtualHangers.
		/// </summary>
		const int MAX_HANGERS = 6;
		const int MAX_STACK_HANGERS = 2;

		public DataComposition MOZTarget;
		public bool hasGenerated;
		public Transform MOZCard;
		public bool onRight;

		[SerializeField] HangerTypes hangerTypes;
		[SerializeField] Color BeneficialColor;
		[SerializeField] Color HarmfulColor;
		[SerializeField] Color StackColor;
		[SerializeField] LayoutItemPositioner LeftHangers;
		[SerializeField] LayoutItemPositioner RightHangers;
		[SerializeField] LayoutItemPositioner StackHangers;
		/// <summary>
		/// Only Stunned is in this set, so the intersection in getHangerEntries can yield at most
		/// Stunned, which is routed into the game-term list.
		/// </summary>
		readonly HashSet<Statuses> hangableStatuses = new HashSet<Statuses>(SOLNEREXEnumerable.Only(Statuses.Stunned), StatusesComparer.Default);

		[Header("Editor gizmo colors")]
		public Color mozBoundsColor = Color.green;
		public Color hangersBoundsColor = new Color(1f, 0.5f, 0f);
		public Color cardBoundsColor = new Color(1f, 0.5f, 0f);

		Archetypes archetypes;
		CurrentMatch currentMatch;
		float delay;
		AnimationMatchData match;
		bool noAnimate;
		/// <summary>
		/// UpdateParameters writes this value to the animator's isRight flag; onRight only chooses
		/// which positioner receives the hangers.
		/// </summary>
		bool zoom;

		/// <summary>
		/// These are filled once in Awake from the current child transforms, and Measure relies on
		/// them, so later moves of the positioners or MOZCard are not reflected.
		/// </summary>
		Vector3 cardOffset;
		Vector3 leftHangerOffset;
		Vector3 rightHangerOffset;
		Vector3 stackHangerOffset;
		Vector3 leftHangersRelativeScale;
		Vector3 rightHangersRelativeScale;
		Vector3 stackHangersRelativeScale;
		Vector3 cardRelativeScale;

		void Awake()
		{
			Finder.TryFind(out archetypes);
			Finder.TryFind(out this.match);
			Finder.TryFind(out currentMatch);
            calculateOffsetsAndScales();
        }

		/// <summary>
		/// Rebuilds only on the first call or when forceRegenerate is set; later calls just reapply
		/// the animator parameters. All three positioners are cleared before filling, so switching
		/// sides leaves nothing on the old side.
		/// </summary>
		public void GenerateHangers(bool onRight, bool forceRegenerate = false)
		{
			if(forceRegenerate || !hasGenerated)
			{
				hasGenerated = true;
				this.onRight = onRight;
				List<GameObject> hangerObjects = new List<GameObject>();
				List<GameObject> stackObjects = new List<GameObject>();
				getHangerObjects(hangerObjects, getHangerEntries(), MAX_HANGERS);
				getHangerObjects(stackObjects, getStackHangerEntries(), MAX_STACK_HANGERS);
				RightHangers.ClearItems();
				LeftHangers.ClearItems();
				StackHangers.ClearItems();
				if(hangerObjects.Any())
				{
					if(onRight) RightHangers.SetItems(hangerObjects);
					else LeftHangers.SetItems(hangerObjects);
				}
				if(stackObjects.Any()) StackHangers.SetItems(stackObjects);

			}
			UpdateParameters();
		}

		void UpdateParameters()
		{
			Animator anim = GetComponent<Animator>();
			anim.SetBool("isRight", zoom);
			anim.SetFloat("delay", delay);
			anim.SetBool("NoZoom", noAnimate);
			// Stepping the animator by a small time applies the new parameters at once rather than
			// on the next frame.
			anim.Update(0.01f);
		}

		void getHangerObjects(List<GameObject> hangerObjects, IList<HangerEntry> hangers, int max)
		{
			foreach(HangerEntry hanger in hangers)
			{
				hangerObjects.Add(entryToHanger(hanger));
				// The check runs after Add. Example: with max 6 and ten entries, exactly six
				// objects are created and the other four are never instantiated.
				if(hangerObjects.Count >= max) break;
			}
		}

		GameObject entryToHanger(HangerEntry entry)
		{
			// Each constructor sets one kind of source, so the first non-null field in this order
			// decides the prefab. An entry with nothing set throws.
			if(entry.Status != null) return createStatusHanger(entry.Status.Value);
			if(!string.IsNullOrEmpty(entry.GameTerm))
			{
				if(entry.GameTerm == EnumUtil.GetName(Keywords.Warcry)) return createWarcryHanger(entry.GameTerm);
				// StartsWith rather than equality lets the RevengeUnit and RevengeSpell strings
				// built in getHangerEntries reach createRevengeHanger.
				if(entry.GameTerm.StartsWith(EnumUtil.GetName(Keywords.Revenge))) return createRevengeHanger(entry.GameTerm);
				return createGameTermHanger(entry.GameTerm);
			}
			if(entry.Archetype != null) return createCardHanger(archetypes.All[entry.Archetype].Composition, entry.IsStack);
			if(entry.Entity != null) return createCardHanger(match.Entities[entry.Entity].Composition, entry.IsStack);
			if(entry.Avatar != null) return createBasicHanger(entry.Avatar);

			throw new ArgumentException();
		}

		/// <summary>
		/// Fills all three positioners with SimpleHanger-sized placeholders, counted and clamped
		/// like real entries, so layout and Measure work before GenerateHangers runs. Both sides
		/// get the same count because the side is not chosen yet. With force false, nothing happens
		/// once hangers exist.
		/// </summary>
		public void InitializeVirtualHangers(bool force = true)
		{
			if(hasGenerated && !force) return;
			IList<HangerEntry> entries = getHangerEntries();
			RightHangers.SetVirtualItems(hangerTypes.SimpleHanger.GetComponent<MonoBounds>(), Mathf.Clamp(entries.Count, 0, MAX_HANGERS));
			LeftHangers.SetVirtualItems(hangerTypes.SimpleHanger.GetComponent<MonoBounds>(), Mathf.Clamp(entries.Count, 0, MAX_HANGERS));
			IList<HangerEntry> stackEntries = getStackHangerEntries();
			StackHangers.SetVirtualItems(hangerTypes.SimpleHanger.GetComponent<MonoBounds>(), Mathf.Clamp(stackEntries.Count, 0, MAX_STACK_HANGERS));
		}

		/// <summary>
		/// Describes one hanger before it is instantiated; each constructor fills a single source
		/// field and leaves the rest null or false.
		/// </summary>
		class HangerEntry
		{
			public readonly ArchetypeID Archetype;
			public readonly Statuses? Status;
			public readonly string GameTerm;
			public readonly string Avatar;
			public readonly solnerex.core.match.EntityID Entity;
			public readonly bool IsStack;

			public HangerEntry(AvatarData avatar)
			{
				Avatar = avatar.AvatarGameText;
			}
			public HangerEntry(Statuses status)
			{
				Status = status;
			}

			public HangerEntry(string gameTerm)
			{
				GameTerm = gameTerm;
			}

			public HangerEntry(ArchetypeID archID)
			{
				Archetype = archID;
			}

			public HangerEntry(solnerex.core.match.EntityID entity, bool isStack)
			{
				Entity = entity;
				IsStack = isStack;
			}
		}

		/// <summary>
		/// Display order is: Stunned as a game term, cursed attached cards, other statuses, other
		/// attached cards, sorted keywords, HangerData terms not yet present, HangerData
		/// archetypes, then avatar text. Only the first MAX_HANGERS become objects, so this order
		/// decides what gets cut.
		/// </summary>
		IList<HangerEntry> getHangerEntries()
		{
			var hangerEntries = new List<HangerEntry>();
			var gameTermHangers = new List<HangerEntry>();

			var cursedEntityHangers = new List<HangerEntry>();
			var statusHangers = new List<HangerEntry>();
			var entityCardHangers = new List<HangerEntry>();

			// Cursed cards
			solnerex.core.match.EntityComponent entityComponent;
			if(MOZTarget.TryGetOne(out entityComponent))
			{
			    foreach (var child in entityComponent.Children)
			    {
			        CardTypeData cardTypeData;
			        // Only children that are cards and carry CardTypeData become entries; Cursed
			        // ones are listed ahead of the others.
			        if (CardUtil.IsCard(child) && child.TryGetOne(out cardTypeData))
			        {
			            if(cardTypeData.HasSubtype(Subtypes.Cursed)) cursedEntityHangers.Add(new HangerEntry(child.EntityID, false));
			            else entityCardHangers.Add(new HangerEntry(child.EntityID, false));
			        }
			    }
			}

			// Current statuses
			CardStatusData statusData;
			// Statuses are shown only while in a match.
			if(currentMatch.InMatch && MOZTarget.TryGetOne(out statusData))
			{
			    var statuses = statusData.CardStatuses.Intersect(hangableStatuses);
			    foreach(Statuses status in statuses)
			    {
			        if(status == Statuses.Stunned) gameTermHangers.Add(new HangerEntry(status));
			        else statusHangers.Add(new HangerEntry(status));
			    }
			}

			hangerEntries.AddRange(gameTermHangers);
			hangerEntries.AddRange(cursedEntityHangers);
			hangerEntries.AddRange(statusHangers);
			hangerEntries.AddRange(entityCardHangers);

			// Keywords
			foreach(Keywords keyword in getKeywordsToDisplay())
			{
				if(keyword == Keywords.Revenge)
				{
					// special handling for revenge in order to display a different hanger depending
					// on if it's a unit or a spell card
					CardTypeData typeData;
					string revenge = MOZTarget.TryGetOne(out typeData) ?
						(typeData.HasSubtype(Subtypes.Spell) ? "RevengeSpell" : "RevengeUnit")
						: keyword.ToString();
					hangerEntries.Add(new HangerEntry(revenge));
				}
				else hangerEntries.Add(new HangerEntry(keyword.ToString()));
			}

			// Game Terms + Archetypes
			HangerData hangerData;
			if(MOZTarget.TryGetOne(out hangerData))
			{
				foreach(string gameTerm in hangerData.KeywordsAndGameTerms)
				{
					// Skips a term whose exact string already appears as an entry's GameTerm, such
					// as a keyword added above.
					if(!checkDuplicateGameTerms(gameTerm, hangerEntries))
                    {
                        hangerEntries.Add(new HangerEntry(gameTerm));
                    }
                }

                foreach (var archID in hangerData.Archetypes) hangerEntries.Add(new HangerEntry(archID));
			}

			// Avatar text
			AvatarData avatarData;
			// An empty avatar text adds no entry, so entryToHanger never sees an avatar entry with
			// nothing to show.
			if(MOZTarget.TryGetOne(out avatarData) && !string.IsNullOrEmpty(avatarData.AvatarGameText)) hangerEntries.Add(new HangerEntry(avatarData));

			return hangerEntries.ToList();
		}

		bool checkDuplicateGameTerms(string entry, IList<HangerEntry> hangers)
		{
			foreach(var hanger in hangers)
			{
				if(hanger.GameTerm == entry) return true;
			}
			return false;
		}


		IList<HangerEntry> getStackHangerEntries()
		{
			IList<HangerEntry> hangerEntries = new List<HangerEntry>();

			solnerex.core.match.EntityComponent entityComponent;

			// Stack hangers require HangerData on the target, an active match, a scene other than
			// DeckBuilder, and an entity component.
			if(MOZTarget.Has<HangerData>() && currentMatch.InMatch
			   && PhxScenesUtil.GetCurrentPhxScene() != PhxScenes.DeckBuilder
			   && MOZTarget.TryGetOne(out entityComponent))
			{
				//only show stack hanger if this object is really on the stack
				List<solnerex.core.match.EntityID> targetingEntities = new List<solnerex.core.match.EntityID>();
				getTargetingEntities(entityComponent.EntityID, targetingEntities);

				foreach(var entity in targetingEntities)
				{
					// Only card entities get a stack hanger; marking them IsStack makes setColor
					// use StackColor.
					if(EntityUtil.IsCard(this.match.Entities.All[entity])) hangerEntries.Add(new HangerEntry(entity, true));
				}
			}

			return hangerEntries;
		}


		static Comparison<Keywords> keywordSort = SortUtil.SortKeywordsFlyingThenAlphabetical;
		/// <summary>
		/// Sorts a new list, so the CardTextLookup keyword list itself is left in its original
		/// order.
		/// </summary>
		IEnumerable<Keywords> getKeywordsToDisplay()
		{
			List<Keywords> keywords = new List<Keywords>();

			//keywords
			CardTextLookup cardKeywordsData;
			if(MOZTarget.TryGetOne(out cardKeywordsData))
			{
				for(int i = 0; i < cardKeywordsData.Keywords.Count; i++)
				{
					keywords.Add(cardKeywordsData.Keywords[i]);
				}
			}

			keywords.Sort(keywordSort);

			return keywords;
		}

		/// <summary>
		/// Collects entities targeting this one, then recurses into its children, unless it is a
		/// player, so targets anywhere below it also count.
		/// </summary>
		void getTargetingEntities(solnerex.core.match.EntityID entity, List<solnerex.core.match.EntityID> targetingEntities)
		{
			match.StackEffects.GetTargetingEntities(entity, targetingEntities);

			solnerex.core.match.EntityComponent entityComponent;
			if (match.Entities.All.TryGetValue(entity, out entityComponent) && !EntityUtil.IsPlayer(entityComponent))
			{
			    foreach (var child in entityComponent.Children)
			    {
			        getTargetingEntities(child.EntityID, targetingEntities);
			    }
			}
		}

		GameObject createStatusHanger(Statuses type)
		{
			Hanger hanger = hangerTypes.SimpleHanger.Instantiate();
			setColor(type, hanger.GetComponent<HangerColor>());
			// The localization key is built from the enum name of the status.
			hanger.Description = L.LT("hanger.gameterms." + type + ".description");
			return hanger.gameObject;
		}

		GameObject createGameTermHanger(string type)
		{
			return createBasicHanger("hanger.gameterms." + type + ".description");
		}

		GameObject createBasicHanger(string description)
		{
			Hanger hanger = hangerTypes.SimpleHanger.Instantiate();
			hanger.Description = L.LT(description);
			return hanger.gameObject;
		}
		GameObject createWarcryHanger(string type)
		{
			Hanger hanger = hangerTypes.SimpleHanger.Instantiate();
			// Example: a card with Warcry twice gets the multi text with 2 passed in; a single
			// Warcry gets the plain text.
			int repeats = MOZTarget.GetOne<CardTextLookup>().Keywords.GetKeywordCount(Keywords.Warcry);
			hanger.Description = (repeats > 1) ? L.LT("hanger.gameterms.warcry.description.multi", repeats)
												: L.LT("hanger.gameterms.warcry.description");
			return hanger.gameObject;
		}

		GameObject createRevengeHanger(string revengeString)
		{
			Hanger hanger = hangerTypes.SimpleHanger.Instantiate();
			switch (revengeString)
			{
				case "RevengeUnit": hanger.Description = L.LT("hanger.gameterms.revenge.description.unit"); break;
				case "RevengeSpell": hanger.Description = L.LT("hanger.gameterms.revenge.description.spell"); break;
				// The default case covers plain Revenge, used when the target has no CardTypeData.
				default: hanger.Description = L.LT("hanger.gameterms.revenge.description"); break;
			}
			return hanger.gameObject;
		}

		GameObject createCardHanger(DataComposition source, bool isStack)
		{
			// The prefab comes from HangerTypes.GetHangerForCard, and HangerMOZSource is pointed
			// back at this hanger set's target.
			SubscriptionProvider hanger = hangerTypes.GetHangerForCard(source).Instantiate();
			setColor(source, hanger.GetComponent<HangerColor>(), isStack);
			hanger.GetComponent<HangerMOZSource>().Source = MOZTarget;
			hanger.Data = source;
			return hanger.gameObject;
		}

		void setColor(Statuses type, HangerColor hanger)
		{
			// Statuses other than these two keep the prefab's own color.
			if(type == Statuses.Stunned) hanger.SetColor(HarmfulColor);
			else if(type == Statuses.Pacified) hanger.SetColor(BeneficialColor);
		}

		void setColor(DataComposition source, HangerColor hanger, bool isStack)
		{
			CardTypeData cardTypeData = null;
			// Stack color wins. Otherwise Cursed is harmful and Weapon is beneficial, so a card
			// that is both shows harmful; anything else keeps the prefab color.
			if (isStack) hanger.SetColor(StackColor);
			else if(source.TryGetOne(out cardTypeData))
			{
				if(cardTypeData.HasSubtype(Subtypes.Cursed)) hanger.SetColor(HarmfulColor);
				else if(cardTypeData.HasSubtype(Subtypes.Weapon)) hanger.SetColor(BeneficialColor);
			}
		}

		/// <summary>
		/// Called on a prefab reference: it instantiates a copy under parent and configures that
		/// copy, ending with UpdateParameters so zoom, delay and noAnimate reach its animator.
		/// </summary>
		public Hangers Create(Transform parent, DataComposition MOZTarget, bool zoom, float delay, bool noAnimate)
		{
			var result = this.Instantiate(parent);
			result.MOZTarget = MOZTarget;
			result.zoom = zoom;
			result.delay = delay;
			result.InitializeVirtualHangers();
			result.noAnimate = noAnimate;
			result.UpdateParameters();
			return result;
		}

		/// <summary>
		/// Starts from cardBounds shifted by the cached card offset and scaled into this object's
		/// frame, then adds the side hangers and any stack hangers. Once generated, the side that
		/// actually holds hangers is measured, while newOnRight still picks the offset and scale
		/// applied.
		/// </summary>
		public Bounds Measure(bool newOnRight, Bounds cardBounds, bool respectWidth = true)
		{
			var combinedBounds = cardBounds;
            // We don't want to factor scale into the bounds calculations because that would make the area we measure
            // into the canvastransform's local space, which could cause undesired variable-scaling behavior.
            combinedBounds.center += cardOffset;
			combinedBounds.size = Vector3.Scale(combinedBounds.size, cardRelativeScale);

			IList<HangerEntry> hangerEntries = getHangerEntries();
			if(hangerEntries.Count > 0)
            {
                Bounds boundsToAdd;
                if(newOnRight)
                {
                    boundsToAdd = localBounds(hasGenerated && !onRight ? LeftHangers : RightHangers,
                                              rightHangerOffset, rightHangersRelativeScale);
                }
                else
                {
                    boundsToAdd = localBounds(hasGenerated && onRight ? RightHangers : LeftHangers,
                                              leftHangerOffset, leftHangersRelativeScale);
                }

                // A zero-width box means only the hangers' center x can widen the result, while
                // their height and depth still count.
                if(!respectWidth) boundsToAdd = new Bounds(boundsToAdd.center, new Vector3(0, boundsToAdd.size.y, boundsToAdd.size.z));

			    combinedBounds.Encapsulate(boundsToAdd);
            }

			IList<HangerEntry> stackEntries = getStackHangerEntries();
			if(stackEntries.Count > 0) combinedBounds.Encapsulate(localBounds(StackHangers, stackHangerOffset, stackHangersRelativeScale));

			return combinedBounds;
		}

		Bounds localBounds(LayoutItemPositioner layout, Vector3 offset, Vector3 relativeScale)
		{
			// Before GenerateHangers runs, these bounds come from the placeholder items set by
			// InitializeVirtualHangers.
			var bounds = layout.EncapsulatingBounds;
            bounds.size = Vector3.Scale(bounds.size, relativeScale);
			bounds.center += offset;
			return bounds;
		}

        // For an objects that is many levels removed from our parent, approximate their scale relative to the parent.
        Vector3 approximateRelativeScale(Transform parent, Transform child)
        {
            // This product maps parent-local space into child-local space. Each column's length is
            // how far one parent unit stretches in child units, so its inverse is the child's
            // scale relative to the parent. Example: a child at world scale 0.5 under a parent at
            // 1 gives length 2, so the relative scale is 0.5.
            var approxTransform = child.worldToLocalMatrix * parent.localToWorldMatrix;
            return new Vector3(1 / approxTransform.GetColumn(0).magnitude,
                  1 / approxTransform.GetColumn(1).magnitude,
                  1 / approxTransform.GetColumn(2).magnitude);
        }

        void calculateOffsetsAndScales()
        {
            // InverseTransformVector removes this transform's rotation and scale from the
            // world-space difference, giving the offset in local units.
            leftHangerOffset = transform.InverseTransformVector(LeftHangers.transform.position - transform.position);
            rightHangerOffset = transform.InverseTransformVector(RightHangers.transform.position - transform.position);
            stackHangerOffset = transform.InverseTransformVector(StackHangers.transform.position - transform.position);
            cardOffset = transform.InverseTransformVector(MOZCard.position - transform.position);

            leftHangersRelativeScale = approximateRelativeScale(transform, LeftHangers.transform);
            rightHangersRelativeScale = approximateRelativeScale(transform, RightHangers.transform);
            stackHangersRelativeScale = approximateRelativeScale(transform, StackHangers.transform);
            cardRelativeScale = approximateRelativeScale(transform, MOZCard);
        }
	}
}
