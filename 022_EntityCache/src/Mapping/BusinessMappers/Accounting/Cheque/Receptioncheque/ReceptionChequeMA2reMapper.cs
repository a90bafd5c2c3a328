/*
 * Copies the same set of reception-cheque fields between a business object, a web transfer object
 * and an entity type, along the four directions the implemented interfaces declare. Each
 * single-item overload either fills a destination the caller supplies or creates a new one, and
 * returns null when the source is null. Business-object destinations also receive the caller's
 * context guid, both when they are constructed and by direct assignment. The list overloads hand
 * the whole sequence and this mapper to a shared utility. Exceptions raised while mapping a single
 * item are logged instead of being thrown, and the destination is returned as it stands.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Mapping;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using EntityCache.Entities.Accounting.Cheque.Receptioncheque;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Receptioncheque
{
    /// <summary>
    /// Overloads are chosen by the static types of source and destination, so the caller's argument
    /// types decide which direction of mapping runs.
    /// </summary>
    public class ReceptionChequeMA2reMapper : IItemAsyncMapper<ReceptionChequeMA2reBusiness, WebReceptionChequeMA2re>, IItemAsyncMapper<ReceptionChequeMA2reBusiness, ReceptionChequeMA2reBusiness>, IItemAsyncMapper<WebReceptionChequeMA2re, ReceptionChequeMA2reBusiness>, IItemAsyncMapper<ReceptionChequeMA2re, ReceptionChequeMA2reBusiness>
    {
        /// <summary>
        /// This shared instance is created once, when the type is initialized, and its setter is
        /// private, so only this class can replace it.
        /// </summary>
        public static ReceptionChequeMA2reMapper Instance { get; private set; } = new ReceptionChequeMA2reMapper();
        public async Task<WebReceptionChequeMA2re> MapAsync(string contextGuid, ReceptionChequeMA2reBusiness source, WebReceptionChequeMA2re destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source != null)
                {
                    // If the caller passes an existing destination, its fields are overwritten in
                    // place and that same object is returned.
                    if (destination == null)
                    {
                        destination = new WebReceptionChequeMA2re();
                    }

                    // Only the seven data fields are copied here; no context guid is set on the
                    // web object.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionDate = source.ReceptionDate;
                    destination.Is_Enteghali = source.Is_Enteghali;
                }
                else
                    destination = null;
            }
            catch (Exception ex)
            {
                // After an exception the method still returns destination, which may be only
                // partly filled, for example with Guid and Modified copied but TafsilGuid not.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return destination;
        }
        /// <summary>
        /// This destination has no default value, so a call that passes only a business source
        /// resolves to the web overload above; pass a business destination explicitly to get a
        /// business copy.
        /// </summary>
        public async Task<ReceptionChequeMA2reBusiness> MapAsync(string contextGuid, ReceptionChequeMA2reBusiness source, ReceptionChequeMA2reBusiness destination, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source != null)
                {
                    if (destination == null)
                    {
                        // A new object gets contextGuid through its constructor, and the
                        // assignment below also rebinds a reused destination to the current
                        // context.
                        destination = new ReceptionChequeMA2reBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionDate = source.ReceptionDate;
                    destination.Is_Enteghali = source.Is_Enteghali;
                }
                else
                    destination = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return destination;
        }
        /// <summary>
        /// The copy is the same as in the business-to-business overload, but it reads from the web
        /// transfer object.
        /// </summary>
        public async Task<ReceptionChequeMA2reBusiness> MapAsync(string contextGuid, WebReceptionChequeMA2re source, ReceptionChequeMA2reBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source != null)
                {
                    if (destination == null)
                    {
                        destination = new ReceptionChequeMA2reBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionDate = source.ReceptionDate;
                    destination.Is_Enteghali = source.Is_Enteghali;
                }
                else
                    destination = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return destination;
        }
        /// <summary>
        /// The entity source copies the same fields as the other overloads, so any change to the
        /// field set must be made in all four.
        /// </summary>
        public async Task<ReceptionChequeMA2reBusiness> MapAsync(string contextGuid, ReceptionChequeMA2re source, ReceptionChequeMA2reBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source != null)
                {
                    if (destination == null)
                    {
                        destination = new ReceptionChequeMA2reBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionDate = source.ReceptionDate;
                    destination.Is_Enteghali = source.Is_Enteghali;
                }
                else
                    destination = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return destination;
        }
        public Task<List<WebReceptionChequeMA2re>> MapListAsync(string contextGuid, IEnumerable<ReceptionChequeMA2reBusiness> source, List<WebReceptionChequeMA2re> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // The element types are fixed by the generic arguments and this instance is passed as
            // the mapper, so the per-item mapping is the business-to-web overload.
            return MapperUtilities.MapListAsync<ReceptionChequeMA2reBusiness, WebReceptionChequeMA2re>(source, contextGuid, this, destination, tranName);
        }
        public Task<List<ReceptionChequeMA2reBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionChequeMA2reBusiness> source, List<ReceptionChequeMA2reBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ReceptionChequeMA2reBusiness, ReceptionChequeMA2reBusiness>(source, contextGuid, this, destination, tranName);
        }
        public Task<List<ReceptionChequeMA2reBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceptionChequeMA2re> source, List<ReceptionChequeMA2reBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebReceptionChequeMA2re, ReceptionChequeMA2reBusiness>(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Like the other list overloads, this returns the utility's task directly instead of
        /// awaiting it here.
        /// </summary>
        public Task<List<ReceptionChequeMA2reBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionChequeMA2re> source, List<ReceptionChequeMA2reBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ReceptionChequeMA2re, ReceptionChequeMA2reBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
