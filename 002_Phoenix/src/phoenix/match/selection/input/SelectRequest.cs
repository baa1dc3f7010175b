/*
 * Carries the entity that a state tries to select, and in Allowed (false until something sets it)
 * whether that selection was accepted.
 */
using solnerex.core.match;

namespace phoenix.match.selection.input
{
	internal class SelectRequest
	{
		public readonly EntityID Entity;
		public bool Allowed;


		public SelectRequest(EntityID entity)
		{
			Entity = entity;
		}
	}
}
