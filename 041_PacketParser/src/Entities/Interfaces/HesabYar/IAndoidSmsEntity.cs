/*
 * A plain SMS record with its own Guid, sender and message text.
 */
using System;

namespace PacketParser.Entities.Interfaces.HesabYar
{
    public interface IAndoidSmsEntity
    {
        Guid Guid { get; set; }
        string Sender { get; set; }
        string Message { get; set; }
    }
}
