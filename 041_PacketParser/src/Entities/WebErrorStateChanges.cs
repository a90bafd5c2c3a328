using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// One change of the state of a grouped error (see WebErrorLogSum): who changed it and when,
    /// from which state to which, with the priority it got, a note and the user it was referred to.
    /// </summary>
    public class WebErrorStateChanges
    {
        public DateTime DateM { get; set; }
        public int UserId { get; set; }
        public short OldState { get; set; }
        public short NewState { get; set; }
        public string Description { get; set; }
        public Priority Priority { get; set; }
        /// <summary>
        /// The user the error was handed to; null when it was not referred.
        /// </summary>
        public int? ReferedUser { get; set; }
    }
}
