/*
 * Converts ticket detail records and ticket report records between business objects and their web
 * transfer shapes, in both directions, and also copies one ticket detail business object into
 * another. Each single-item MapAsync returns null for a null source; otherwise it fills the given
 * destination, or a new one, field by field and returns it. Each MapListAsync hands the collection
 * and this mapper to MapperUtilities.MapListAsync. Ticket detail file lists go through
 * FileInfoMapper.Instance, and metadata is rebuilt as a fresh TicketMetaData. Failures are logged
 * through Serilog and rethrown.
 */
using EntityCache.Business;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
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
    /// Five mapping pairs share the name MapAsync, and two of them take a TicketDetBusiness source.
    /// A call that passes only contextGuid and a TicketDetBusiness is therefore ambiguous and will
    /// not compile. Callers must pass a typed destination, or a cast null, to choose between the
    /// web and business targets.
    /// </summary>
    public class TicketDetMapper : IItemAsyncMapper<TicketDetBusiness, WebTicketDet>,
        IItemAsyncMapper<TicketDetBusiness, TicketDetBusiness>,
        IItemAsyncMapper<WebTicketDet, TicketDetBusiness>,
        IItemAsyncMapper<TicketReportBusiness, WebTicketReport>,
        IItemAsyncMapper<WebTicketReport, TicketReportBusiness>
    {
        /// <summary>
        /// The instance is created once when the type is initialized and the setter is private. The
        /// class has no other fields, so every caller shares this same mapper.
        /// </summary>
        public static TicketDetMapper Instance { get; private set; } = new TicketDetMapper();

        public async Task<WebTicketDet> MapAsync(string contextGuid, TicketDetBusiness source, WebTicketDet destination = null, string tranName = "", CancellationToken token = default)
        {
            // The catch logs with an empty message template and then uses a bare throw, which
            // keeps the original stack trace for the caller.
            try
            {
                // When the source is null, the method returns null even if a destination was
                // passed in. That destination object is not modified or cleared.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // When a destination is supplied, its fields are overwritten in place and the same
                // object is returned, so a caller can refresh an existing web object.
                if (destination == null)
                {
                    destination = new WebTicketDet();
                }

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.IsSeen = source.IsSeen;

                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;

                destination.Description = source.Description;

                destination.TargetGuid = source.TargetGuid;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DateM = source.DateM;

                // The file lists are converted only when the source list has at least one entry.
                // For a null or empty source list, the destination's AddedFiles and RemovedFiles
                // keep whatever they already held. Each conversion starts from a new List, so a
                // previous list on the destination is replaced, not appended to.
                if (source.AddedFiles?.Any() == true)
                    destination.AddedFiles = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.AddedFiles, new List<WebFileInfo>(), tranName, token);
                if (source.RemovedFiles?.Any() == true)
                    destination.RemovedFiles = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.RemovedFiles, new List<WebFileInfo>(), tranName, token);

                destination.CashierGuid = source.CashierGuid;
                // A new TicketMetaData is built, so the destination never holds the same metadata
                // instance as the source. Only these six fields are copied. If the source MetaData
                // is null, the destination keeps its previous MetaData.
                if (source.MetaData != null)
                {
                    destination.MetaData = new TicketMetaData()
                    {
                        DepId = source.MetaData.DepId,
                        LkSerial = source.MetaData.LkSerial,
                        Source = source.MetaData.Source,
                        UserId = source.MetaData.UserId,
                        AndroidIme = source.MetaData.AndroidIme,
                        UserName = source.MetaData.UserName
                    };
                }

                return destination;
            }
            catch (Exception ex)
            {
                // The empty template means only the exception itself is recorded, with no text
                // saying which mapping failed.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Passes this mapper as the per-item converter, together with the caller's destination
        /// list and tranName.
        /// </summary>
        public Task<List<WebTicketDet>> MapListAsync(string contextGuid, IEnumerable<TicketDetBusiness> source, List<WebTicketDet> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies one business ticket detail into another. AddedFiles and RemovedFiles are not
        /// copied here, only scalar fields and metadata. Because the method is not async, an
        /// exception escapes at the call itself rather than when the returned task is awaited,
        /// although it is still logged first.
        /// </summary>
        public Task<TicketDetBusiness> MapAsync(string contextGuid, TicketDetBusiness source, TicketDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TicketDetBusiness(contextGuid);
                }


                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.IsSeen = source.IsSeen;

                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;


                destination.Description = source.Description;

                destination.TargetGuid = source.TargetGuid;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;


                destination.CashierGuid = source.CashierGuid;
                destination.DateM = source.DateM;
                if (source.MetaData != null)
                {
                    destination.MetaData = new TicketMetaData()
                    {
                        DepId = source.MetaData.DepId,
                        LkSerial = source.MetaData.LkSerial,
                        Source = source.MetaData.Source,
                        UserId = source.MetaData.UserId,
                        AndroidIme = source.MetaData.AndroidIme,
                        UserName = source.MetaData.UserName
                    };
                }

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates the list form of the business-to-business copy the same way as the other list
        /// methods.
        /// </summary>
        public Task<List<TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketDetBusiness> source, List<TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Builds or updates a business ticket detail from its web form. Unlike the other
        /// direction, files are applied through the destination's own add and remove methods
        /// instead of being assigned as lists.
        /// </summary>
        public async Task<TicketDetBusiness> MapAsync(string contextGuid, WebTicketDet source, TicketDetBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TicketDetBusiness(contextGuid);
                }


                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.IsSeen = source.IsSeen;

                destination.SourceType = source.SourceType;
                destination.SourceGuid = source.SourceGuid;

                destination.Description = source.Description;

                destination.TargetGuid = source.TargetGuid;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                destination.CashierGuid = source.CashierGuid;
                destination.DateM = source.DateM;

                // Each file is mapped to FileInfoBusiness and passed to AddFileAsync one at a
                // time, awaiting each call. All additions finish before any removal starts. For
                // example, a web detail with two added files and one removed file calls
                // FileInfoMapper twice, AddFileAsync twice and RemoveFileAsync once. Files already
                // on the destination are not cleared first.
                if (source.AddedFiles?.Any() == true)
                    foreach (var item in await FileInfoMapper.Instance.MapListAsync(contextGuid, source.AddedFiles, new List<FileInfoBusiness>(), tranName, token))
                    {
                        await destination.AddFileAsync(item);
                    }

                if (source.RemovedFiles?.Any() == true)
                {
                    var items = await FileInfoMapper.Instance.MapListAsync(contextGuid, source.RemovedFiles, new List<FileInfoBusiness>(), tranName, token);
                    foreach (var item in items)
                    {
                        await destination.RemoveFileAsync(item);
                    }
                }
                // As in the other overloads, a null source MetaData leaves the destination's
                // metadata unchanged.
                if (source.MetaData != null)
                {
                    destination.MetaData = new TicketMetaData()
                    {
                        DepId = source.MetaData.DepId,
                        LkSerial = source.MetaData.LkSerial,
                        Source = source.MetaData.Source,
                        UserId = source.MetaData.UserId,
                        AndroidIme = source.MetaData.AndroidIme,
                        UserName = source.MetaData.UserName
                    };
                }

                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates the list conversion from web to business ticket details.
        /// </summary>
        public Task<List<TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTicketDet> source, List<TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Report mapping uses only flat fields: contextGuid, tranName and token are not read, and
        /// no nested objects or file lists are involved.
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

                if (destination == null)
                {
                    destination = new WebTicketReport();
                }
                // These sixteen assignments match the reverse overload below one for one. A report
                // mapped to the web form and back therefore keeps all of them, and a new report
                // field has to be added in both places.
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
                destination.Priority = source.Priority;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.Status = source.Status;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<TicketReportBusiness> MapAsync(string contextGuid, WebTicketReport source, TicketReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // TicketReportBusiness is built with a parameterless constructor, so unlike
                    // ticket details it carries no context from contextGuid.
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
                destination.Priority = source.Priority;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.Status = source.Status;



                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged and rethrown in the same way as the other mappers. Since the method is
                // not async, the exception reaches the caller directly and not through a faulted
                // task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates the list conversion from business reports to web reports.
        /// </summary>
        public Task<List<WebTicketReport>> MapListAsync(string contextGuid, IEnumerable<TicketReportBusiness> source, List<WebTicketReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Delegates the list conversion from web reports back to business reports.
        /// </summary>
        public Task<List<TicketReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTicketReport> source, List<TicketReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
