/*
 * Adds no members; it only gives EntityListTargetInformation a distinct type.
 */
using solnerex.core.match.selection;

namespace phoenix.match.selection
{
	public class TerminalEntityListTargetInformation : EntityListTargetInformation
	{ }
}
