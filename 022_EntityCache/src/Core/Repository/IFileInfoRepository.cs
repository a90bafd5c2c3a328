/*
 * Extends the ISyncRepository contract for FileInfoBusiness with lookups by part, by name with
 * subdirectory and part, and by entity Guid with part. It also adds listings of compressed images
 * and wrong extensions, and a Guid list selected by a FileInfoFilter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using System.Threading;
using PacketParser.Filters;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IFileInfoRepository : ISyncRepository<FileInfoBusiness>
    {

        Task<List<FileInfoBusiness>> GetFilesByPartAsync(FileManagement_Parts part,CancellationToken token, string tranName);
        Task<FileInfoBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranName);
        /// <summary>
        /// This GetAsync overload returns a list rather than a single item and takes a
        /// justFromCache flag beside the entity Guid and part.
        /// </summary>
        Task<List<FileInfoBusiness>> GetAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName);
        Task<List<FileInfoBusiness>> GetAllCompressedImageAsync(CancellationToken token, string tranName);
        Task<List<FileInfoBusiness>> GetWrongExtentionsAsync(CancellationToken token, string tranName);
        /// <summary>
        /// GetNoImageAsync returns a single FileInfoBusiness for a part.
        /// </summary>
        Task<FileInfoBusiness> GetNoImageAsync(FileManagement_Parts part, CancellationToken token, string tranName);
        Task<List<Guid>> GetAllGuidListAsync(FileInfoFilter filter, CancellationToken token, string tranName);
    }
}
