/*
 * Declares a sync run summary with a description, a start time, an optional end time, a read-only
 * ReturnedSaveFuncInfo result and a method to reset results.
 */
using System;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;

namespace EntityCache.Interfaces.Sync
{
    public interface IMasterSendData2Server: IReturnedSaveFuncInfo
    {
        string Description { get; set; }
        DateTime StartSync { get; set; }
        DateTime? EndSync { get; set; }      
        ReturnedSaveFuncInfo Result { get; }
        
        void ResetResults();
    }
}
