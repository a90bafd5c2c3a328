/*
 * Copies the fields of an AghsatM_GroupBusiness into another AghsatM_GroupBusiness, from a
 * PacketParser WebAghsatMGroup into a business object, and from a business object into a
 * WebAghsatMGroup. When the source is the business type, MoeinGuid, CreditMoeinGuid and
 * CreditTafsilGuid come from awaited lookups on the source instead of plain property reads. The
 * web-to-business path copies those values directly and finishes synchronously. Each item method
 * returns null for a null source, otherwise fills a supplied destination in place or creates one,
 * and logs then rethrows any exception. The list methods hand each collection to
 * MapperUtilities.MapListAsync, passing this instance as the item mapper.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Aghsat
{

    /// <summary>
    /// Implements three IItemAsyncMapper pairings so one shared object serves every conversion; the
    /// static types of source and destination decide which MapAsync overload runs.
    /// </summary>
    public class AghsatMGroupMapper :
        IItemAsyncMapper<AghsatM_GroupBusiness, AghsatM_GroupBusiness>,
        IItemAsyncMapper<PacketParser.Entities.WebAghsatMGroup, AghsatM_GroupBusiness>,
        IItemAsyncMapper<AghsatM_GroupBusiness, PacketParser.Entities.WebAghsatMGroup>
    {
        #region Instance

        /// <summary>
        /// Shared instance created once at type initialization; the private setter keeps outside
        /// code from replacing it, and the class has no fields, so calls through it share only this
        /// reference.
        /// </summary>
        public static AghsatMGroupMapper Instance { get; private set; } = new AghsatMGroupMapper();

        #endregion

        #region Async

        #region Item
        /// <summary>
        /// Business-to-business copy; the three Guid lookups are awaited one after another, so the
        /// copy holds what those lookups return at this moment, not necessarily a stored value on
        /// the source.
        /// </summary>
        public async Task<AghsatM_GroupBusiness> MapAsync(string contextGuid, AghsatM_GroupBusiness source, AghsatM_GroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and that
                // destination object is left unchanged.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // A supplied destination is overwritten in place, so a caller reusing an object
                // gets the same reference back.
                if (destination == null) destination = new AghsatM_GroupBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.TafsilGuid = source.TafsilGuid;
                // EnSystem.Manager is passed here and in the business-to-web overload, so both
                // directions read MoeinGuid under the same setting.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(PacketParser.Entities.EnSystem.Manager, token, tranName);
                destination.CashierGuid = source.CashierGuid;
                destination.SanadNo = source.SanadNo;
                destination.ProfitSum = source.ProfitSum;
                // ContextGuid comes from the argument, not the source, so the copy belongs to the
                // caller's context even if the source was in another.
                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName);
                return destination;
            }
            catch (Exception exception)
            {
                // Logs with an empty message and rethrows with throw;, which keeps the original
                // stack trace for the caller.
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion: every value, including MoeinGuid and the credit Guids, is
        /// copied as sent, so nothing is awaited and the result is wrapped with Task.FromResult.
        /// </summary>
        public Task<AghsatM_GroupBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebAghsatMGroup source, AghsatM_GroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null) destination = new AghsatM_GroupBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.SanadNo = source.SanadNo;
                destination.ProfitSum = source.ProfitSum;
                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                return Task.FromResult(destination);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web conversion for outgoing packets; ContextGuid is not set on the packet,
        /// and the new packet is built with a parameterless constructor.
        /// </summary>
        public async Task<PacketParser.Entities.WebAghsatMGroup> MapAsync(string contextGuid, AghsatM_GroupBusiness source, PacketParser.Entities.WebAghsatMGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null) destination = new PacketParser.Entities.WebAghsatMGroup();
                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = await source.GetMoeinGuidAsync(PacketParser.Entities.EnSystem.Manager, token, tranName);
                destination.CashierGuid = source.CashierGuid;
                destination.SanadNo = source.SanadNo;
                destination.ProfitSum = source.ProfitSum;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName);
                return destination;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        #endregion

        #region List

        /// <summary>
        /// The three list overloads differ only in element types; each passes the source, context,
        /// this mapper, the optional destination list and tranName to MapperUtilities.MapListAsync
        /// with maxParalelAsyncTasks 20, and the token argument is not among them.
        /// </summary>
        public Task<List<AghsatM_GroupBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM_GroupBusiness> source, List<AghsatM_GroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        public Task<List<AghsatM_GroupBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebAghsatMGroup> source, List<AghsatM_GroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        public Task<List<PacketParser.Entities.WebAghsatMGroup>> MapListAsync(string contextGuid, IEnumerable<AghsatM_GroupBusiness> source, List<PacketParser.Entities.WebAghsatMGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
        }

        #endregion

        #endregion
    }

}
