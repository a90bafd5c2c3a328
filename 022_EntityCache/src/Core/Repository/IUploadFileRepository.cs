/*
 * Adds three reads to IRepository<UploadFileBusiness>: a file by its long crc, a file by its
 * fileid Guid, and a bool for whether sending of a fileId is complete.
 */
using EntityCache.Business;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IUploadFileRepository : IRepository<UploadFileBusiness>
    {
        Task<UploadFileBusiness> GetAsync(long crc, CancellationToken token, string tranName = "");
        Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, CancellationToken token, string tranName = "");
        Task<bool> IsSentCompleteAsync(Guid fileId, CancellationToken token, string tranName = "");
    }
}
