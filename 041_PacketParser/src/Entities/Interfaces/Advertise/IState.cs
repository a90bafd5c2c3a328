using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A state (province) whose cities the ads are sent to.
    /// </summary>
    public interface IState : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string StateName { get; set; }
    }
}
