using phoenix.enums;

namespace phoenix.data.events.UI.opponent
{
    /// <summary>One opponent of an event's run as its screens show it: how the player fared against it, its name and
    /// picture, the round it stands at and the losses the player took against it.</summary>
    public class OpponentDisplayData
    {
        public readonly OpponentStatus Status;
        public readonly string Name;
        public readonly string Image;
        public readonly int Round;
        public readonly int Losses;

        public OpponentDisplayData(OpponentStatus status, string name, string image, int round, int losses)
        {
            Status = status;
            Name = name;
            Image = image;
            Round = round;
            Losses = losses;
        }
    }
}
