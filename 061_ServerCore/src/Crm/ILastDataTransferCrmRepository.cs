/*
 * Contract that reads data-transfer entries for one tafsil Guid, given a count and a DateTime,
 * wrapped in ReturnedSaveFuncInfoWithValue.
 */
using System;
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using PacketParser.Entities.CRM;
using System.Threading.Tasks;

namespace Server.Core.Crm
{
    public interface ILastDataTransferCrmRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate);
    }
}
