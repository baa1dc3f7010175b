/*
 * Holds campaign nodes grouped by chapter key, built from MicroCampaignDisplayNodeData messages,
 * and answers chapter and progress queries over them. AddNode turns each message into a
 * DataComposition of node, play, visual, status, name, description, image, avatar and optional
 * audio components, and keeps each chapter sorted by NodeIndex. Query methods take chapter indices
 * as positions in ascending key order, not raw keys: keys 1, 3 and 7 map to indices 0, 1 and 2.
 */
using System;
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.match;
using phoenix.advancedCampaign.messages;
using phoenix.attributes;
using phoenix.campaign;
using phoenix.campaign.data;
using phoenix.data.audio;
using phoenix.data.basic;
using phoenix.enums;
using phoenix.match.data.player;
using phoenix.Utils;
using UnityEngine;


namespace phoenix.advancedCampaign.data
{
	/// <summary>
	/// Represents all the nodes in the campaign.
	/// </summary>
	public class AdvancedCampaignNodeData : DataComponent
	{
		/// <summary>
		/// Keyed by the MicroCampaignWing attribute; keys need not be contiguous, which is why the
		/// queries sort by key and work with positions.
		/// </summary>
		protected readonly VersionedMap<int, VersionedList<DataComposition>> nodesByChapter = new VersionedMap<int, VersionedList<DataComposition>>();

		public int ChapterCount { get { return nodesByChapter.Count; } }

		public void AddNode(MicroCampaignDisplayNodeData nodeDataMsg)
		{
			if (nodeDataMsg == null)
			{
				Debug.LogError("Can't generate campaign node data from null message data.");
				return;
			}

			// A missing wing attribute puts the node under chapter key 0.
			int chapterIndex = nodeDataMsg.Attributes.GetAttribute<int?>(PhoenixAttributes.MicroCampaignWing).Value ?? 0;
			if (!nodesByChapter.ContainsKey(chapterIndex))
			{
				nodesByChapter[chapterIndex] = new VersionedList<DataComposition>();
			}

			var newNode = constructNodeData(nodeDataMsg);
			var chapterNodes = nodesByChapter[chapterIndex];
			// Inserts before the first node with a greater NodeIndex, so equal indices go after
			// existing ones and i == Count appends; for example, indices 1, 4 plus a new 3 give 1,
			// 3, 4.
			for (int i = 0; i <= chapterNodes.Count; ++i)
			{
				if (i == chapterNodes.Count || chapterNodes[i].GetOne<NodeData>().NodeIndex > newNode.GetOne<NodeData>().NodeIndex)
				{
					chapterNodes.Insert(i, newNode);
					break;
				}
			}
		}

		/// <summary>
		/// Removes only the first node whose NodeData.Node equals the message NodeId, and does
		/// nothing if none matches.
		/// </summary>
		public void RemoveMatchingNode(MicroCampaignDisplayNodeData nodeDataMsg)
		{
			DataComposition node;
			VersionedList<DataComposition> chapter;
			if (findMatchingNode(nodeDataMsg, out node, out chapter))
				chapter.Remove(node);
		}

		public ReadOnlyVersionedList<DataComposition> GetNodesForChapter(int chapterIndex)
		{
			// An out-of-range index returns null, and ChapterHasValidSelectableNode relies on that
			// to report failure.
			if (chapterIndex < 0 || chapterIndex >= nodesByChapter.Count)
			{
				Debug.LogErrorFormat("Chapter index {0} is out of range.", chapterIndex);
				return null;
			}

			// ElementAt over the key-sorted pairs turns a position into a chapter, so index 1 with
			// keys 0 and 5 returns the nodes under key 5.
			var chapterData = nodesByChapter.OrderBy(x => x.Key).ElementAt(chapterIndex).Value;
			return chapterData.AsReadOnly;
		}

		public int GetChapterForNode(DataComposition node)
		{
			// Result is the position, in ascending key order, of the first chapter that contains
			// the node.
			return nodesByChapter
				.OrderBy(x => x.Key)
				.FirstIndexOf(chapter => chapter.Value.Contains(node));
		}

		public DataComposition GetFirstAvailableNode()
		{
			// Chapters are flattened in key order and then node order, so this is the earliest
			// Available node, or null if there is none.
			return nodesByChapter
				.OrderBy(x => x.Key)
				.SelectMany(chapter => chapter.Value)
				.FirstOrDefault(node => node.GetOne<NodeData>().Status == OpponentStatus.Available);
		}

		public SolitaireID GetPreviouslyCompletedNode()
		{
			// LastOrDefault over the same flattened order picks the latest Complete node.
			var completedNode = nodesByChapter
				.OrderBy(x => x.Key)
				.SelectMany(chapter => chapter.Value)
				.LastOrDefault(node => node.GetOne<NodeData>().Status == OpponentStatus.Complete);

			if (completedNode != null)
				return completedNode.GetOne<NodeData>().SolitaireID;
			return null;
		}

		public int GetFirstAvailableChapterIndex()
		{
			return nodesByChapter.OrderBy(x => x.Key).FirstIndexOf(chapter => chapter.Value.Any(node => node.GetOne<NodeData>().Status == OpponentStatus.Available));
		}

		public int GetLastVisibleChapterIndex()
		{
			// Searches from the highest key down for a chapter with a node that is neither Hidden
			// nor Invisible, then maps the reversed position back: with 4 chapters and a match at
			// reversed position 1, the result is 4 - 1 - 1 = 2.
			return nodesByChapter.Count - 1 - nodesByChapter.OrderByDescending(x => x.Key).FirstIndexOf(chapter => chapter.Value.Any(a => a.GetOne<NodeData>().Status != OpponentStatus.Hidden && !a.GetOne<CampaignNodeVisualData>().Invisible));
		}

