/*
 * Unparents marked objects from a hierarchy so they are not destroyed along with it when the
 * parent GameObject is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace phoenix.animation.effects
{
	public class DetachOnDestroy : MonoBehaviour
	{
		/// <summary>
		/// Shared buffer filled by RunDestroy and emptied in the finally block, so no component
		/// references stay in it between calls.
		/// </summary>
		private static readonly List<DetachOnDestroy> cachedList = new List<DetachOnDestroy>();

		public void Destroying()
		{
		    transform.SetParent(null);
		}

		public static void RunDestroy(GameObject parent)
		{
		    parent.GetComponentsInChildren(cachedList);
		    try
		    {
		        foreach (DetachOnDestroy destroy in cachedList)
		            destroy.Destroying();
		    }
		    finally
		    {
		        cachedList.Clear();
		    }
		}
	}
}
