/*
 * Copies file-management records between FileManagementBusiness and WebFileManagement in three
 * directions: business to web, business to business, and web to business. Each MapAsync does all
 * its work synchronously and returns an already completed task. It fills either the destination
 * the caller passed or a new object. Each MapListAsync hands a whole sequence to
 * MapperUtilities.MapListAsync with this mapper as the item mapper. Beyond the static Instance the
 * class has no fields, so one shared object can serve all callers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// کلاس نگاشت مدیریت فایل‌ها
    /// </summary>
    public class FileManagementMapper : IItemAsyncMapper<FileManagementBusiness, WebFileManagement>,
                                       IItemAsyncMapper<FileManagementBusiness, FileManagementBusiness>,
                                       IItemAsyncMapper<WebFileManagement, FileManagementBusiness>
    {
        /// <summary>
        /// Created once when the type initialises; the private setter means only this class can
        /// swap it out.
        /// </summary>
        public static FileManagementMapper Instance { get; private set; } = new FileManagementMapper();

        /// <inheritdoc />
        public Task<WebFileManagement> MapAsync(string contextGuid, FileManagementBusiness source, WebFileManagement destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null. Assigning null to destination
                // only changes the local parameter, so an object the caller passed in is left as
                // it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place and the same reference is
                // returned; otherwise a new web object is filled. No ContextGuid is written on the
                // web side.
                destination ??= new WebFileManagement();
                destination.CRC = source.CRC;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.FileName = source.FileName;
                destination.FullURL = source.FullURL;
                destination.PageURL = source.PageURL;
                destination.PartID = source.PartID;
                destination.Title = source.Title;
                destination.Version = source.Version;
                destination.VersionTXT = source.VersionTXT;
            }
            catch (Exception e)
            {
                // A failure while copying is logged with an empty message template and rethrown
                // with a bare throw, which keeps the original stack trace.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<WebFileManagement>> MapListAsync(string contextGuid, IEnumerable<FileManagementBusiness> source, List<WebFileManagement> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Two MapListAsync overloads take IEnumerable<FileManagementBusiness>, so a call that
            // omits destination or passes a bare null is ambiguous. A typed
            // List<WebFileManagement> destination selects this one.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }



        // <inheritdoc />
        public Task<FileManagementBusiness> MapAsync(string contextGuid, FileManagementBusiness source, FileManagementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // The constructor already receives contextGuid, but the next line assigns it again
                // so that a reused destination is rebound to the caller's context too. The
                // source's own ContextGuid is never copied.
                destination ??= new FileManagementBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.CRC = source.CRC;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.FileName = source.FileName;
                destination.FullURL = source.FullURL;
                destination.PageURL = source.PageURL;
                destination.PartID = source.PartID;
                destination.Title = source.Title;
                destination.Version = source.Version;
                destination.VersionTXT = source.VersionTXT;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<FileManagementBusiness>> MapListAsync(string contextGuid, IEnumerable<FileManagementBusiness> source, List<FileManagementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Shares its source type with the web-returning overload above; a typed
            // List<FileManagementBusiness> destination picks this one.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        // <inheritdoc />
        public Task<FileManagementBusiness> MapAsync(string contextGuid, WebFileManagement source, FileManagementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new FileManagementBusiness(contextGuid);
                // As in the business-to-business overload, the context comes from the argument and
                // not from the source. The ten data fields match those of the other two MapAsync
                // overloads one for one.
                destination.ContextGuid = contextGuid;
                destination.CRC = source.CRC;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.FileName = source.FileName;
                destination.FullURL = source.FullURL;
                destination.PageURL = source.PageURL;
                destination.PartID = source.PartID;
                destination.Title = source.Title;
                destination.Version = source.Version;
                destination.VersionTXT = source.VersionTXT;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<FileManagementBusiness>> MapListAsync(string contextGuid, IEnumerable<WebFileManagement> source, List<FileManagementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Chosen when the source sequence holds WebFileManagement; the resulting business
            // objects are bound to contextGuid.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
