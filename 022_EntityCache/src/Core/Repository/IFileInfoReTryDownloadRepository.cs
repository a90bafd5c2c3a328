/*
 * Extends the IRepository contract for FileInfoReTryDownloadBusiness with listings by
 * FileManagement_Parts value or by a short tryCount, and a lookup by name, subdirectory and part.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using System.Threading;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IFileInfoReTryDownloadRepository : IRepository<FileInfoReTryDownloadBusiness> 
    {
        Task<List<FileInfoReTryDownloadBusiness>> GetFilesByPartAsync(FileManagement_Parts part, CancellationToken token, string tranName);
        /// <summary>
        /// The last parameter is spelled tranNme here, so named arguments must use that spelling.
        /// </summary>
        Task<FileInfoReTryDownloadBusiness> GetAsync(string name, string subDirectory, FileManagement_Parts part, CancellationToken token, string tranNme);
        Task<List<FileInfoReTryDownloadBusiness>> GetAllForDownloadAsync(short tryCount, CancellationToken token, string tranName);
    }
}
