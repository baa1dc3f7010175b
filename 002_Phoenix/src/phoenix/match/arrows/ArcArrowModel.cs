/*
 * Describes an arched arrow between two points through versioned properties, each given markDirty
 * as its change callback. GetPoints turns the current values into a polyline that rises along
 * world Y in a parabola peaking at the midpoint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace phoenix.match.arrows
{
	public class ArcArrowModel : VersionedModel, IArrowModel
	{
		private readonly VersionedProperty<Vector3> _StartPoint;
		private readonly VersionedProperty<Vector3> _EndPoint;
		private readonly VersionedProperty<float> _CurveHeight;
		private readonly VersionedProperty<int> _Width;
		private readonly VersionedProperty<int> _PointCount;

		/// <summary>
		/// The model version at which points were last generated.
		/// </summary>
		private ulong cachedPoints;

		public ArcArrowModel()
			: base()
		{
			_StartPoint = new VersionedProperty<Vector3>(markDirty);
			_EndPoint = new VersionedProperty<Vector3>(markDirty);
			_CurveHeight = new VersionedProperty<float>(markDirty);
			_Width = new VersionedProperty<int>(markDirty, 1);
			_PointCount = new VersionedProperty<int>(markDirty, 2);
		}

		public Vector3 StartPoint
		{
			get { return _StartPoint.Value; }
			set { _StartPoint.Value = value; }
		}

		public Vector3 EndPoint
		{
			get { return _EndPoint.Value; }
			set { _EndPoint.Value = value; }
		}

		public float CurveHeight
		{
			get { return _CurveHeight.Value; }
			set { _CurveHeight.Value = value; }
		}

		public int Width
		{
			get { return _Width.Value; }
			set { _Width.Value = Mathf.Max(1, value); }
		}

		public int PointCount
		{
			get { return _PointCount.Value; }
			set { _PointCount.Value = Mathf.Max(2, value); }
		}

		public void GetPoints(List<Vector3> points)
		{
			// When the version is unchanged the list is left untouched, so callers are expected to
			// pass the same list they had filled before.
			if (cachedPoints != Version)
			{
				cachedPoints = Version;

				var offset = EndPoint - StartPoint;
				var fullMagnitude = offset.magnitude;
				offset.Normalize();

				points.Clear();
				points.Add(StartPoint);

				// PointCount includes both endpoints; at the minimum of 2 no interior points are
				// added.
				int pointCount = PointCount - 1;

				float lengthRatio = 1f / pointCount;
				float pointLength = fullMagnitude / pointCount;
				for (int i = 1; i < pointCount; i++)
				{
					var pRatio = lengthRatio * i;

					// Parabola 1 - (2r - 1)^2, which is 0 at both ends and 1 at the middle. With
					// PointCount 5, r is 0.25, 0.5 and 0.75, giving heights 0.75, 1 and 0.75 times
					// CurveHeight.
					float y = -Mathf.Pow((2f * pRatio) - 1f, 2f) + 1f;
					y *= CurveHeight;

					var point = StartPoint + offset * (pointLength * i);
					point += new Vector3(0f, y, 0);

					points.Add(point);
				}

				points.Add(EndPoint);
			}
		}
	}
}
