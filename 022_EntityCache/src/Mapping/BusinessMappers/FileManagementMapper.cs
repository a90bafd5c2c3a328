/*
 * Converts file-management records among FileManagementBusiness and WebFileManagement: business to
 * web, business to business, and web to business. Each MapAsync copies the same ten data fields
 * and returns an already completed task. List mapping goes through MapperUtilities.MapListAsync
 * with this mapper as the item mapper, plus a trailing argument of 20 whose effect is settled
 * inside MapperUtilities. Business-typed results are tied to the contextGuid argument, while the
 * web result carries no context. The class keeps no instance fields, so the static Instance is
 * shared by all callers.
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
    public class FileManagementMapper : IItemAsyncMapper<FileManagementBusiness, WebFileManagement>,
        IItemAsyncMapper<FileManagementBusiness, FileManagementBusiness>,
        IItemAsyncMapper<WebFileManagement, FileManagementBusiness>
    {
        /// <summary>
        /// Built once at type initialisation; only this class can replace it, because the setter is
        /// private.
        /// </summary>
        public static FileManagementMapper Instance { get; private set; } = new FileManagementMapper();
       
        public Task<WebFileManagement> MapAsync(string contextGuid, FileManagementBusiness source, WebFileManagement destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source maps to null. Clearing destination here changes only the local
                // parameter, never an object the caller supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller passes a destination, that object is filled in place and
                // returned, so the caller's reference sees the new values.
                if (destination == null)
                {
                    destination = new WebFileManagement();
                }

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
            catch (Exception ex)
            {
                // Logged with an empty message template, then rethrown with a bare throw so the
                // original stack trace is kept.
                Log.Error(ex,"");
                throw;
            }

            return Task.FromResult(destination);
        }
      
        public Task<System.Collections.Generic.List<WebFileManagement>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileManagementBusiness> source, System.Collections.Generic.List<WebFileManagement> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Both this overload and the next take IEnumerable<FileManagementBusiness>, so the
            // call must carry a typed destination list to resolve. The 20 is passed straight
            // through unchanged.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<FileManagementBusiness> MapAsync(string contextGuid, FileManagementBusiness source, FileManagementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object receives contextGuid through its constructor. The
                // assignment below repeats it, so a destination supplied by the caller also ends
                // up on the caller's context rather than keeping its old one.
                if (destination == null)
                {
                    destination = new FileManagementBusiness(contextGuid);
                }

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
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return Task.FromResult(destination);
        }
        public Task<System.Collections.Generic.List<FileManagementBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<FileManagementBusiness> source, System.Collections.Generic.List<FileManagementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Picked over the web-returning overload by a List<FileManagementBusiness>
            // destination. Each element goes through the business-to-business MapAsync above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<FileManagementBusiness> MapAsync(string contextGuid, WebFileManagement source, FileManagementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null web record yields null without creating or touching any business object.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new FileManagementBusiness(contextGuid);
                }

                // ContextGuid is taken from the argument; the web source supplies only the ten
                // data fields copied below.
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
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<System.Collections.Generic.List<FileManagementBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<WebFileManagement> source, System.Collections.Generic.List<FileManagementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Maps a sequence of web records into business objects bound to contextGuid. The same
            // trailing 20 as the other list overloads is passed along.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
