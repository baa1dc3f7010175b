/*
 * When the object starts, asks LocalCollectionViewState to attempt first-time initialization.
 */
using UnityEngine;
using solnerex.core;

namespace phoenix
{
	public class CheckInitializeLocalCollectionView : MonoBehaviour
	{
		private void Start()
		{
			Finder.FindOrThrow<LocalCollectionViewState>().AttemptFirstTimeInitialization();
		}
	}
}
