namespace Arthea.Socials
{
    /// <summary>
    /// A social action and its messages; a null message is not sent.
    /// </summary>
    public class Social
    {
        /// <summary>
        /// For deserialization.
        /// </summary>
        public Social()
        {
        }

        public Social(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Sent to the actor when no argument is given.
        /// </summary>
        public string CharNoArg { get; set; }

        public string OthersNoArg { get; set; }

        /// <summary>
        /// Sent to the actor when the target is in the room.
        /// </summary>
        public string CharFound { get; set; }

        public string OthersFound { get; set; }

        public string VictimFound { get; set; }

        /// <summary>
        /// Sent to the actor when the target is not here.
        /// </summary>
        public string CharNotFound { get; set; }

        /// <summary>
        /// Sent to the actor when the target is the actor.
        /// </summary>
        public string CharSelf { get; set; }

        public string OthersSelf { get; set; }
    }
}
