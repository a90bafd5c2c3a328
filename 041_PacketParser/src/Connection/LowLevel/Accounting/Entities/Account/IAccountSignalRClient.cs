/*
 * Extends IGenericSignalRClient with a single call that takes lists of moein and tafsil Guids plus
 * an optional status, and returns a decimal wrapped in ReturnedSaveFuncInfoWithValue.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Account
{
    public interface IAccountSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<decimal>> GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName);
    }
}
