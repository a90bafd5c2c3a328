/*
 * Converts single upload parts between UploadFilePartBusiness and the parser entity
 * WebUploadFilePart, and also copies one business part into another. Item overloads fill a
 * supplied or newly created destination field by field and return it as a completed task. List
 * overloads delegate to MapperUtilities.MapListAsync with this mapper. Each direction copies the
 * same seven fields, so FileId, Order, IsSent, RetryCount and NextTry come through a round trip
 * through the entity unchanged.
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
    public class UploadFilePartMapper : IItemAsyncMapper<UploadFilePartBusiness, PacketParser.Entities.WebUploadFilePart>,
        IItemAsyncMapper<UploadFilePartBusiness, UploadFilePartBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebUploadFilePart, UploadFilePartBusiness>
    {
        /// <summary>
        /// Shared mapper instance. The class has no instance fields, so one object serves every
        /// call.
        /// </summary>
        public static UploadFilePartMapper Instance { get; private set; } = new UploadFilePartMapper();


        /// <summary>
        /// Maps a business part to the entity. Only seven fields are assigned, so any property of a
        /// supplied destination that is not set here keeps its old value.
        /// </summary>
        public Task<PacketParser.Entities.WebUploadFilePart> MapAsync(String contextGuid, UploadFilePartBusiness source, PacketParser.Entities.WebUploadFilePart destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null. A supplied destination is
                // neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new PacketParser.Entities.WebUploadFilePart();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Order = source.Order;
                destination.FileId = source.FileId;
                destination.RetryCount = source.RetryCount;
                destination.IsSent = source.IsSent;
                destination.NextTry = source.NextTry;
            }
            catch (Exception ex)
            {
                // Logs with an empty message and rethrows with the original stack trace. Since the
                // method is not async, callers see the exception at the call, not when awaiting.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }



        /// <summary>
        /// Business-to-entity list mapping. The sequence, context, optional destination list and
        /// this mapper are passed straight to MapperUtilities.
        /// </summary>
        public Task<List<PacketParser.Entities.WebUploadFilePart>> MapListAsync(String contextGuid, IEnumerable<UploadFilePartBusiness> source, List<PacketParser.Entities.WebUploadFilePart> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<UploadFilePartBusiness, PacketParser.Entities.WebUploadFilePart>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies one business part into another. ContextGuid is taken from the argument rather
        /// than from source, so the copy belongs to the caller's context.
        /// </summary>
        public Task<UploadFilePartBusiness> MapAsync(String contextGuid, UploadFilePartBusiness source, UploadFilePartBusiness destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new UploadFilePartBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Order = source.Order;
                destination.FileId = source.FileId;
                destination.RetryCount = source.RetryCount;
                destination.IsSent = source.IsSent;
                destination.NextTry = source.NextTry;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business list mapping, delegated like the other list overloads.
        /// </summary>
        public Task<List<UploadFilePartBusiness>> MapListAsync(String contextGuid, IEnumerable<UploadFilePartBusiness> source, List<UploadFilePartBusiness> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<UploadFilePartBusiness, UploadFilePartBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Maps the entity back to a business part. ContextGuid is set both in the constructor and
        /// after the field copy. That way a supplied destination built for context A is moved to
        /// context B when contextGuid B is passed.
        /// </summary>
        public Task<UploadFilePartBusiness> MapAsync(String contextGuid, PacketParser.Entities.WebUploadFilePart source, UploadFilePartBusiness destination = null, String tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new UploadFilePartBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Order = source.Order;
                destination.FileId = source.FileId;
                destination.RetryCount = source.RetryCount;
                destination.IsSent = source.IsSent;
                destination.NextTry = source.NextTry;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        /// <summary>
        /// Entity-to-business list mapping, handled by MapperUtilities with this mapper as the item
        /// mapper.
        /// </summary>
        public Task<List<UploadFilePartBusiness>> MapListAsync(String contextGuid, IEnumerable<PacketParser.Entities.WebUploadFilePart> source, List<UploadFilePartBusiness> destination = null, String tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<PacketParser.Entities.WebUploadFilePart, UploadFilePartBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
