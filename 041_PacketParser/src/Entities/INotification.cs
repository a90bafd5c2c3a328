/*
 * Describes a notification with an action code, a title, a message, two free parameters, a date
 * and optional app and user ids, plus the shared contracts.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface INotification : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short Action { get; set; }
        int? AppId { get; set; }
        DateTime DateM { get; set; }

        /// <summary>
        /// DateSh has only a getter, so code that holds this interface can read it but never assign
        /// it.
        /// </summary>
        string DateSh { get; }

        short DepId { get; set; }

        Guid Id { get; set; }
        string Message { get; set; }
        string Param1 { get; set; }
        string Param2 { get; set; }
        string Title { get; set; }
        short? UserId { get; set; }
    }
}
