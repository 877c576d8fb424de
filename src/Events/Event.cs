namespace RaltaVan.Events
{
    /// <summary>
    /// An event of the game: its type, whether it bubbles up to the dispatchers of the transform's
    /// parents, and the data it carries.
    /// </summary>
    public class Event
    {
        public const string COMPLETE = "complete";

        public string Type { get; private set; }
        public bool Bubbles { get; private set; }
        public object Data { get; private set; }

        public Event(string gType, bool gBubbles, object gData)
        {
            Type = gType;
            Bubbles = gBubbles;
            Data = gData;
        }
    }
}
