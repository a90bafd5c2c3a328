/*
 * Synchronously looks up one WebCus by its tafsil Guid.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Interfaces
{
    public interface ICusDal
    {
        WebCus Get(Guid tafsilGuid);
    }
}
