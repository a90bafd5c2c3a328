/*
 * Copies cheque view data between the business object and the web object in three directions:
 * business to web, business to a business copy, and web to business. Each MapAsync returns null
 * for a null source; otherwise it fills the given destination, or a new one, field by field. When
 * the source has operations, it then awaits ChequeShOperationMapper to map them into a fresh list.
 * The three directions differ in fields: only the web side gets DateSarresid, ST and a fixed
 * Version, only the business copy carries IsChecked, and web to business derives DateUtc instead
 * of copying it. Each MapListAsync hands the sequence to the MapListAsync extension, with this
 * mapper as the item step.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class ViewCheckShMapper : IItemAsyncMapper<ViewCheckShBusiness, WebViewCheckSh>, IItemAsyncMapper<ViewCheckShBusiness, ViewCheckShBusiness>, IItemAsyncMapper<WebViewCheckSh, ViewCheckShBusiness>
    {
        #region Constractors
        /// <summary>
        /// Shared instance; the mapper keeps no state of its own, and the nested operation lists
        /// are mapped through ChequeShOperationMapper's shared instance in the same way.
        /// </summary>
        public static ViewCheckShMapper Instance { get; private set; } = new ViewCheckShMapper();
        #endregion

        #region MapAsync WebViewCheckSh
        /// <summary>
        /// The method is async because the operation list is mapped by awaiting another mapper; a
        /// source without operations completes without ever awaiting.
        /// </summary>
        public async Task<WebViewCheckSh> MapAsync(string contextGuid, ViewCheckShBusiness source, WebViewCheckSh destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // Only the local parameter is cleared: a caller's destination object stays as
                    // it was, and null is returned.
                    destination = null;
                }
                else
                {
                    if (destination == null)
                    {
                        destination = new WebViewCheckSh();
                    }
                    destination.Guid = source.Guid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.ChequeStatus = source.ChequeStatus;
                    // DateSarresid and ST are copied only in this direction. Neither mapping into
                    // ViewCheckShBusiness sets them, so mapping a web object back leaves those two
                    // fields on the business destination unchanged.
                    destination.DateSarresid = source.DateSarresid;
                    destination.BankName = source.BankName;
                    destination.ST = source.ST;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.BankGuid = source.BankGuid;
                    destination.A2reMoeinGuid = source.A2reMoeinGuid;
                    destination.A2reTafsilGuid = source.A2reTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    // Version is always 1 on the web object; nothing from source is read for it.
                    destination.Version = 1;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.DateUtc = source.DateUtc;
                    // Operations are mapped only when the list is non-null and has at least one
                    // item. Otherwise destination.OperationList is not assigned, so a reused
                    // destination keeps its old list and a new one keeps whatever its constructor
                    // set.
                    if (source?.OperationList?.Any() == true)
                    {
                        // The operations are mapped into a new empty list and the result is
                        // assigned, so the operations on a reused destination are replaced rather
                        // than added to.
                        destination.OperationList = await ChequeShOperationMapper.Instance.MapListAsync(contextGuid, source.OperationList, new List<WebChequeShOperation>(), tranName);
                    }
                }
                return destination;
            }
            catch (Exception ex)
            {
                // Errors from the field copies or from the awaited nested mapping land here and
                // are logged, then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<WebViewCheckSh>> MapListAsync(string contextGuid, IEnumerable<ViewCheckShBusiness> source, List<WebViewCheckSh> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation as the other list methods: the extension gets this mapper, the
            // optional destination list, tranName and a fixed 20.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion

        #region MapAsync ViewCheckShBusiness
        public async Task<ViewCheckShBusiness> MapAsync(string contextGuid, ViewCheckShBusiness source, ViewCheckShBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                    {
                        destination = new ViewCheckShBusiness(contextGuid);
                    }
                    // Rebinds the copy to the caller's contextGuid, also when a reused destination
                    // was created under another context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.ChequeStatus = source.ChequeStatus;
                    destination.BankName = source.BankName;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    // IsChecked is copied only in this business-to-business direction; neither web
                    // mapping carries it.
                    destination.IsChecked = source.IsChecked;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.BankGuid = source.BankGuid;
                    destination.A2reMoeinGuid = source.A2reMoeinGuid;
                    destination.A2reTafsilGuid = source.A2reTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.DateUtc = source.DateUtc;
                    if (source?.OperationList?.Any() == true)
                    {
                        destination.OperationList = await ChequeShOperationMapper.Instance.MapListAsync(contextGuid, source.OperationList, new List<ChequeShOperationBusiness>(), tranName);
                    }
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<ViewCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckShBusiness> source, List<ViewCheckShBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion

        #region MapAsync ViewCheckShWebBusiness
        /// <summary>
        /// Unlike the other two MapAsync methods, this one forwards token to the nested operation
        /// mapping.
        /// </summary>
        public async Task<ViewCheckShBusiness> MapAsync(string contextGuid, WebViewCheckSh source, ViewCheckShBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                    {
                        destination = new ViewCheckShBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.ChequeStatus = source.ChequeStatus;
                    destination.BankName = source.BankName;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.BankGuid = source.BankGuid;
                    destination.A2reMoeinGuid = source.A2reMoeinGuid;
                    destination.A2reTafsilGuid = source.A2reTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    // DateUtc is not taken from the web object's own DateUtc. It is derived from
                    // DateSarresidM converted with ToUniversalTime, so the stored value depends on
                    // how that date's time zone is marked.
                    destination.DateUtc = source.DateSarresidM.ToUniversalTime();
                    if (source?.OperationList?.Any() == true)
                    {
                        destination.OperationList = await ChequeShOperationMapper.Instance.MapListAsync(contextGuid, source.OperationList, new List<ChequeShOperationBusiness>(), tranName, token);
                    }
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<ViewCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<WebViewCheckSh> source, List<ViewCheckShBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion
    }
}
