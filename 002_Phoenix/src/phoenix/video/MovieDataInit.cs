/*
 * On Awake, wraps the serialized MovieModel in a new DataComposition and assigns it to the
 * required SubscriptionProvider on the same object.
 */
using System;
using solnerex.core.data.composition;
using solnerex.core.errorInfo;
using UnityEngine;

namespace phoenix.video
{
	[RequireComponent(typeof(SubscriptionProvider))]
	public class MovieDataInit : MonoBehaviour
	{
		[SerializeField] private MovieModel movieData = null;
		
		public SubscriptionProvider SubscriptionProvider
		{
			get
			{
				return GetComponent<SubscriptionProvider>();
			}
		}
		
		
		private void Awake()
		{
			if(SubscriptionProvider.Data != null)
			{
				// Initialising twice would replace existing data, so it throws instead.
				throw new Exception("Data already initialized!");
			}
			
			SubscriptionProvider.Data = new DataComposition(movieData);
		}
	}
}
