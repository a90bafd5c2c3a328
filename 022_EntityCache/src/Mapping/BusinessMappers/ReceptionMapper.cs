/*
 * Converts a reception and its four row lists (cash, bank, cheque and transfer) between the cache
 * and web forms, and copies one cache reception into another context. Every direction first copies
 * the header fields one by one, then maps each row list through that row type's own mapper. Toward
 * the web form, the mapped lists are assigned as new lists. Toward the cache form, the account is
 * set first; the four lists are then mapped in order and handed to AddRowsAsync, which adds each
 * row to the reception. The list overloads pass this mapper to MapperUtilities.MapListAsync as the
 * per-item mapper.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Maps receptions (دریافت) between the cache form (ReceptionBusiness) and the web form
    /// (WebReception), with their cash, bank, cheque and transfer rows, and copies cache
    /// receptions. The rows go through their own mappers; on a cache reception they are added with
    /// AddToDetList and the account through SetTafsilGuidAsync, which loads it.
    /// </summary>
    public class ReceptionMapper :
        IItemAsyncMapper<ReceptionBusiness, WebReception>,
        IItemAsyncMapper<ReceptionBusiness, ReceptionBusiness>,
        IItemAsyncMapper<WebReception, ReceptionBusiness>
    {
        /// <summary>
        /// One shared instance. The class keeps no fields, so the same object can serve every
        /// caller.
        /// </summary>
        public static ReceptionMapper Instance { get; private set; } = new ReceptionMapper();

        /// <summary>
        /// Cache reception to web reception. A null source returns null and leaves any passed-in
        /// destination untouched. Otherwise the passed destination, or a new one, is filled in
        /// place and returned.
        /// </summary>
        public async Task<WebReception> MapAsync(string contextGuid, ReceptionBusiness source, WebReception destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                destination ??= new WebReception();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UserGuid = source.UserGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Source = source.Source;
                destination.LkSerial = source.LkSerial;
                destination.HddSerial = source.HddSerial;
                destination.CpuSerial = source.CpuSerial;
                destination.AndroidIme = source.AndroidIme;
                destination.Ip = source.Ip;
                destination.OrderGuid = source.OrderGuid;
                destination.HostRefrenced = source.HostRefrenced;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.PaymentMethod = source.PaymentMethod;
                destination.DependencyType = source.DependencyType;
                destination.IsChecked = source.IsChecked;
                destination.IsTemp = source.IsTemp;
                destination.Status = source.Status;
                // Each row list is replaced by a freshly mapped list rather than merged into what
                // the destination held, so reusing a destination drops its earlier rows. The four
                // lists are mapped one after another, each awaited before the next starts.
                destination.ListNaghd = await ReceptionNaghdMapper.Instance.MapListAsync(contextGuid, source.ListNaghd, new List<WebReceptionNaghd>(), tranName, token);
                // The bank mapper is obtained per reception through GetInstance, here from the
                // cache source. The two cache-producing overloads pass the destination instead.
                destination.ListBank = await ReceptionHavaleMapper.GetInstance(source).MapListAsync(contextGuid, source.ListBank, new List<WebReceptionHavale>(), tranName, token);
                destination.ListCheck = await ReceptionCheckMapper.Instance.MapListAsync(contextGuid, source.ListCheck, new List<WebReceptionCheck>(), tranName, token);
                destination.ListEnteghal = await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListEnteghal, new List<WebSanad_Det>(), tranName, token);
                return destination;
            }
            catch (Exception ex)
            {
                // Failures are logged with an empty message and rethrown with a bare throw, so the
                // caller receives the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Cache reception to a cache reception of the caller's context, rows included.
        /// </summary>
        public async Task<ReceptionBusiness> MapAsync(string contextGuid, ReceptionBusiness source, ReceptionBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // A passed-in destination is reused. ContextGuid is still set on the next line, so
                // even a reused object ends up bound to the caller's context.
                destination ??= new ReceptionBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                // This overload also carries TransferDate, StatusId, DateM, DateMoaser,
                // ChangeStatus, Type, MetaData, DateUtc and OrderType, which the web-to-cache
                // overload does not set.
                destination.TransferDate = source.TransferDate;
                destination.IsTemp = source.IsTemp;
                destination.StatusId = source.StatusId;
                destination.IsChecked = source.IsChecked;
                destination.Source = source.Source;
                destination.DateM = source.DateM;
                destination.DateMoaser = source.DateMoaser;
                destination.Status = source.Status;
                destination.DependencyType = source.DependencyType;
                destination.AndroidIme = source.AndroidIme;
                destination.CpuSerial = source.CpuSerial;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.HddSerial = source.HddSerial;
                destination.UserGuid = source.UserGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.ChangeStatus = source.ChangeStatus;
                destination.Type = source.Type;
                destination.PaymentMethod = source.PaymentMethod;
                destination.MetaData = source.MetaData;
                destination.DateUtc = source.DateUtc;
                destination.OrderGuid = source.OrderGuid;
                destination.OrderType = source.OrderType;
                // The account is set after all plain fields and before any row is mapped, so
                // GetInstance(destination) below receives a reception whose TafsilGuid is already
                // in place. EnSystem.Undefined is passed as the origin.
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Undefined, token, tranName);
                // C# evaluates the arguments left to right. Cash, bank, cheque and transfer rows
                // are therefore mapped in that order, each list awaited before the next, and only
                // then are they added to the reception.
                await AddRowsAsync(destination,
                    await ReceptionNaghdMapper.Instance.MapListAsync(contextGuid, source.ListNaghd, new List<ReceptionNaghdBusiness>(), tranName, token),
                    await ReceptionHavaleMapper.GetInstance(destination).MapListAsync(contextGuid, source.ListBank, new List<ReceptionHavaleBusiness>(), tranName, token),
                    await ReceptionCheckMapper.Instance.MapListAsync(contextGuid, source.ListCheck, new List<ReceptionCheckBusiness>(), tranName, token),
                    await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListEnteghal, new List<Sanad_DetBusiness>(), tranName, token), token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web reception to cache reception of the caller's context. It follows the same steps as
        /// the cache-to-cache overload: plain fields first, then the account, then the four row
        /// lists through AddRowsAsync.
        /// </summary>
        public async Task<ReceptionBusiness> MapAsync(string contextGuid, WebReception source, ReceptionBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                destination ??= new ReceptionBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.IsTemp = source.IsTemp;
                destination.IsChecked = source.IsChecked;
                destination.Source = source.Source;
                destination.Status = source.Status;
                destination.DependencyType = source.DependencyType;
                destination.AndroidIme = source.AndroidIme;
                destination.CpuSerial = source.CpuSerial;
                destination.Date = source.Date;
                destination.DateSabt = source.DateSabt;
                destination.Description = source.Description;
                destination.HddSerial = source.HddSerial;
                destination.UserGuid = source.UserGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Ip = source.Ip;
                destination.LkSerial = source.LkSerial;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryStatus = source.DeliveryStatus;
                destination.PaymentMethod = source.PaymentMethod;
                destination.OrderGuid = source.OrderGuid;
                // As in the cache copy, the account is set before the bank mapper is fetched from
                // the destination on the following lines.
                await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Undefined, token, tranName);
                await AddRowsAsync(destination,
                    await ReceptionNaghdMapper.Instance.MapListAsync(contextGuid, source.ListNaghd, new List<ReceptionNaghdBusiness>(), tranName, token),
                    await ReceptionHavaleMapper.GetInstance(destination).MapListAsync(contextGuid, source.ListBank, new List<ReceptionHavaleBusiness>(), tranName, token),
                    await ReceptionCheckMapper.Instance.MapListAsync(contextGuid, source.ListCheck, new List<ReceptionCheckBusiness>(), tranName, token),
                    await SanadDetMapper.Instance.MapListAsync(contextGuid, source.ListEnteghal, new List<Sanad_DetBusiness>(), tranName, token), token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Adds the mapped rows of all four kinds to the reception through one combined sequence. A
        /// null list counts as empty and null rows are skipped. For example, naghd [a, b], bank
        /// null, check [c, null] and an empty transfer list give exactly three AddToDetList calls,
        /// in the order a, b, c.
        /// </summary>
        private static Task AddRowsAsync(ReceptionBusiness destination, IEnumerable<ReceptionNaghdBusiness> naghd, IEnumerable<ReceptionHavaleBusiness> bank,
            IEnumerable<ReceptionCheckBusiness> check, IEnumerable<Sanad_DetBusiness> enteghal, CancellationToken token)
        {
            // Casting the cash rows to BaseKhazaneDetail gives the sequence a common element type.
            // The other three lists join it through IEnumerable covariance, which compiles only
            // because each row type converts to BaseKhazaneDetail.
            var rows = (naghd ?? Enumerable.Empty<ReceptionNaghdBusiness>()).Cast<Business.Accounting.BaseKhazaneDetail>()
                .Concat(bank ?? Enumerable.Empty<ReceptionHavaleBusiness>())
                .Concat(check ?? Enumerable.Empty<ReceptionCheckBusiness>())
                .Concat(enteghal ?? Enumerable.Empty<Sanad_DetBusiness>());
            // Cast, Concat and Where are deferred, so rows are cast and filtered while this loop
            // runs. AddToDetList is called once per non-null row, with EnSystem.Undefined as the
            // origin.
            foreach (var row in rows.Where(p => p != null))
                destination.AddToDetList(row, EnSystem.Undefined, token);
            // Nothing here is awaited. The work finishes before an already completed task is
            // returned, and an exception from AddToDetList is thrown from the call itself rather
            // than stored in the task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The element types of source and destination decide which of the three single-item
        /// overloads this mapper supplies for each element.
        /// </summary>
        public Task<List<WebReception>> MapListAsync(string contextGuid, IEnumerable<ReceptionBusiness> source, List<WebReception> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<ReceptionBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionBusiness> source, List<ReceptionBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<ReceptionBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReception> source, List<ReceptionBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