		public bool IsChapterComplete(int chapterIndex)
		{
			if (chapterIndex < 0 || chapterIndex >= nodesByChapter.Count)
			{
				Debug.LogErrorFormat("Chapter index {0} is out of range.", chapterIndex);
				return false;
			}

			var chapterData = nodesByChapter.OrderBy(x => x.Key).ElementAt(chapterIndex).Value;
			// Every node must have IsCompleteData set; a chapter left empty by RemoveMatchingNode
			// counts as complete, because All is true on an empty list.
			return chapterData.All(a => a.GetOne<IsCompleteData>().IsComplete);
		}

		public int GetCompletedChapterCount()
		{
			// Uses the same all-nodes-complete rule per chapter, so key order does not matter
			// here.
			return nodesByChapter.Sum(chapter => chapter.Value.All(a => a.GetOne<IsCompleteData>().IsComplete) ? 1 : 0);
		}

		public bool ChapterHasValidSelectableNode(int chapterIndex, bool allowCompleted, out int validChapterIndex, out DataComposition validSelectableNode)
		{
			var chapterData = GetNodesForChapter(chapterIndex);
			if (chapterData == null)
			{
				validSelectableNode = null;
				validChapterIndex = -1;
				return false;
			}

			// Prefers the first Available node; only when there is none and allowCompleted is true
			// does it fall back to the first replayable Complete node.
			validSelectableNode = chapterData.FirstOrDefault(a => IsSelectableNode(a, false));
			if (validSelectableNode == null && allowCompleted)
			{
				validSelectableNode = chapterData.FirstOrDefault(a => IsSelectableNode(a, true));
			}

			if (validSelectableNode != null)
			{
				validChapterIndex = chapterIndex;
				return true;
			}

			validChapterIndex = -1;
			return false;
		}

		/// <summary>
		/// Invisible nodes are never selectable; Available always qualifies, and Complete qualifies
		/// only when allowCompleted is set and the node is Replayable.
		/// </summary>
		public static bool IsSelectableNode(DataComposition node, bool allowCompleted)
		{
			var visual = node.GetOne<CampaignNodeVisualData>();

			if (visual.Invisible)
				return false;

			var data = node.GetOne<NodeData>();
			var playData = node.GetOne<CampaignNodePlayData>();
			return data.Status == OpponentStatus.Available || (allowCompleted && data.Status == OpponentStatus.Complete && playData.Replayable);
		}
		private static DataComposition constructNodeData(MicroCampaignDisplayNodeData nodeDataMsg)
		{
			// The status is parsed once and feeds both NodeData and the three Is*Data flags, so
			// they agree when the node is built.
			var status = EnumUtil.ParseOrDefault<OpponentStatus>(nodeDataMsg.Status);

			var composition = new DataComposition(
				new NodeData(nodeDataMsg.NodeId, status, nodeDataMsg.Attributes),
				new CampaignNodePlayData(
					nodeDataMsg.Attributes.GetAttribute<bool?>(PhoenixAttributes.MicroCampaignDeckSelect).Value ?? false,
					nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.MovieToPlay).Value,
					nodeDataMsg.Attributes.GetAttribute<bool?>(PhoenixAttributes.PlayImmediately).Value ?? false,
					nodeDataMsg.Attributes.GetAttribute<bool?>(PhoenixAttributes.Replayable).Value ?? false
				),
				new CampaignNodeVisualData(
					nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.MicroCampaignPageImage).Value,
					nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.MicroCampaignWingImage).Value,
					nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.CampaignNodeStyle).Value,
					nodeDataMsg.Attributes.GetAttribute<bool?>(PhoenixAttributes.InvisibleNode).Value ?? false
				),
				new IsAvailableData(status == OpponentStatus.Available),
				new IsHiddenData(status == OpponentStatus.Hidden),
				new IsCompleteData(status == OpponentStatus.Complete),
				new solnerex.core.data.NameData(nodeDataMsg.Attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.Name)),
				new LocalizedDescription(nodeDataMsg.Attributes.GetAttribute<solnerex.core.localization.LocalizableText>(PhoenixAttributes.Description).Value),
				new BasicImage(nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.CardImage).Value),
				new AvatarData(nodeDataMsg.Attributes)
			);
			// AudioItemData is present only when the AudioItem attribute is non-empty, so readers
			// must treat it as optional.
			if (!string.IsNullOrEmpty(nodeDataMsg.Attributes.GetAttribute<string>(PhoenixAttributes.AudioItem).Value))
			{
				composition.Add(new AudioItemData(nodeDataMsg.Attributes));
			}

			return composition;
		}

		private bool findMatchingNode(MicroCampaignDisplayNodeData nodeDataMsg, out DataComposition matchingNode, out VersionedList<DataComposition> containingChapter)
		{
			matchingNode = null;
			containingChapter = null;
			// Stops at the first chapter holding a node whose Node equals the message NodeId,
			// returning that node and its chapter list.
			foreach (var chapter in nodesByChapter.Values)
			{
				matchingNode = chapter.FirstOrDefault(node => node.GetOne<NodeData>().Node == nodeDataMsg.NodeId);
				if (matchingNode != null)
				{
					containingChapter = chapter;
					return true;
				}
			}

			return false;
		}

		public override string ToString()
		{
			// Calls every chapter query, so building this string walks all nodes several times.
			return string.Format("[{0}: Chapters: {1}, Completed: {2} FirstAvailable: {3}, LastVisible: {4}]", base.ToString(), ChapterCount, GetCompletedChapterCount(), GetFirstAvailableChapterIndex(), GetLastVisibleChapterIndex());
		}
	}
}
