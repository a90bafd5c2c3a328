/*
 * Converts file records between three shapes: the web-side WebFileInfo, FileInfoBusiness, and
 * FileInfoReTryDownloadBusiness. Each MapAsync overload returns null for a null source. Otherwise
 * it fills the destination it was given, or a new one, and returns that object; any exception is
 * logged and rethrown. Each MapListAsync overload passes its collection to
 * MapperUtilities.MapListAsync along with this mapper, the transaction name and a fixed 20. Not
 * every field is carried by every direction, so a round trip through another shape can blank or
 * drop values.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// The class has no fields, so one instance can serve every caller at once; each call works
    /// only on its own arguments and destination.
    /// </summary>
    public class FileInfoMapper : IItemAsyncMapper<FileInfoBusiness, WebFileInfo>,
        IItemAsyncMapper<FileInfoBusiness, FileInfoBusiness>,
        IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoBusiness>,
         IItemAsyncMapper<FileInfoReTryDownloadBusiness, FileInfoReTryDownloadBusiness>,      
        IItemAsyncMapper<FileInfoBusiness, FileInfoReTryDownloadBusiness>,
        IItemAsyncMapper<WebFileInfo, FileInfoBusiness>
    {
        /// <summary>
        /// The private setter means only this class can replace the shared instance, and nothing in
        /// it does.
        /// </summary>
        public static FileInfoMapper Instance { get; private set; } = new FileInfoMapper();

        /// <summary>
        /// This overload copies business data outward. It never sets a context, and it ignores
        /// tranName and token. It has no await, so it completes synchronously, and any exception
        /// comes back through the returned task.
        /// </summary>
        public async Task<WebFileInfo> MapAsync(string contextGuid, FileInfoBusiness source, WebFileInfo destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A destination the caller passes in is overwritten in place and returned. Any
                // property this overload does not assign keeps the value it already had.
                if (destination == null)
                {
                    destination = new WebFileInfo();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                // Url and FullPath are set to empty strings rather than copied. A web copy built
                // here never carries the source's address or local path, even when the destination
                // already held values for them.
                destination.Url = "";
                destination.Crc = source.Crc;
                destination.FileLen = source.FileLen;
                destination.FileName = source.FileName;
                destination.FullPath = "";
                destination.FileContent = source.FileContent;
                destination.CompressMode = source.CompressMode;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception ex)
            {
                // The empty message means the log entry holds only the exception. The bare throw
                // rethrows the same exception with its original stack trace.
                Log.Error(ex,"");
                throw;
            }

            return destination;
        }
      
        /// <summary>
        /// The list is mapped by the shared utility, which receives this instance; the 20 is passed
        /// through unchanged.
        /// </summary>
        public Task<System.Collections.Generic.List<WebFileInfo>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileInfoBusiness> source, System.Collections.Generic.List<WebFileInfo> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }


        /// <summary>
        /// This copies one business record into another. The contextGuid argument, not the source's
        /// context, ends up on the result, so the copy belongs to the caller's context. FullPath is
        /// not assigned in this overload.
        /// </summary>
        public async Task<FileInfoBusiness> MapAsync(string contextGuid, FileInfoBusiness source, FileInfoBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new FileInfoBusiness(contextGuid);
                }

                // The context is set again after construction because a caller-supplied
                // destination skips the constructor and may hold a different context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                destination.Url = source.Url;
                destination.Crc = source.Crc;
                destination.FileLen = source.FileLen;
                destination.FileName = source.FileName;
                destination.FileContent = source.FileContent;
                destination.CompressMode = source.CompressMode;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return destination;
        }
      
        /// <summary>
        /// Only identity, location, status, CRC and length are copied from a retry record. Content,
        /// compression, server status and delivery fields are left untouched, so a reused
        /// destination keeps its own values for them.
        /// </summary>
        public async Task<FileInfoBusiness> MapAsync(string contextGuid, FileInfoReTryDownloadBusiness source, FileInfoBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new FileInfoBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                destination.Url = source.Url;
                // The CRC and the length come from async getters on the source and are awaited one
                // after the other, CRC first. If either getter fails, the catch below logs the
                // error and rethrows it.
                destination.Crc = await source.GetCrcAsync();
                destination.FileLen = await source.GetFileLenAsync();
                destination.FileName = source.FileName;
                // The path goes through SetFullPath rather than a property, unlike the other
                // assignments in this overload.
                destination.SetFullPath(source.FullPath);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// This builds a retry record from a business record. ReTryCount and NextTryCount are not
        /// assigned. A new destination starts with whatever its constructor gives, and a reused one
        /// keeps its counts.
        /// </summary>
        public async Task<FileInfoReTryDownloadBusiness> MapAsync(string contextGuid, FileInfoBusiness source, FileInfoReTryDownloadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new FileInfoReTryDownloadBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                destination.Url = source.Url;
                // On the retry type, CRC and length are written through setter methods. The values
                // are read straight from the business record's properties, so no await is needed
                // here.
                destination.SetCrc( source.Crc);
                destination.SetFileLen(source.FileLen);
                destination.FileName = source.FileName;
                // FullPath is taken from GetLocalFilePath() instead of copying a stored path, so
                // the retry record holds the local location the business record reports at this
                // moment.
                destination.FullPath = source.GetLocalFilePath();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return destination;
        }
        /// <summary>
        /// This is the only overload that carries ReTryCount and NextTryCount across. A retry
        /// record copied here keeps its retry state.
        /// </summary>
        public async Task<FileInfoReTryDownloadBusiness> MapAsync(string contextGuid, FileInfoReTryDownloadBusiness source, FileInfoReTryDownloadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new FileInfoReTryDownloadBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                // As in the retry-to-business overload, the source's CRC and length are read
                // through awaited getters, CRC first, and then stored with the destination's
                // setters.
                destination.SetCrc( await source.GetCrcAsync());
                destination.SetFileLen(await source.GetFileLenAsync());
                destination.FileName = source.FileName;
                destination.FullPath = source.FullPath;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                destination.Url = source.Url;
                destination.ReTryCount = source.ReTryCount;
                destination.NextTryCount = source.NextTryCount;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// This maps a list of retry records to retry records; each item goes through the
        /// retry-to-retry overload's contract of null in, null out.
        /// </summary>
        public Task<System.Collections.Generic.List<FileInfoReTryDownloadBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileInfoReTryDownloadBusiness> source, System.Collections.Generic.List<FileInfoReTryDownloadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// This maps a list of business records to business records, with the same shared utility
        /// and the same fixed argument.
        /// </summary>
        public Task<System.Collections.Generic.List<FileInfoBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileInfoBusiness> source, System.Collections.Generic.List<FileInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// This maps retry records to business records, so each result lacks delivery and content
        /// fields, as in the single-item overload.
        /// </summary>
        public Task<System.Collections.Generic.List<FileInfoBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileInfoReTryDownloadBusiness> source, System.Collections.Generic.List<FileInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// This maps web records to business records by the same route as the other list overloads.
        /// </summary>
        public Task<System.Collections.Generic.List<FileInfoBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<WebFileInfo> source, System.Collections.Generic.List<FileInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// This maps business records to retry records, so every result lacks retry counts unless a
        /// supplied destination already held them.
        /// </summary>
        public Task<System.Collections.Generic.List<FileInfoReTryDownloadBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileInfoBusiness> source, System.Collections.Generic.List<FileInfoReTryDownloadBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// This overload is not async and wraps its result in Task.FromResult. An exception
        /// therefore escapes from the call itself, after it has been logged, instead of being
        /// stored in a returned task.
        /// </summary>
        public Task<FileInfoBusiness> MapAsync(string contextGuid, WebFileInfo source, FileInfoBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // A null source still yields a completed task whose result is null, so callers
                    // awaiting it see the same null as in the async overloads.
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new FileInfoBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Part = source.Part;
                destination.SubDirectory = source.SubDirectory;
                destination.Status = source.Status;
                destination.EntityGuid = source.EntityGuid;
                destination.Url = source.Url;
                destination.Crc = source.Crc;
                destination.FileLen = source.FileLen;
                destination.FileName = source.FileName;
                // Unlike the web-side overload, this direction keeps the source's Url and path.
                // The path is routed through SetFullPath.
                destination.SetFullPath(source.FullPath);
                destination.FileContent = source.FileContent;
                destination.CompressMode = source.CompressMode;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            // The destination is filled synchronously before the task is created, so the task is
            // already complete when the caller receives it.
            return Task.FromResult(destination);
        }
    }
}
