/*
 * Fires one of two UnityEvents on each product change, depending on whether the product's tags
 * contain the configured tag.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

namespace phoenix.commerce.renderers
{
	public class ProductTagRenderer : Subscriber<ProductData>
	{
		[SerializeField]
		private string productTag = "New";

		[SerializeField]
		private UnityEvent hasTag = new UnityEvent();

		[SerializeField]
		private UnityEvent doesntHaveTag = new UnityEvent();

		protected override void modelChanged()
		{
			if (base.Model != null)
			{
				// Both sides are lowercased, so "NEW" matches the default "New".
				if (base.Model.ProductTags.Select(s => s.ToLower()).Contains(productTag.ToLower()))
				{
					hasTag.Invoke();
					return;
				}
			}
			
			// Also reached when the model is null, so exactly one of the two events fires on every
			// change.
			doesntHaveTag.Invoke();
		}
	}
}
