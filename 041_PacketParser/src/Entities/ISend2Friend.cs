/*
 * Describes a send-to-friend message with the sender CustomerGuid, recipient name, email and
 * mobile, a message, an IP, an SMS id and status, and a type.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface ISend2Friend : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid CustomerGuid { get; set; }
        DateTime DateM { get; set; }
        /// <summary>
        /// DateSh is get-only, while DateM is settable.
        /// </summary>
        string DateSh { get; }
        string Email { get; set; }
        string Family { get; set; }
        /// <summary>
        /// Gender and SmsSt are shorts, and Type is an int.
        /// </summary>
        short Gender { get; set; }
        string Ip { get; set; }
        string Message { get; set; }
        string Mob { get; set; }
        string Name { get; set; }
        long SmsId { get; set; }
        short SmsSt { get; set; }
        int Type { get; set; }
    }
}
