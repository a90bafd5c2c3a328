/*
 * Lists checked-save rows for one hesab guid, narrowed by report type and a nullable status, as a
 * list wrapped in ReturnedSaveFuncInfoWithValue.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ICheckedSaveSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>> GetAllAsync(
            checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName);
    }
}
