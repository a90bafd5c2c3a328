/*
 * Converts upload-file records between three pairs of types: the business object to the parser
 * entity WebUploadFile, the business object to another business object, and the entity back to the
 * business object. Each item MapAsync copies the same fifteen fields one by one into either a
 * caller-supplied destination or a new object. It returns the result as an already completed task,
 * since nothing is awaited. Each MapListAsync passes its sequence, together with this mapper, to
 * MapperUtilities.MapListAsync. The class has no instance fields, so one shared Instance can serve
 * every caller.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Upload
{
    public class UploadFileMapper : IItemAsyncMapper<UploadFileBusiness, PacketParser.Entities.WebUploadFile>,
        IItemAsyncMapper<UploadFileBusiness, UploadFileBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebUploadFile, UploadFileBusiness>
    {
        /// <summary>
        /// Shared mapper instance. The private setter stops other code from swapping it out, and
        /// because the class holds no state, callers need no instance of their own.
        /// </summary>
        public static UploadFileMapper Instance { get; private set; } = new UploadFileMapper();

        /// <summary>
        /// Maps the business object to the parser entity. A supplied destination is overwritten in
        /// place and the same object is returned, so a caller can refresh an existing entity
        /// without allocating a new one.
        /// </summary>
        public Task<PacketParser.Entities.WebUploadFile> MapAsync(String contextGuid, UploadFileBusiness source, PacketParser.Entities.WebUploadFile destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null. Any supplied destination is
                // left unchanged and is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new PacketParser.Entities.WebUploadFile();

                destination.Id = source.Id;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Crc = source.Crc;
                destination.FileManagementParts = source.FileManagementParts;
                destination.MinChunk = source.MinChunk;
                destination.MaxChunk = source.MaxChunk;
                destination.UrlPath = source.UrlPath;
                destination.PartCount = source.PartCount;
                destination.PartSent = source.PartSent;
                destination.SubDirectory = source.SubDirectory;
                destination.RetryCount = source.RetryCount;
                destination.InsertTime = source.InsertTime;
                destination.EntityGuid = source.EntityGuid;

            }
            catch (Exception ex)
            {
                // Logs through the static Serilog logger with an empty message, then rethrows with
                // throw; so the original stack trace is kept. Because the method is not async, the
                // exception comes out of the call itself rather than out of a faulted task.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Forwards contextGuid, tranName, the optional destination list and this mapper unchanged.
        /// The list helper decides how null or empty input is handled.
        /// </summary>
        public Task<List<PacketParser.Entities.WebUploadFile>> MapListAsync(String contextGuid, IEnumerable<UploadFileBusiness> source, List<PacketParser.Entities.WebUploadFile> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<UploadFileBusiness, PacketParser.Entities.WebUploadFile>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies one business object into another. ContextGuid comes from the contextGuid
        /// argument, not from source. For example, copying an object from context A with
        /// contextGuid B gives a result in B.
        /// </summary>
        public Task<UploadFileBusiness> MapAsync(String contextGuid, UploadFileBusiness source, UploadFileBusiness destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A new destination gets contextGuid through its constructor. The line after it
                // sets the value again, which also covers a destination that was passed in.
                if (destination == null) destination = new UploadFileBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Id = source.Id;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Crc = source.Crc;
                destination.FileManagementParts = source.FileManagementParts;
                destination.MinChunk = source.MinChunk;
                destination.MaxChunk = source.MaxChunk;
                destination.UrlPath = source.UrlPath;
                destination.PartCount = source.PartCount;
                destination.PartSent = source.PartSent;
                destination.SubDirectory = source.SubDirectory;
                destination.RetryCount = source.RetryCount;
                destination.InsertTime = source.InsertTime;
                destination.EntityGuid = source.EntityGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business list mapping, delegated the same way as the entity list overload
        /// above.
        /// </summary>
        public Task<List<UploadFileBusiness>> MapListAsync(String contextGuid, IEnumerable<UploadFileBusiness> source, List<UploadFileBusiness> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<UploadFileBusiness, UploadFileBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Maps the parser entity back to the business object. A new destination takes contextGuid
        /// from its constructor. The copied fields match the other two directions one for one, so a
        /// field added to one mapping needs adding to the others as well.
        /// </summary>
        public Task<UploadFileBusiness> MapAsync(String contextGuid, PacketParser.Entities.WebUploadFile source, UploadFileBusiness destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new UploadFileBusiness(contextGuid);

                destination.Id = source.Id;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Crc = source.Crc;
                destination.FileManagementParts = source.FileManagementParts;
                destination.MinChunk = source.MinChunk;
                destination.MaxChunk = source.MaxChunk;
                destination.UrlPath = source.UrlPath;
                destination.PartCount = source.PartCount;
                destination.PartSent = source.PartSent;
                destination.SubDirectory = source.SubDirectory;
                destination.RetryCount = source.RetryCount;
                destination.InsertTime = source.InsertTime;
                destination.EntityGuid = source.EntityGuid;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Entity-to-business list mapping, forwarded to MapperUtilities.MapListAsync with this
        /// mapper.
        /// </summary>
        public Task<List<UploadFileBusiness>> MapListAsync(String contextGuid, IEnumerable<PacketParser.Entities.WebUploadFile> source, List<UploadFileBusiness> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<PacketParser.Entities.WebUploadFile, UploadFileBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
