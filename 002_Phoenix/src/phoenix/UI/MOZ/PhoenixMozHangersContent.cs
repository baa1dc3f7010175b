/*
 * Shows card hangers as MOZ canvas content. Activate enables the object and hands Hangers a full
 * clone of the target's archetype, preferring an ArchetypeStack's. It then builds the hangers on
 * the side chosen from the last root position. Deactivate clears the target, and Active and
 * TargetData read that target. SetRootScreenPosition rebuilds only when the side flips. Measuring
 * converts hanger bounds to a screen rect for any candidate position.
 */
using UnityEngine;
using solnerex.core.ui.moz;
using phoenix;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.renderer.configData;
using solnerex.core.rendererManagement.configData;
using solnerex.core.data.composition;
using solnerex.core.ui.moz.canvasspace;
using solnerex.core.rendererManagement;
using solnerex.core.util;
using phoenix.cards.hangers;

namespace phoenix.UI.MOZ{
	[RequireComponent(typeof(Hangers))]
	public class PhoenixMozHangersContent :MonoBehaviour, IMozCanvasContent  {
		public Hangers Hangers{
			get{
				return GetComponent<Hangers>();
			}
		}
		[SerializeField]
		Canvas contentCanvas;
		public Canvas ContentCanvas{
			get{
				if(contentCanvas == null)
					contentCanvas = GetComponentInParent<Canvas>();
				return contentCanvas;
			}
		}
		public void Activate(DataComposition targetData)
		{
			gameObject.SetActive(true);

			//full clone archetype, because the clone that is already in scene is hang hierarchy and will be overridden at some point
			DataComposition hangersTarget;
			ArchetypeStack stack = targetData.TryGetOne<ArchetypeStack>();
			if( stack != null)
			{
				hangersTarget = stack.Archetype.FullClone();
			}
			else
			{
				PhoenixArchetype arch = targetData.GetOne<PhoenixArchetype>();
				hangersTarget = arch.FullClone();
			}
			Hangers.MOZTarget = hangersTarget;
			Hangers.InitializeVirtualHangers();
			// Until SetRootScreenPosition has been called the stored position is null, so the
			// hangers default to the right.
			Hangers.GenerateHangers(shouldHangersBeOnRight(curRootScreenPosition));
		}
		public void Deactivate()
		{
			// Clearing MOZTarget is what makes Active report false.
			Hangers.MOZTarget = null;
			gameObject.SetActive(false);
		}
		public DataComposition TargetData
		{
			get
			{
				return Hangers.MOZTarget;
			}
		}
		public bool Active
		{
			get
			{
				return Hangers.MOZTarget != null;
			}
		}

		Vector2? curRootScreenPosition;
		public void SetRootScreenPosition(Vector2 newRootScreenPosition)
		{
			// An unchanged position costs nothing; the stored value is also what Activate later
			// uses to choose a side.
			if( !curRootScreenPosition.HasValue 
				|| curRootScreenPosition.Value != newRootScreenPosition)
			{
				curRootScreenPosition = newRootScreenPosition;
				bool shouldBeOnRight = shouldHangersBeOnRight(curRootScreenPosition);
				if( Hangers.onRight != shouldBeOnRight)
				{
					Hangers.GenerateHangers(shouldBeOnRight);
				}
			}
		}

		public ScreenRect GetScreenAreaOccupiedAtRootPosition(Vector2 rootScreenPosition)
		{
			if( ContentCanvas == null)
			{
				Debug.LogWarning(this +" has no ContentCanvas! Returning (0,0,0x0) for GetScreenAreaOccupiedAtRootPosition()!");
				return new ScreenRect();
			}
			// The side is worked out for the given position, not the current one, so candidate
			// positions can be measured without rebuilding the hangers.
			bool onRight = shouldHangersBeOnRight(rootScreenPosition);
			Bounds b = Hangers.Measure(onRight, new Bounds(Vector3.zero, Vector3.zero));
			// The ContentCanvas check above has already filled the contentCanvas field by this
			// point.
			ScreenRect r = MozUtil.GetScreenRectForCanvasBoundsAtRootScreenPosition(rootScreenPosition, b, getGlobalTransformForHangersBounds(), contentCanvas);
			return r;
		}

		void Start()
		{
			Hangers.InitializeVirtualHangers(false);
		}
		bool shouldHangersBeOnRight(Vector2? atRootScreenPos)
		{
			if(!atRootScreenPos.HasValue) return true;
			// Hangers go right when the root is in the left half of the screen: with Screen.width
			// 1920, x 900 < 960 gives true and x 1000 gives false.
			return atRootScreenPos.Value.x < (Screen.width * 0.5f);
		}
		GlobalTransform getGlobalTransformForHangersBounds()
		{
			GlobalTransform gt = new GlobalTransform(transform);
			// The position becomes relative to the parent, so this needs a parent transform.
			gt.position -= transform.parent.position;
			return gt;
		}
	}
}
