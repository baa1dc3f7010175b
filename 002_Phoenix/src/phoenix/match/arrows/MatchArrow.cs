/*
 * Pairs a Vectrosity line and its own tail material with an arc arrow model. Create builds all
 * three from a template, SetEndpoints updates the model and redraws the line, SetColor tints the
 * material, and Dispose destroys the line.
 */
using UnityEngine;
using System;
using Vectrosity;
using System.Collections.Generic;

namespace phoenix.match.arrows
{
	public class MatchArrow : IDisposable
	{
		private readonly IArrowModel model;

		private readonly VectorLine line;
		private readonly Material tailMaterial;

		private int tintHash;

		/// <summary>
		/// Private, so Create is the only way to build an arrow; any null argument throws
		/// ArgumentNullException.
		/// </summary>
		private MatchArrow(IArrowModel model, VectorLine line, Material tailMaterial)
		{
			if (model == null || line == null || tailMaterial == null)
			{
				throw new ArgumentNullException();
			}

			this.model = model;
			this.line = line;
			this.tailMaterial = tailMaterial;
		}

		public void SetEndpoints(Vector3 startPoint, Vector3 endPoint)
		{
			model.StartPoint = startPoint;
			model.EndPoint = endPoint;
			// The line holds just the two points created in Create, overwritten here before each
			// draw.
			line.points3[0] = startPoint;
			line.points3[1] = endPoint;

			line.Draw();
		}

		public void SetColor(Color color)
		{
			// The shader property id is looked up on first use; 0 marks it as not fetched yet.
			if (tintHash == 0)
			{
				tintHash = Shader.PropertyToID("_tint");
			}

			tailMaterial.SetColor(tintHash, color);
		}

		public void Dispose()
		{
			VectorLine temp = line;
			VectorLine.Destroy(ref temp);
		}

		public static MatchArrow Create(ArcArrowTemplate prefab)
		{
			var model = new ArcArrowModel();
			model.CurveHeight = prefab.CurveHeight;
			model.PointCount = prefab.PointCount;
			model.Width = prefab.Width;

			// Each arrow gets its own instantiated tail material, which is the one SetColor tints.
			var tailMaterial = GameObjectUtil.Instantiate(prefab.TailMaterial);

			var line = new VectorLine("Arrow", new List<Vector3> { Vector3.zero, Vector3.forward },
				prefab.TailMaterial.mainTexture, model.Width, LineType.Continuous, Joins.Weld)
			{
				endCap = prefab.name,
				material = tailMaterial,
				continuousTexture = true
			};

			return new MatchArrow(model, line, tailMaterial);
		}
	}
}
