/*
 * At Start, activates every listed object if any of the named contexts currently exists, and
 * deactivates them otherwise. Later context changes are not observed, and an empty contexts array
 * counts as no context.
 */
using phoenix.command;
using System.Linq;
using UnityEngine;

namespace phoenix.context
{
	internal class ContextObject : MonoBehaviour
	{
		[SerializeField] private GameObject[] enabledObjects = new GameObject[1];
		[SerializeField] private string[] contexts = new string[1];

		private void Start()
		{
			bool anyContext = contexts.Any(x => ContextObjectUtil.GetContextObject(x) != null);
			foreach (var enable in enabledObjects)
			{
				enable.SetActive(anyContext);
			}
		}
	}

}
