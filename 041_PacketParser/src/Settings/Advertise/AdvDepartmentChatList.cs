using System.Collections.Generic;

namespace PacketParser.Settings.Advertise
{
    /// <summary>
    /// The chat messages an ad department sends to advertisers (kept as JSON in the department's
    /// ChatData).
    /// </summary>
    public class AdvDepartmentChatList
    {
        public List<string> Messages { get; set; } = new List<string>();
    }
}
