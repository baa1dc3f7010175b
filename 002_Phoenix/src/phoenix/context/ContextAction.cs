/*
 * Begins or ends a named context through ContextObjectUtil when PerformAction is invoked. Begin
 * creates the context only if none exists yet, so repeated calls don't create a second one. End
 * cleans it up.
 */
using phoenix.command;
using UnityEngine;


namespace phoenix.context
{
	internal class ContextAction : MonoBehaviour
	{
		public enum ActionType
		{
			Begin,
			End,
		}
		[SerializeField] private string contextName;
		[SerializeField] private ActionType action;

		public void PerformAction()
		{
			switch (action)
			{
				case ActionType.Begin:
					if (ContextObjectUtil.GetContextObject(contextName) == null)
					{
						ContextObjectUtil.CreateContextObject(contextName);
					}

					break;
				case ActionType.End:
					ContextObjectUtil.CleanupContextObject(contextName, true);
					break;
				default:
					// Reached only if action holds a value outside the enum, for example one
					// produced by a cast.
					throw new System.InvalidOperationException("Unidentified action type: " + action);
			}
		}
	}
}
