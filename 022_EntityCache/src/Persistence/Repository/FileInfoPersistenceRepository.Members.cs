using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer IFileInfoRepository contract, over the same FileInfo table.
    /// </summary>
    internal partial class FileInfoPersistenceRepository
    {
        private static readonly FileManagement_Parts[] ImageParts =
        {
            FileManagement_Parts.PicPrd, FileManagement_Parts.PicPrdGroup, FileManagement_Parts.OtherPrdPics,
            FileManagement_Parts.PicCustomer
        };

        private static readonly string[] ImageExtentions = { ".jpg", ".jpeg", ".gif", ".png", ".webp", ".bmp" };

        /// <summary>
        /// The database keeps no cache of its own: with justFromCache nothing is read and the list
        /// is empty; otherwise the entity's files of the part.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName)
        {
            if (justFromCache)
                return new List<FileInfoBusiness>();
            return await GetAsync(entityGuid, part, tranName);
        }

        /// <summary>
        /// Active images with content whose file name has no image extension.
        /// </summary>
        public async Task<List<FileInfoBusiness>> GetWrongExtentionsAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var rows = await AsyncConnection.Table<Entities.FileInfo>().Where(x => x.Status && x.FileContent != null).ToListAsync();
            rows = rows.Where(p => ImageParts.Contains(p.Part)
                && !ImageExtentions.Any(e => (p.FileName ?? "").ToLower().EndsWith(e))).ToList();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows, null, tranName, token);
        }

        /// <summary>
        /// The placeholder image of a part: the active file of the part that belongs to no entity.
        /// </summary>
        public async Task<FileInfoBusiness> GetNoImageAsync(FileManagement_Parts part, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var row = await AsyncConnection.Table<Entities.FileInfo>().FirstOrDefaultAsync(q => q.EntityGuid == Guid.Empty && q.Part == part && q.Status);
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        public async Task<List<Guid>> GetAllGuidListAsync(FileInfoFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var query = AsyncConnection.Table<Entities.FileInfo>();
            if (filter?.Status != null)
            {
                var status = filter.Status.Value;
                query = query.Where(x => x.Status == status);
            }
            if (filter?.Part != null)
            {
                var part = filter.Part.Value;
                query = query.Where(x => x.Part == part);
            }
            return (await query.ToListAsync()).Select(q => q.Guid).ToList();
        }
    }
}
