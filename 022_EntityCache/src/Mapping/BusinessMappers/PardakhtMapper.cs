/*
 * Converts payment records in three directions: cache to web, cache to cache in the caller's
 * context, and web to cache. Each MapAsync copies the header fields onto the supplied destination
 * or a new one. It then awaits the row mappers one after another for cash, bank, the two cheque
 * kinds and transfer lines, each writing into a fresh list. The two cache-bound directions also
 * stamp the caller's contextGuid and await SetTafsilGuidAsync after the header copy and before the
 * rows. The MapListAsync overloads hand a whole sequence to MapperUtilities with this instance as
 * the item mapper. Every MapAsync logs any exception through Serilog and rethrows it.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Maps payments (پرداخت) between the cache form (PardakhtBusiness) and the web form
    /// (WebPardakht), with their cash, bank, cheque and transfer rows, and copies cache payments.
    /// The rows go through their own mappers; the account of a cache payment is set through
    /// SetTafsilGuidAsync, which loads it.
    /// </summary>
    public class PardakhtMapper :
        IItemAsyncMapper<PardakhtBusiness, WebPardakht>,
        IItemAsyncMapper<PardakhtBusiness, PardakhtBusiness>,
        IItemAsyncMapper<WebPardakht, PardakhtBusiness>
    {
        /// <summary>
        /// Single shared instance; the class declares no fields of its own, so mappings running at
        /// the same time share no state through it.
        /// </summary>
        public static PardakhtMapper Instance { get; private set; } = new PardakhtMapper();

        /// <summary>
        /// Cache payment to its web form. ContextGuid, Type, ChangeStatus, StatusId, MetaData,
        /// DateUtc, TransferDate and DateM are not carried across in this direction.
        /// </summary>
        public async Task<WebPardakht> MapAsync(string contextGuid, PardakhtBusiness source, WebPardakht destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives null and leaves any supplied destination exactly as it was.
                if (source == null)
                    return null;
                // A supplied destination is filled in place and the same object is returned, so
                // its earlier header values are overwritten field by field.
                destination ??= new WebPardakht();
                destination.ServerStatus = source.ServerStatus;
                destination.IsRead = source.IsRead;
                destination.TafsilGuid = source.TafsilGuid;
                destination.SanadSt = source.SanadSt;
                destination.SanadNo = source.SanadNo;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.Date = source.Date;
                destination.Source = source.Source;
                destination.LkSerial = source.LkSerial;
                destination.HddSerial = source.HddSerial;
                destination.CpuSerial = source.CpuSerial;
                destination.DateSabt = source.DateSabt;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UserGuid = source.UserGuid;
                destination.AndroidIme = source.AndroidIme;
                destination.Ip = source.Ip;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.IsTemp = source.IsTemp;
                destination.Status = source.Status;
                // Each row kind is mapped into a new list that is then assigned, so rows a
                // supplied destination already held are replaced, not merged. The five awaits run
                // in order, so if one fails the destination keeps its copied header and only the
                // row lists before it have been replaced.
                destination.Naghd = await PardakhtNaghdMapper.Instance.MapListAsync(contextGuid, source.Naghd, new List<WebPardakhtNaghd>(), tranName, token);
                destination.Bank = await PardakhtBankMapper.Instance.MapListAsync(contextGuid, source.Bank, new List<WebPardakhtBank>(), tranName, token);
                destination.CheckSh = await PardakhtCheckShMapper.Instance.MapListAsync(contextGuid, source.CheckSh, new List<WebPardakhtCheckSh>(), tranName, token);
                destination.CheckM = await PardakhtCheckMMapper.Instance.MapListAsync(contextGuid, source.CheckM, new List<WebPardakhtCheckM>(), tranName, token);
                destination.Enteghal = await SanadDetMapper.Instance.MapListAsync(contextGuid, source.Enteghal, new List<WebSanad_Det>(), tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                // The log message is empty and the exception carries the detail. The bare throw
                // keeps the original stack trace, and a supplied destination may already be partly
                // filled when the exception leaves.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Cache payment to a cache payment of the caller's context, rows included.
        /// </summary>
        public async Task<PardakhtBusiness> MapAsync(string contextGuid, PardakhtBusiness source, PardakhtBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // A new payment is built for the caller's context. The next line also re-stamps
                // ContextGuid, so a supplied destination ends up in the caller's context whatever
                // context it had before.
                destination ??= new PardakhtBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Type = source.Type;
                destination.Guid = source.Guid;
                destination.ChangeStatus = source.ChangeStatus;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Source = source.Source;
                destination.AndroidIme = source.AndroidIme;
                destination.CpuSerial = source.CpuSerial;
                destination.HddSerial = source.HddSerial;
                destination.LkSerial = source.LkSerial;
                destination.Ip = source.Ip;
                destination.IsRead = source.IsRead;
                destination.UserGuid = source.UserGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.MetaData = source.MetaData;
                destination.DateUtc = source.DateUtc;
                destination.TransferDate = source.TransferDate;
                destination.Date = source.Date;
                destination.DateM = source.DateM;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.IsTemp = source.IsTemp;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.HostRefrenced = source.HostRefrenced;
                // TafsilGuid is set by this awaited call with EnSystem.Undefined rather than by a
                // plain assignment. It runs after the header copy and before the rows, and it gets
                // the caller's token and tranName.
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Undefined, token, tranName);
                // Every row mapper gets the same contextGuid, tranName and token as the payment.
                // The fresh lists are typed with the cache row types, so the rows are rebuilt for
                // this context rather than shared with the source.
                destination.Naghd = await PardakhtNaghdMapper.Instance.MapListAsync(contextGuid, source.Naghd, new List<PardakhtNaghdBusiness>(), tranName, token);
                destination.Bank = await PardakhtBankMapper.Instance.MapListAsync(contextGuid, source.Bank, new List<PardakhtBankBusiness>(), tranName, token);
                destination.CheckSh = await PardakhtCheckShMapper.Instance.MapListAsync(contextGuid, source.CheckSh, new List<PardakhtCheckShBusiness>(), tranName, token);
                destination.CheckM = await PardakhtCheckMMapper.Instance.MapListAsync(contextGuid, source.CheckM, new List<PardakhtCheckMBusiness>(), tranName, token);
                destination.Enteghal = await SanadDetMapper.Instance.MapListAsync(contextGuid, source.Enteghal, new List<Sanad_DetBusiness>(), tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web payment to a cache payment in the caller's context. Type, ChangeStatus, StatusId,
        /// MetaData, DateUtc, TransferDate and DateM are not written. A supplied destination keeps
        /// its own values for these, and a new one has whatever the constructor gives.
        /// </summary>
        public async Task<PardakhtBusiness> MapAsync(string contextGuid, WebPardakht source, PardakhtBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                destination ??= new PardakhtBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.CashierGuid = source.CashierGuid;
                destination.Source = source.Source;
                destination.AndroidIme = source.AndroidIme;
                destination.CpuSerial = source.CpuSerial;
                destination.HddSerial = source.HddSerial;
                destination.LkSerial = source.LkSerial;
                destination.Ip = source.Ip;
                destination.IsRead = source.IsRead;
                destination.UserGuid = source.UserGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.IsTemp = source.IsTemp;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.HostRefrenced = source.HostRefrenced;
                // Same awaited account step as in the cache-to-cache copy, here taking the web
                // form's TafsilGuid.
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Undefined, token, tranName);
                // Web rows become cache rows through the same row mappers, each into a new list
                // that replaces the destination's list.
                destination.Naghd = await PardakhtNaghdMapper.Instance.MapListAsync(contextGuid, source.Naghd, new List<PardakhtNaghdBusiness>(), tranName, token);
                destination.Bank = await PardakhtBankMapper.Instance.MapListAsync(contextGuid, source.Bank, new List<PardakhtBankBusiness>(), tranName, token);
                destination.CheckSh = await PardakhtCheckShMapper.Instance.MapListAsync(contextGuid, source.CheckSh, new List<PardakhtCheckShBusiness>(), tranName, token);
                destination.CheckM = await PardakhtCheckMMapper.Instance.MapListAsync(contextGuid, source.CheckM, new List<PardakhtCheckMBusiness>(), tranName, token);
                destination.Enteghal = await SanadDetMapper.Instance.MapListAsync(contextGuid, source.Enteghal, new List<Sanad_DetBusiness>(), tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each list overload passes the source, contextGuid, this instance and tranName to
        /// MapperUtilities. That helper maps the items with the MapAsync overload for this element
        /// pair.
        /// </summary>
        public Task<List<WebPardakht>> MapListAsync(string contextGuid, IEnumerable<PardakhtBusiness> source, List<WebPardakht> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        /// <summary>
        /// Cache-to-cache list form, so every item in the result carries the caller's contextGuid.
        /// </summary>
        public Task<List<PardakhtBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtBusiness> source, List<PardakhtBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        /// <summary>
        /// Web-to-cache list form, mapping each item through the web-to-cache MapAsync above.
        /// </summary>
        public Task<List<PardakhtBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakht> source, List<PardakhtBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
