/*
 * Converts GardeshHesab records between the web, business and GardeshHesab shapes, and copies one
 * business record into another. Each MapAsync overload returns null for a null source, otherwise
 * fills the caller's destination or a new one field by field. For the business targets it then
 * maps the detail items into TafsiliItems and attaches a turnover data-access object taken from
 * the context's cache. Each MapListAsync passes its sequence and this mapper to
 * MapperUtilities.MapListAsync, so each item is mapped by the single-item overload for its type.
 * Cancellation exceptions pass straight through; any other exception is logged and rethrown.
 */
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;
using PacketParser.Mapping.AccountingMapper;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// One class implements four mapper interfaces, so the overload that runs is chosen by the
    /// static types of the source and destination arguments at the call site.
    /// </summary>
    public class GardeshHesabMapper : IItemAsyncMapper<GardeshHesabBusiness, WebGardeshHesab>, IItemAsyncMapper<GardeshHesabBusiness, GardeshHesabBusiness>, IItemAsyncMapper<WebGardeshHesab, GardeshHesabBusiness>, IItemAsyncMapper<GardeshHesab, GardeshHesabBusiness>
    {
        /// <summary>
        /// The mapper declares no instance fields, so this one shared instance can serve every
        /// context and caller; the private setter means only this class can replace it.
        /// </summary>
        public static GardeshHesabMapper Instance { get; private set; } = new GardeshHesabMapper();

        /// <summary>
        /// Builds a WebGardeshHesab from a business record. Unlike the business-target overloads,
        /// it does not set a context or a data-access object, and it maps the detail items into
        /// GardeshTafsil objects rather than business objects.
        /// </summary>
        public async Task<WebGardeshHesab> MapAsync(string contextGuid, GardeshHesabBusiness source, WebGardeshHesab destination = default(WebGardeshHesab), string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when the caller passed a destination, so
                // callers must use the return value, not the argument they passed.
                if (source is null)
                {
                    destination = default;
                    return destination;
                }
                // Reusing a caller-supplied destination lets an existing object be updated in
                // place; any property not assigned below keeps its previous value.
                if (destination is null)
                {
                    destination = new WebGardeshHesab();
                }
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // The detail items are mapped by calling MapListAsync on a new GardeshTafsil, with
                // a new empty list as the destination, so the result never shares the list the
                // destination held before.
                destination.LstTafsiliItems = await (new GardeshTafsil())
                          .MapListAsync(contextGuid, source?.LstTafsiliItems, new List<GardeshTafsil>(), tranName)
                          .ConfigureAwait(false);
                // From here on the values are copied one to one with no conversion or checks; this
                // overload copies DateMoaser as well as DateMoaserSh, which the other overloads do
                // not.
                destination.IsFactor = source.IsFactor;
                destination.AutoDescriptionShort = source.AutoDescriptionShort;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Ischecked = source.Ischecked;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.depId = source.depId;
                destination.PrdInfo = source.PrdInfo;
                destination.DateMoaser = source.DateMoaser;
                destination.DateMoaserSh = source.DateMoaserSh;
                destination.Rem = source.Rem;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.UserName = source.UserName;
                destination.RemForDisplay = source.RemForDisplay;
                destination.CreditForDisplay = source.CreditForDisplay;
                destination.DebitForDisplay = source.DebitForDisplay;
                destination.PriceForDisplay = source.PriceForDisplay;
                destination.DescForDisplay = source.DescForDisplay;
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.RowSumForDisplay = source.RowSumForDisplay;
                destination.Tashkhis = source.Tashkhis;
                destination.TafsilItemName = source.TafsilItemName;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Logs through Serilog's static logger with an empty message template; the bare
                // throw that follows rethrows the same exception with its original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Hands the whole sequence to MapperUtilities together with this mapper, so each element
        /// goes through the business-to-web MapAsync above; tranName is forwarded as given.
        /// </summary>
        public Task<List<WebGardeshHesab>> MapListAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> source, List<WebGardeshHesab> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Copies one business record into another, or into a new one bound to contextGuid. The
        /// detail items are then rebuilt as business objects, and the turnover data-access object
        /// is looked up again for the target context.
        /// </summary>
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, GardeshHesabBusiness source, GardeshHesabBusiness destination = default(GardeshHesabBusiness), string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = default;
                    return destination;
                }
                if (destination is null)
                {
                    // A new destination gets contextGuid through its constructor.
                    destination = new GardeshHesabBusiness(contextGuid);
                }
                // Set even on a reused destination, so an object created for another context is
                // rebound to the one given here before the cache lookup at the end.
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // The list is assigned as it stands, without the ToList copy the web overload
                // makes, so both records end up referring to the same list object.
                destination.LstTafsiliItems = source.LstTafsiliItems;
                destination.IsFactor = source.IsFactor;
                destination.AutoDescriptionShort = source.AutoDescriptionShort;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Ischecked = source.Ischecked;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.depId = source.depId;
                destination.PrdInfo = source.PrdInfo;
                destination.DateMoaserSh = source.DateMoaserSh;
                destination.Rem = source.Rem;
                destination.RemWithQest = source.RemWithQest;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.UserName = source.UserName;
                destination.RemForDisplay = source.RemForDisplay;
                destination.CreditForDisplay = source.CreditForDisplay;
                destination.DebitForDisplay = source.DebitForDisplay;
                destination.DiscountForDisplay = source.DiscountForDisplay;
                destination.PriceForDisplay = source.PriceForDisplay;
                destination.DescForDisplay = source.DescForDisplay;
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.RowSumForDisplay = source.RowSumForDisplay;
                destination.Tashkhis = source.Tashkhis;
                destination.TafsilItemName = source.TafsilItemName;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Must run after LstTafsiliItems is set, because it reads the list from the
                // destination; each call maps into a new list, so any earlier TafsiliItems is
                // replaced rather than added to.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance
                   .MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName)
                   .ConfigureAwait(false);

                // Resolves the turnover data-access object from the cache entry for contextGuid;
                // if GetCache returned null, reading Source would throw, and that exception is
                // logged and rethrown. The explicit cast throws InvalidCastException if the object
                // returned does not implement IDalTurnover.
                destination.DalTernover = (IDalTurnover)EntityCache.Business.DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps each business record through the business-to-business MapAsync via MapperUtilities.
        /// </summary>
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Builds a business record from the web shape. This overload leaves RemWithQest untouched,
        /// so on a reused destination that property keeps its earlier value.
        /// </summary>
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, WebGardeshHesab source, GardeshHesabBusiness destination = default(GardeshHesabBusiness), string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = default;
                    return destination;
                }
                if (destination is null)
                {
                    // As in the other business-target overloads, a new record is created for
                    // contextGuid, and ContextGuid is assigned again on the next line for reused
                    // destinations.
                    destination = new GardeshHesabBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // The null-conditional ToList keeps a null list as null and otherwise copies the
                // items into a new List, so later changes to the destination's list do not reach
                // the web object's collection.
                destination.LstTafsiliItems = source.LstTafsiliItems?.ToList();
                destination.IsFactor = source.IsFactor;
                destination.AutoDescriptionShort = source.AutoDescriptionShort;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Ischecked = source.Ischecked;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.depId = source.depId;
                destination.PrdInfo = source.PrdInfo;
                destination.DateMoaserSh = source.DateMoaserSh;
                destination.Rem = source.Rem;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.UserName = source.UserName;
                destination.RemForDisplay = source.RemForDisplay;
                destination.CreditForDisplay = source.CreditForDisplay;
                destination.DebitForDisplay = source.DebitForDisplay;
                destination.DiscountForDisplay = source.DiscountForDisplay;
                destination.PriceForDisplay = source.PriceForDisplay;
                destination.DescForDisplay = source.DescForDisplay;
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.RowSumForDisplay = source.RowSumForDisplay;
                destination.Tashkhis = source.Tashkhis;
                destination.TafsilItemName = source.TafsilItemName;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Reads the list just assigned on the destination, so a null source list reaches
                // GardeshTafsilMapper as null.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance
                    .MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName)
                    .ConfigureAwait(false);
                // Same cache lookup and cast as in the business-to-business overload, with the
                // same exceptions when the cache entry or cast is missing.
                destination.DalTernover = (IDalTurnover)EntityCache.Business.DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps each web record through the web-to-business MapAsync via MapperUtilities.
        /// </summary>
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshHesab> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Builds a business record from a GardeshHesab. Unlike the other two business-target
        /// overloads, it copies RemTashkhisForDisplay and leaves DateMoaserSh and TafsilItemName
        /// untouched.
        /// </summary>
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, GardeshHesab source, GardeshHesabBusiness destination = default(GardeshHesabBusiness), string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = default;
                    return destination;
                }
                if (destination is null)
                {
                    destination = new GardeshHesabBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // Assigned as it stands, as in the business-to-business overload, so the detail
                // mapping below reads the source's own list object.
                destination.LstTafsiliItems = source.LstTafsiliItems;
                destination.IsFactor = source.IsFactor;
                destination.AutoDescriptionShort = source.AutoDescriptionShort;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Ischecked = source.Ischecked;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.depId = source.depId;
                destination.PrdInfo = source.PrdInfo;
                destination.Rem = source.Rem;
                destination.RemWithQest = source.RemWithQest;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.UserName = source.UserName;
                destination.RemForDisplay = source.RemForDisplay;
                destination.RemTashkhisForDisplay = source.RemTashkhisForDisplay;
                destination.CreditForDisplay = source.CreditForDisplay;
                destination.DebitForDisplay = source.DebitForDisplay;
                destination.DiscountForDisplay = source.DiscountForDisplay;
                destination.PriceForDisplay = source.PriceForDisplay;
                destination.DescForDisplay = source.DescForDisplay;
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.RowSumForDisplay = source.RowSumForDisplay;
                destination.Tashkhis = source.Tashkhis;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Runs after all scalar fields are copied and before the data-access object is
                // attached, so a failure here leaves a reused destination partly updated and
                // without a new DalTernover.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance
                    .MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName)
                    .ConfigureAwait(false);
                // The context's cache must already exist when this runs; the lookup uses
                // contextGuid, not anything carried on the source record.
                destination.DalTernover = (IDalTurnover)EntityCache.Business.DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps each GardeshHesab through the overload above via MapperUtilities.
        /// </summary>
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshHesab> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
