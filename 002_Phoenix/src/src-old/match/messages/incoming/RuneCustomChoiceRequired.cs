using solnerex.core.data.JSON;

/// <summary>
/// A serialized representation of a RuneCustomChoice.
/// </summary>
[SolnerexJsonMessage(false)]
public class RuneCustomChoiceRequired : CustomChoiceRequired
{

}
