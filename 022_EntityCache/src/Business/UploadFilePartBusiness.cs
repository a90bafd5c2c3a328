/*
 * Holds the state of one part of an uploaded file and offers two static counts keyed by file id.
 * Each count is forwarded unchanged, with its token and transaction name, to the upload-part
 * repository of the cache that the context string selects, so nothing is computed here.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// One numbered part (Order) of a file being uploaded (FileId); IsSent, RetryCount and NextTry
    /// track its sending. Counts go through the IUploadFilePart repository of the given context.
    /// </summary>
    public class UploadFilePartBusiness : Serializable<UploadFilePartBusiness>, IUploadFilePart, IHasContext
    {
        public Guid Guid { get; set; }
        /// <summary>
        /// Local time taken when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public long Order { get; set; }
        public Guid FileId { get; set; }
        public short RetryCount { get; set; }
        public bool IsSent { get; set; }
        public DateTime NextTry { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Only stores the context. The static counts take their own context argument instead of
        /// reading this one.
        /// </summary>
        public UploadFilePartBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static Task<int> GetTotalPartCountAsync(string contextGuid, Guid fileId, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IUploadFilePart.GetTotalPartCountAsync(fileId, token, tranName);
        }

        public static Task<int> GetPartSentCountAsync(string contextGuid, Guid fileId, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IUploadFilePart.GetPartSentCountAsync(fileId, token, tranName);
        }
    }
}
