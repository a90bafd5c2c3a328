using System;
using System.Collections.Generic;

namespace PacketParser.Settings.Advertise
{
    /// <summary>
    /// The cities whose advertisers an ad department chats with (kept as JSON in the department's
    /// ChatCityData).
    /// </summary>
    public class AdvDepartmentChatCity
    {
        public List<Guid> CityGuids { get; set; } = new List<Guid>();
    }
}
