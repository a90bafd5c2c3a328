using System;

namespace PacketParser.Entities.Interfaces.Global
{
    /// <summary>
    /// A notice pushed to the users of a source, shown up to DisplayCount times until ExpireDate.
    /// Its change time is ModifiedDate.
    /// </summary>
    public interface IPushNotification : IHasJustGuid
    {
        string Message { get; set; }
        string Title { get; set; }
        EnPushNotificationType Type { get; set; }
        short DisplayCount { get; set; }
        ENSource Source { get; set; }
        DateTime Date { get; set; }
        DateTime ExpireDate { get; set; }
        DateTime ModifiedDate { get; set; }
        bool Status { get; }
    }
}
