/*
 * Declares the fields shared by every SMS record: id, number, message text, date, customer id and
 * a status flag.
 */
using System;


namespace PacketParser.Payamak.Interfaces.Entities
{


    public interface IBaseSms
    {
        Int32 ID { get; set; }
        string Number { get; set; }
        string Message { get; set; }
        DateTime DateM { get; set; }
        Int32 CustomerId { get; set; }
        bool ST { get; set; }
    }

}
