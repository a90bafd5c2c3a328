/*
 * Converts ticket and ticket-report objects between their business and web forms in both
 * directions, and also copies one business ticket onto another. Each single-item MapAsync returns
 * null for a null source, fills the caller's destination in place or creates a new one, copies
 * fields one by one, and on failure logs the exception and rethrows it. The ticket overloads that
 * involve a WebTicket also convert the attached file lists through FileInfoMapper. On the web side
 * those lists are assigned directly, while on the business side each file goes through
 * AddFileAsync or RemoveFileAsync. The list overloads hand the work to
 * MapperUtilities.MapListAsync, with this mapper as the per-item converter.
 */
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Crm.Ticket
{
    /// <summary>
    /// Five mapper interfaces are implemented side by side, and C# picks the MapAsync overload from
    /// the source and destination types. For example, a WebTicket source with a TicketBusiness
    /// destination reaches the mixed overload further down.
    /// </summary>
    public class TicketMapper :
        IItemAsyncMapper<TicketBusiness, WebTicket>,
        IItemAsyncMapper<TicketBusiness, TicketBusiness>,
        IItemAsyncMapper<WebTicket, TicketBusiness>,
        IItemAsyncMapper<TicketReportBusiness, WebTicketReport>,
        IItemAsyncMapper<WebTicketReport, TicketReportBusiness>
    {
        #region Properties
        /// <summary>
        /// Created once when the type initializes, and the private setter stops callers from
        /// replacing it. The class declares no fields, so every caller sharing this one instance
        /// shares no mutable mapper state.
        /// </summary>
        public static TicketMapper Instance { get; private set; } = new TicketMapper();
        #endregion
        #region WebModels
        /// <summary>
        /// This overload is async because it awaits the file mapping, so an exception here surfaces
        /// through the returned task rather than from the call itself.
        /// </summary>
        public async Task<WebTicket> MapAsync(string contextGuid, TicketBusiness source, WebTicket destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and that
                // destination is left unmodified.
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                // When the caller passes an existing destination, it is updated in place and the
                // same reference is returned.
                if (destination is null)
                {
                    destination = new WebTicket();
                }

                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.PartGuid = source.PartGuid;
                destination.StatusId = source.StatusId;
                destination.ReferenceGuid = source.ReferenceGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Priority = source.Priority;

                // The pattern `?.Any() ?? false` treats a null list and an empty list alike: both
                // give false, and only a list with at least one item is mapped. When mapping is
                // skipped, destination.AddedFiles keeps whatever it held before, which matters if
                // a destination object is reused.
                if (source.AddedFiles?.Any() ?? false)
                    destination.AddedFiles = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.AddedFiles, new List<WebFileInfo>(), tranName, token);
                // Removed files follow the same null-or-empty rule, and are mapped separately from
                // added files with their own new list.
                if (source.RemovedFiles?.Any() ?? false)
                    destination.RemovedFiles = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.RemovedFiles, new List<WebFileInfo>(), tranName, token);

                return destination;
            }
            catch (Exception e)
            {
                // The exception is written to the Serilog log with an empty message template. The
                // bare throw then rethrows the same exception with its original stack trace.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Passes the whole sequence to MapperUtilities.MapListAsync along with this instance,
        /// which serves as the TicketBusiness-to-WebTicket item mapper.
        /// </summary>
        public Task<List<WebTicket>> MapListAsync(
            string contextGuid,
            IEnumerable<TicketBusiness> source,
            List<WebTicket> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        #region Business
        /// <summary>
        /// This overload is not async and returns Task.FromResult, so an exception during the copy
        /// is logged and then thrown directly from the call, not through a task.
        /// </summary>
        public Task<TicketBusiness> MapAsync(string contextGuid, TicketBusiness source, TicketBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    // The constructor already receives contextGuid, but ContextGuid is also
                    // assigned below. That rebinds a reused destination to the caller's context as
                    // well.
                    destination = new TicketBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                // Only scalar fields are copied here; this overload reads no file lists and leaves
                // those on the destination untouched.
                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.PartGuid = source.PartGuid;
                destination.StatusId = source.StatusId;
                destination.ReferenceGuid = source.ReferenceGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Priority = source.Priority;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the
        /// business-to-business item mapper.
        /// </summary>
        public Task<List<TicketBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<TicketBusiness> source,
            List<TicketBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        #region mixed
        /// <summary>
        /// Converts a WebTicket into a business ticket and is async because it awaits the file
        /// mapping and the per-file add and remove calls.
        /// </summary>
        public async Task<TicketBusiness> MapAsync(string contextGuid, WebTicket source, TicketBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                if (destination is null)
                {
                    destination = new TicketBusiness(contextGuid);
                }

                // Assigned after construction so that a caller-supplied destination also ends up
                // bound to this contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.PartGuid = source.PartGuid;
                destination.StatusId = source.StatusId;
                destination.ReferenceGuid = source.ReferenceGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Priority = source.Priority;

                // Each mapped file is handed to destination.AddFileAsync one at a time, awaiting
                // each call, rather than assigning a list. Whatever that method does runs once per
                // file, and all added files are applied before any removed ones.
                if (source.AddedFiles?.Any() ?? false)
                    foreach (var item in await FileInfoMapper.Instance.MapListAsync(contextGuid, source.AddedFiles, new List<EntityCache.Business.FileInfoBusiness>(), tranName, token))
                    {
                        await destination.AddFileAsync(item);
                    }
                if (source.RemovedFiles?.Any() ?? false)
                {
                    // Removed files are mapped into business form first, and then each one is
                    // passed to RemoveFileAsync in the order the mapped list yields them. A null
                    // or empty RemovedFiles list skips this step entirely.
                    var files = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.RemovedFiles, new List<EntityCache.Business.FileInfoBusiness>(), tranName, token);
                    foreach (var file in files)
                    {
                        await destination.RemoveFileAsync(file);
                    }
                }

                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the
        /// WebTicket-to-business item mapper.
        /// </summary>
        public Task<List<TicketBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebTicket> source,
            List<TicketBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Besides the shared ticket fields, this copies the report-only names (SourceName,
        /// PartName and StatusName). Neither report direction carries delivery fields or files.
        /// </summary>
        public Task<WebTicketReport> MapAsync(string contextGuid, TicketReportBusiness source, WebTicketReport destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new WebTicketReport();
                }

                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;
                destination.SourceName = source.SourceName;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.PartGuid = source.PartGuid;
                destination.PartName = source.PartName;
                destination.StatusId = source.StatusId;
                destination.StatusName = source.StatusName;
                destination.ReferenceGuid = source.ReferenceGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.Priority = source.Priority;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the report-to-web item
        /// mapper.
        /// </summary>
        public Task<List<WebTicketReport>> MapListAsync(
            string contextGuid,
            IEnumerable<TicketReportBusiness> source,
            List<WebTicketReport> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// TicketReportBusiness is built with its parameterless constructor, and no contextGuid is
        /// set on it, unlike the TicketBusiness overloads above.
        /// </summary>
        public Task<TicketReportBusiness> MapAsync(string contextGuid, WebTicketReport source, TicketReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Either a new report or the caller's object receives the same sixteen field
                // assignments below.
                if (destination == null)
                {
                    destination = new TicketReportBusiness();
                }

                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;
                destination.SourceName = source.SourceName;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.PartGuid = source.PartGuid;
                destination.PartName = source.PartName;
                destination.StatusId = source.StatusId;
                destination.StatusName = source.StatusName;
                destination.ReferenceGuid = source.ReferenceGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.Priority = source.Priority;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the web-to-report item
        /// mapper.
        /// </summary>
        public Task<List<TicketReportBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebTicketReport> source,
            List<TicketReportBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
    }
}
