/*
 * Contract that reads error-report entries for one tafsil Guid, given a count and a DateTime; same
 * shape as the data-transfer repository.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.CRM;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Server.Core.Crm
{
    public interface ILastErrorReportCrmRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebLastErrorReportCrm>>> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate);
    }
}
