/*
 * Converts notes between NoteBusiness and the PacketParser WebNote packet in both directions, and
 * copies NoteBusiness into another NoteBusiness, including the optional MetaData check lists. Only
 * the business-to-web direction awaits anything: it looks up the note group through
 * NoteGroupBusiness.GetAsync to fill GroupName. The other two directions finish synchronously and
 * return Task.FromResult. Each item method returns null for a null source, fills or creates the
 * destination, and rebuilds MetaData and check-list items as new objects instead of sharing the
 * source's. Exceptions are logged and rethrown, and the list methods pass collections to
 * MapperUtilities.MapListAsync with this instance as the mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Note
{
    /// <summary>
    /// Implements three IItemAsyncMapper pairings over NoteBusiness and WebNote; the static types
    /// of source and destination choose the overload.
    /// </summary>
    public class NoteMapper :
        IItemAsyncMapper<NoteBusiness, WebNote>,
        IItemAsyncMapper<NoteBusiness, NoteBusiness>,
        IItemAsyncMapper<WebNote, NoteBusiness>
    {
        #region Instance

        /// <summary>
        /// Shared instance created once; the class has no fields, so concurrent calls share no
        /// mutable state through it.
        /// </summary>
        public static NoteMapper Instance { get; private set; } = new NoteMapper();

        #endregion

        #region Async

        #region Item

        /// <summary>
        /// Business-to-web conversion: nullable values are flattened for the packet, EntityType is
        /// sent as AsType, GroupName is resolved by a lookup, and IsChecked is not copied in this
        /// direction.
        /// </summary>
        public async Task<WebNote> MapAsync(string contextGuid, NoteBusiness source,
            WebNote destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null) destination = new WebNote();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Text = source.Text;
                destination.DateM = source.DateM;
                // A null due date becomes the default value of the packet property's type instead
                // of null.
                destination.DateSarResidM = source.DateSarResidM ?? default;
                destination.Pirority = source.Pirority;
                destination.Status = source.Status;
                destination.CashierGuid = source.CashierGuid;
                destination.GroupGuid = source.GroupGuid;
                // A note not tied to any entity is sent with Guid.Empty as its EntityGuid.
                destination.EntityGuid = source.EntityGuid ?? Guid.Empty;
                destination.AsType = source.EntityType;
                destination.PirorityName = source.PirorityName;
                destination.StatusName = source.StatusName;
                destination.DisplayState = source.DisplayState;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DateUtc = source.DateUtc;
                destination.TafsilGuid = source.TafsilGuid;

                // The lookup runs only for a non-empty GroupGuid; otherwise GroupName is not
                // assigned, so a reused destination keeps its earlier name. A null group result
                // yields an empty string.
                if (source.GroupGuid != Guid.Empty)
                {
                    var group = await NoteGroupBusiness.GetAsync(contextGuid, source.GroupGuid, token, tranName);
                    destination.GroupName = group?.Name ?? "";
                }

                if (source.MetaData != null)
                {
                    // A fresh WebNoteMetaData replaces any metadata on the destination, while a
                    // null source MetaData leaves the destination's metadata untouched.
                    destination.MetaData = new WebNoteMetaData();

                    // CheckList is assigned only for a non-null, non-empty source list; a null or
                    // empty list leaves it at whatever a new WebNoteMetaData starts with. Items
                    // are copied in enumeration order into new CheckListModel objects.
                    if (source.MetaData.CheckList?.Any() == true)
                    {
                        destination.MetaData.CheckList = new List<CheckListModel>();
                        foreach (var item in source.MetaData.CheckList)
                            destination.MetaData.CheckList.Add(new CheckListModel
                            {
                                Ordinal = item.Ordinal,
                                Title = item.Title,
                                IsChecked = item.IsChecked
                            });
                    }
                }

                return destination;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy into the given context; unlike the web conversions it carries
        /// IsChecked and keeps EntityGuid and DateSarResidM nullable, while GroupName is not
        /// copied.
        /// </summary>
        public Task<NoteBusiness> MapAsync(string contextGuid, NoteBusiness source,
            NoteBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null) destination = new NoteBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Text = source.Text;
                destination.DateM = source.DateM;
                destination.DateSarResidM = source.DateSarResidM;
                destination.Pirority = source.Pirority;
                destination.Status = source.Status;
                destination.CashierGuid = source.CashierGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.DisplayState = source.DisplayState;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.IsChecked = source.IsChecked;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DateUtc = source.DateUtc;
                destination.TafsilGuid = source.TafsilGuid;
                
                if (source.MetaData != null)
                {
                    destination.MetaData = new NoteMetaData();

                    if (source.MetaData.CheckList?.Any() == true)
                    {
                        // The type is written with its full namespace because
                        // PacketParser.BusinessLayer.Models, imported above, also supplies a
                        // CheckListModel.
                        destination.MetaData.CheckList = new List<EntityCache.Models.CheckListModel>();
                        foreach (var item in source.MetaData.CheckList)
                            destination.MetaData.CheckList.Add(new EntityCache.Models.CheckListModel
                            {
                                Ordinal = item.Ordinal,
                                Title = item.Title,
                                IsChecked = item.IsChecked
                            });
                    }
                }

                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion for incoming packets: AsType becomes EntityType, and the
        /// packet's GroupName is taken as sent instead of being looked up.
        /// </summary>
        public Task<NoteBusiness> MapAsync(string contextGuid, WebNote source,
            NoteBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null) destination = new NoteBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Text = source.Text;
                destination.DateM = source.DateM;
                destination.DateSarResidM = source.DateSarResidM;
                destination.Pirority = source.Pirority;
                destination.Status = source.Status;
                destination.CashierGuid = source.CashierGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.DisplayState = source.DisplayState;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.AsType;
                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.GroupName = source.GroupName;
                // DateUtc is derived from DateM with ToUniversalTime instead of being read from
                // the packet, so the stored UTC value always follows DateM.
                destination.DateUtc = source.DateM.ToUniversalTime();
                destination.TafsilGuid = source.TafsilGuid;
                
                // MetaData and its check-list items are rebuilt as new EntityCache.Models objects
                // under the same null and empty rules as the business-to-web path.
                if (source.MetaData != null)
                {
                    destination.MetaData = new NoteMetaData();

                    if (source.MetaData.CheckList?.Any() == true)
                    {
                        destination.MetaData.CheckList = new List<EntityCache.Models.CheckListModel>();
                        foreach (var item in source.MetaData.CheckList)
                            destination.MetaData.CheckList.Add(new EntityCache.Models.CheckListModel
                            {
                                Ordinal = item.Ordinal,
                                Title = item.Title,
                                IsChecked = item.IsChecked
                            });
                    }
                }

                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                // Logs the exception with an empty message and rethrows it unchanged to the
                // caller.
                Log.Error(exception, "");
                throw;
            }
        }

        #endregion

        #region List

        /// <summary>
        /// Each list overload hands the source and optional destination list to
        /// MapperUtilities.MapListAsync with this mapper and maxParalelAsyncTasks 20; the token
        /// argument is not passed on.
        /// </summary>
        public Task<List<WebNote>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source,
            List<WebNote> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source,
            List<NoteBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<WebNote> source,
            List<NoteBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        #endregion

        #endregion
    }
}
