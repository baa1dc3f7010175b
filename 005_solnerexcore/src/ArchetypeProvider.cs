/// Provides one archetype's composition (a card shown on its own, as on a page of cards) to the subscribers on its object and below it.
public class ArchetypeProvider : SubscriptionProvider
{
}
