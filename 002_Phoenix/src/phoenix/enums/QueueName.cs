namespace phoenix.enums
{
    /// <summary>Matchmaking queues; the name is what the server is asked to queue for.</summary>
    public enum QueueName
    {
        PhoenixOneVsOne,
        PhoenixOneVsOneCasual,
        PhoenixSinglePlayer,
        Ranked,
        Casual,
        RANKED,
        CASUAL
    }
}
