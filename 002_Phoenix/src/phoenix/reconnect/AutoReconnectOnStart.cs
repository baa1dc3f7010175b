/*
 * After the configured delay from start, asks ReconnectStatus to reconnect.
 */
using System.Collections;
using UnityEngine;
using solnerex.core;

namespace phoenix.reconnect
{
	public class AutoReconnectOnStart : MonoBehaviour
	{
		[SerializeField] private float autoReconnectDelaySecs = 2f;

		private IEnumerator Start()
		{
			yield return new WaitForSeconds( autoReconnectDelaySecs );
			
			Finder.FindOrThrow<ReconnectStatus>().Reconnect();
		}
	}
}
