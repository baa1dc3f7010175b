/*
 * Holds an array of GameObjects set in the inspector, empty by default.
 */
using UnityEngine;

namespace phoenix.cinematics
{
	internal class BootstrapCinema : MonoBehaviour
	{
		[SerializeField]
		private GameObject[] essentials = new GameObject[0];
	}
}
