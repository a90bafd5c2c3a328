/*
 * Maps product technical records between PrdTechnicalBusiness and WebPrdTechnical, and copies
 * business records into other business records. Each single-item MapAsync returns null for a null
 * source. Otherwise it reuses or creates the destination and copies Guid, Modified, Status,
 * ProductGuid, Code, Name, TechnicalType and Key. The business targets also take ContextGuid from
 * the argument. All work is synchronous and returned as completed tasks. The MapListAsync
 * overloads pass sequences to MapperUtilities.MapListAsync with this object as the item mapper.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class implements the three mapper interfaces, so generic list helpers can use the same
    /// object in every direction.
    /// </summary>
    public class PrdTechnicalMapper : IItemAsyncMapper<PrdTechnicalBusiness, WebPrdTechnical>, IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnicalBusiness>, IItemAsyncMapper<WebPrdTechnical, PrdTechnicalBusiness>
    {
        /// <summary>
        /// Shared instance. The class has no fields, so results depend only on the arguments.
        /// </summary>
        public static PrdTechnicalMapper Instance { get; private set; } = new PrdTechnicalMapper();
        /// <summary>
        /// Business-to-web copy of eight fields. contextGuid is not read, and there are no detail
        /// rows to map.
        /// </summary>
        public Task<WebPrdTechnical> MapAsync(string contextGuid, PrdTechnicalBusiness source, WebPrdTechnical? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Nulling the parameter affects only the local variable, so a destination passed
                // by the caller is returned unchanged to no one and left as it was.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only a missing destination causes a new object; a supplied one is overwritten in
                // place.
                destination ??= new WebPrdTechnical();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;
                destination.Key = source.Key;
                // Returns an already completed task, since nothing here awaits.
                return Task.FromResult<WebPrdTechnical>(destination);
            }
            catch (Exception ex)
            {
                // The bare throw keeps the stack trace. The method is not async, so the exception
                // is thrown to the caller immediately rather than stored in the task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy. ContextGuid comes from the argument, not from source.
        /// </summary>
        public Task<PrdTechnicalBusiness> MapAsync(string contextGuid, PrdTechnicalBusiness source, PrdTechnicalBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new PrdTechnicalBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;

                // Overwrites the context even on a supplied destination, so the copy carries the
                // context of this call whatever it was built with.
                destination.ContextGuid = contextGuid;
                destination.Key = source.Key;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion with the same fields. ContextGuid is set first, straight
        /// after the destination is resolved.
        /// </summary>
        public Task<PrdTechnicalBusiness> MapAsync(string contextGuid, WebPrdTechnical source, PrdTechnicalBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new PrdTechnicalBusiness(contextGuid);


                // Needed for a caller-supplied destination, whose context may differ from
                // contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;
                destination.Key = source.Key;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// The helper infers source and destination item types, which decides which MapAsync
        /// overload of this it uses. The token is not passed on.
        /// </summary>
        public Task<List<WebPrdTechnical>> MapListAsync(string contextGuid, IEnumerable<PrdTechnicalBusiness> source, List<WebPrdTechnical>? destination = null, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdTechnicalBusiness> source, List<PrdTechnicalBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdTechnical> source, List<PrdTechnicalBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
