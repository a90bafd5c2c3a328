/*
 * Converts note records between the web entity WebNote and the business type NoteBusiness in three
 * directions, field by field, and passes lists through MapperUtilities. Business to web is the
 * only asynchronous item mapping: it copies the stored fields and then, when the note has a group,
 * looks up NoteGroupBusiness to fill GroupName. The two mappings into NoteBusiness complete
 * synchronously and stamp the caller's contextGuid on the result. The three directions copy
 * slightly different field sets, such as IsChecked, GroupName and DateUtc, so they are not
 * interchangeable.
 */
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Accounting.Note
{
    public class NoteMapper : IItemAsyncMapper<NoteBusiness, WebNote>,
        IItemAsyncMapper<NoteBusiness, NoteBusiness>,
        IItemAsyncMapper<WebNote, NoteBusiness>
    {
        /// <summary>
        /// Single shared mapper instance, set when the type initializes and not replaceable from
        /// outside.
        /// </summary>
        public static NoteMapper Instance { get; private set; } = new NoteMapper();

        /// <summary>
        /// The awaited group lookup is why this overload is async while the other two return
        /// Task.FromResult.
        /// </summary>
        public async Task<WebNote> MapAsync(string contextGuid, NoteBusiness source,
                            WebNote destination = null!, string tranName = "",
                            CancellationToken token = default)
        {
            #region Prepare
            try
            {
                #region null 

                // Returning null here skips the group lookup and discards any destination the
                // caller passed in.
                if (source == null)
                {
                    destination = null!;
                    return destination!;
                }

                #endregion

                // Reusing a caller's destination keeps fields this method does not assign,
                // including GroupName when the note has no group.
                destination ??= new WebNote();

                #region Base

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
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                // PirorityName and StatusName are copied only toward the web entity; the mappings
                // into NoteBusiness do not set them.
                destination.PirorityName = source.PirorityName;
                destination.StatusName = source.StatusName;
                destination.DisplayState=source.DisplayState;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced=source.HostRefrenced;
                destination.DateUtc = source.DateUtc;

                #endregion

                #region GroupName

                // Guid.Empty means no group, so no lookup is made and GroupName is left as it was.
                // Otherwise the group is read with the same context, token and tranName; a missing
                // group or a null Name gives an empty string, so GroupName is never null after a
                // lookup. For example, a GroupGuid that matches nothing yields "".
                if (source.GroupGuid != Guid.Empty)
                {
                    var temp = await NoteGroupBusiness.GetAsync(contextGuid,
                        source.GroupGuid, token, tranName);

                    destination.GroupName = temp?.Name ?? "";
                }

                #endregion
            }
            catch (Exception exp)
            {
                // Errors from field copying or from the group lookup are logged and rethrown, so
                // they reach the caller through the returned task.
                Serilog.Log.Error(exp, "");
                throw;
            }
            return destination;
            #endregion

        }
        public Task<NoteBusiness> MapAsync(string contextGuid, NoteBusiness source,
            NoteBusiness destination = null!, string tranName = "", CancellationToken token = default)
        {
            #region Prepare
            try
            {
                #region null 

                if (source == null)
                {
                    destination = null!;
                    return Task.FromResult(destination)!;
                }

                #endregion

                // The new object carries the context guid, and the assignment below also overrides
                // the context of a reused destination.
                destination ??= new NoteBusiness(contextGuid);

                #region Base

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
                destination.DisplayState= source.DisplayState;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                // IsChecked is carried only in this business-to-business copy; neither web mapping
                // sets it.
                destination.IsChecked = source.IsChecked;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced=source.HostRefrenced;
                destination.DateUtc = source.DateUtc;

                #endregion


                return Task.FromResult(destination)!;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }

            #endregion
        }
        public Task<NoteBusiness> MapAsync(string contextGuid, WebNote source,
            NoteBusiness destination = null!, string tranName = "", CancellationToken token = default)
        {
            #region Prepare
            try
            {
                #region null 

                if (source == null)
                {
                    destination = null!;
                    return Task.FromResult(destination)!;
                }

                #endregion

                // Fields not listed below, such as IsChecked, keep their default or existing
                // values on the destination.
                destination ??= new NoteBusiness(contextGuid);

                #region Base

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
                destination.DisplayState= source.DisplayState;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced=source.HostRefrenced;
                // GroupName is taken as the web entity sends it, with no lookup against
                // NoteGroupBusiness.
                destination.GroupName= source.GroupName;
                // DateUtc is computed from DateM rather than copied from the source's own DateUtc,
                // so the two cannot drift apart. For example, a DateM of 12:00 at a +03:30 offset
                // becomes 08:30 UTC.
                destination.DateUtc= source.DateM.ToUniversalTime();

                #endregion

                return Task.FromResult(destination)!;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }

            #endregion
        }

        public Task<List<WebNote>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source,
            List<WebNote> destination = null!, string tranName = "", CancellationToken token = default)
        {
            // Each list overload passes this mapper to MapperUtilities with parrallel set to 20,
            // so the helper works with the item MapAsync for the same pair of types, including the
            // awaited group lookup in the web direction.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20);
        }
        public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<NoteBusiness> source,
            List<NoteBusiness> destination = null!, string tranName = "", CancellationToken token = default)
        {
            // The result is whatever MapperUtilities returns for the business-to-business copy;
            // destination optionally supplies the list to fill.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20);
        }

        public Task<List<NoteBusiness>> MapListAsync(string contextGuid, IEnumerable<WebNote> source,
            List<NoteBusiness> destination = null!, string tranName = "", CancellationToken token = default)
        {
            // The web-to-business list takes GroupName from each web entity as sent and derives
            // each DateUtc from its DateM, as the item overload does.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20);
        }
    }
}
