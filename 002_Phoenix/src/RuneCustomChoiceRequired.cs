using solnerex.core.data.JSON;
using solnerex.core.match.selection.messages;

/// <summary>
/// A serialized representation of a RuneCustomChoice.
/// </summary>
[SolnerexJsonMessage(false)]
public class RuneCustomChoiceRequired : CustomChoiceRequired
{

}
