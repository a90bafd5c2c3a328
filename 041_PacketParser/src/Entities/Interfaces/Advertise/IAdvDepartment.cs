using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// An ad department: its title, description and chat settings.
    /// </summary>
    public interface IAdvDepartment : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Title { get; set; }
        string ChatData { get; set; }
        bool IsSendChat { get; set; }
        string Description { get; set; }
        int ChatCount { get; set; }
        string ChatCityData { get; set; }
    }
}
