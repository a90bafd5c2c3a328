/*
 * Declares a calendar aggregator that is itself an ITaghvim and can load all ITaghvim records for
 * a context, save itself, or save a batch.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces.Attendance;

namespace PacketParser.Attendance.ITaghvinUtilities
{
    public interface ICallendarAggregator : ITaghvim
    {
        Task<IEnumerable<ITaghvim>> GetAllAsync(string contextGuid, string tranName = "");
        Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, string tranName = "");
        /// <summary>
        /// Of the three methods, only this batch save takes a cancellation token.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, string contextGuid, IEnumerable<ITaghvim> LstBussiness);
    }
}
