/*
 * Keeps upload file parts grouped under a file Guid. SaveAsync writes a part record together with
 * its bytes, and GetBytesAsync reads them back by part Guid. Sent state is set per part with
 * SetSentAsync and reset per file with ResetSentAsync. Count and order reads let a caller follow
 * one file's progress.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IUploadFilePartRepository : IRepository<UploadFilePartBusiness>
    {
        Task<IEnumerable<UploadFilePartBusiness>> GetLastFilePartAsync(int top, bool? status, CancellationToken token, string tranName = "");
        Task ResetSentAsync(Guid fileId, short tryCount, CancellationToken token, string tranName = "");
        /// <summary>
        /// Both count methods take the same fileId, so with 10 parts of which 7 are sent, a caller
        /// sees 3 still to send.
        /// </summary>
        Task<int> GetTotalPartCountAsync(Guid fileId, CancellationToken token, string tranName = "");
        Task<int> GetPartSentCountAsync(Guid fileId, CancellationToken token, string tranName = "");
        Task<List<string>> GetFileOrderAsync(Guid fileId, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid fileid, short tryCount, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> SetSentAsync(Guid filePart, short tryCount, CancellationToken token, string tranName = "");
        Task<Guid> GetFileIdAsync(Guid filePart, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> SaveAsync(UploadFilePartBusiness item, byte[] bytes, short tryCount, CancellationToken token, string tranName = "");
        Task<byte[]> GetBytesAsync(Guid guid, CancellationToken token, string tranName = "");
        /// <summary>
        /// The parameter named addMinutes is a DateTime, not a count. This method and
        /// ResetSentAsync return a bare Task with no ReturnedSaveFuncInfo.
        /// </summary>
        Task SetRetryAsync(DateTime addMinutes, Guid guid, CancellationToken token, string tranName = "");
    }
}
