/*
 * Reads and saves WebTafsil records. A record can be read by guid, by code, or by hesab type plus
 * code, and a filtered list can be read for a system. The client also suggests the next code
 * within a group.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ITafsilSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebTafsil>>
            GetAsync(
                Guid guid, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<List<WebTafsil>>> GetAllAsync(
            EnSystem system, TafsilFilter filter,
            CancellationToken token, string tranName);

        /// <summary>
        /// Returns a long code for the group guid, chosen by the suggestion mode, wrapped with save
        /// info.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<long>>
            NextCodeInGroupAsync(
                Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tanName);

        Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetByTypeAndCodeAsync(
            HesabType hesabType, long code, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<WebTafsil>>
            GetByCodeAsync(
            long tafsilCode, CancellationToken token, string tranName);

        /// <summary>
        /// Takes an updateAccount flag and a short tryCount; the result holds save info only, with
        /// no value.
        /// </summary>
        Task<ReturnedSaveFuncInfo>
            SaveAsync(WebTafsil tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName);
    }
}
