/*
 * Builds the achievement list once at Start. Every achievement is sorted with completed ones first
 * and then by display name, and each eligible one gets a complete or incomplete prefab row under
 * this transform, stored in a map keyed by achievement. Repeated reorder passes over that map then
 * move each sub-achievement row directly below its parent's row. Start must fill the statuses and
 * achievements fields before any status or parent lookup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.ids;
using phoenix;
using phoenix.attributes;
using UnityEngine;

namespace phoenix.achievements {

	class AchievementDisplay : MonoBehaviour {

		[SerializeField]
		private SubscriptionProvider incompletePrefab = null;

		[SerializeField]
		private SubscriptionProvider completePrefab = null;

		private Achievements achievementProvider;
		private AchievementStatuses statuses;

		void Start() {
			statuses = Finder.FindOrThrow<AchievementStatuses>();
			achievementProvider = Finder.FindOrThrow<Achievements>();

			List<AchievementComponent> achievements = achievementProvider.All.Values.ToList();
			// OrderBy on the negated flag puts completed achievements first, because false sorts
			// before true; ties are then ordered alphabetically by display name.
			achievements = achievements.OrderBy(a => !isCompleted(a)).ThenBy(a => a.Name.DisplayText).ToList();

			Dictionary<AchievementComponent, GameObject> instances = new Dictionary<AchievementComponent, GameObject>();
			foreach (AchievementComponent achievement in achievements) {
				ReadOnlyAttributes attributes = new ReadOnlyAttributes(achievement);
				// Only achievements whose AchievementPoints attribute is set and above zero get a
				// row; a null or 0 value skips the achievement entirely.
				bool displayAchievement = attributes.GetAttribute(PhoenixAttributes.AchievementPoints).Value.HasValue && attributes.GetAttribute(PhoenixAttributes.AchievementPoints).Value.Value > 0;
				bool hidden = attributes.GetAttribute(PhoenixAttributes.Hidden).Value.HasValue && attributes.GetAttribute(PhoenixAttributes.Hidden).Value.Value;

				if (displayAchievement) {
					AchievementStatus status;
					bool completed = isCompleted(achievement, out status);

					// A hidden achievement gets a row only once it is completed; a non-hidden one
					// with points always gets a row.
					bool showCompleted = !hidden || status.IsCompleted();
					if (showCompleted) {
						SubscriptionProvider instance = completed ? completePrefab : incompletePrefab;
						SubscriptionProvider newInstance = Instantiate(instance);
						newInstance.transform.SetParent(this.transform, false);

						newInstance.Data = achievement.Composition;

						newInstance.transform.SetAsLastSibling();

						instances.Add(achievement, newInstance.gameObject);
					}
				}
			}

			// sort the progress items so that sub-achievements are directly below their parent achievement
			int count = 1;
			int iter = 0;
			int maxIter = 20;
			// Moving one row shifts the sibling indices of the others, so a single pass can leave
			// rows out of place. Passes repeat until one finds no misplaced child or 20 passes
			// have run.
			while (count != 0 && iter < maxIter) {
				count = sortInstances(instances);
				iter++;
			}
		}

		private bool isCompleted(AchievementComponent achievement) {
			AchievementStatus status;
			return isCompleted(achievement, out status);
		}

		private bool isCompleted(AchievementComponent achievement, out AchievementStatus status) {
			status = statuses.All[achievement.AchievementID];
			return status.IsCompleted();
		}

		/// <summary>
		/// Returns how many child rows were not directly below their parent when checked, and moves
		/// each child row to parentIndex + 1 as it goes. Children whose parent has no row, or whose
		/// completion state differs from the parent's, stay where the completed-first sort put
		/// them.
		/// </summary>
		private int sortInstances(Dictionary<AchievementComponent, GameObject> instances) {
			int misorderedCount = 0;
			foreach (KeyValuePair<AchievementComponent, GameObject> child in instances) {
				AchievementID parentID = getParentID(achievementProvider.All, child.Key);

				// If this achievement has a parent
				if (parentID != null) {
					KeyValuePair<AchievementComponent, GameObject> parentInstance = instances.FirstOrDefault(x => x.Key.AchievementID == parentID);

					// and the parent achievement is in the list
					if (!parentInstance.Equals(default(KeyValuePair<AchievementComponent, GameObject>))) {
						// and they're either both completed or both not completed
						if (isCompleted(parentInstance.Key) == isCompleted(child.Key)) {
							int parentIndex = parentInstance.Value.transform.GetSiblingIndex();
							int childIndex = child.Value.transform.GetSiblingIndex();

							if (childIndex != parentIndex + 1) {
								misorderedCount++;
							}

							// move the child to be directly below the parent
							child.Value.transform.SetSiblingIndex(parentIndex + 1);
						}
					}
				}
			}

			return misorderedCount;
		}

		private AchievementID getParentID(IDictionary<AchievementID, AchievementComponent> all, AchievementComponent child) {
			ReadOnlyAttributes childAttributes = new ReadOnlyAttributes(child);
			AchievementID parentID = childAttributes.GetAttribute(PhoenixAttributes.ParentAchievement).Value;
			return parentID;
		}
	}
}
