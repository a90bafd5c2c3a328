/*
 * Converts account-turnover rows among four types: GardeshHesabBusiness, the web type
 * WebGardeshHesab, the accounting entity GardeshHesab and the report row GradeshReportBusiness.
 * Each path that builds a GardeshHesabBusiness copies the flat fields and binds the object to the
 * contextGuid argument. It then fills TafsiliItems from LstTafsiliItems through
 * GardeshTafsilMapper and, last, attaches a DalTurnover chosen by that context and its ClsCache
 * source. The web path maps detail rows through a GardeshTafsil object instead, and the report
 * path copies a subset with three renamed fields. List overloads hand whole sequences to
 * MapperUtilities with this mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;
using Serilog;
using GardeshHesab = PacketParser.Entities.Accounting.GardeshHesab;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// کلاس نگاشت گردش حساب
    /// </summary>
    public class GardeshHesabMapper : IItemAsyncMapper<GardeshHesabBusiness, WebGardeshHesab>,
                                     IItemAsyncMapper<GardeshHesabBusiness, GardeshHesabBusiness>,
                                     IItemAsyncMapper<WebGardeshHesab, GardeshHesabBusiness>,
                                     IItemAsyncMapper<GardeshHesab, GardeshHesabBusiness>,
                                     IItemAsyncMapper<GardeshHesabBusiness, GradeshReportBusiness>
    {
        /// <summary>
        /// Created once at type initialisation and shared. The class has no instance fields, so
        /// concurrent callers do not share mutable mapper state.
        /// </summary>
        public static GardeshHesabMapper Instance { get; private set; } = new GardeshHesabMapper();

        /// <inheritdoc />
        public async Task<WebGardeshHesab> MapAsync(string contextGuid, GardeshHesabBusiness source, WebGardeshHesab destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source completes the async method with null. Clearing destination only
                // affects the local parameter, so a caller-supplied object is untouched.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A supplied destination is filled in place and returned; otherwise a new web
                // object is created.
                destination ??= new WebGardeshHesab();
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // The detail rows are mapped by calling MapListAsync on a freshly created
                // GardeshTafsil into a new list. The awaited result is then turned into another
                // list by ToList. If that call yields null, the web object gets a null list rather
                // than an empty one.
                destination.LstTafsiliItems = (await new GardeshTafsil().MapListAsync(contextGuid, source?.LstTafsiliItems, new List<GardeshTafsil>(), tranName))?.ToList();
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
                // DateMoaser is copied only on this web path. The overloads that build business
                // objects copy DateMoaserSh alone, or from GardeshHesab neither, so there a reused
                // destination keeps whatever DateMoaser it already had.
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
            }
            catch (Exception e)
            {
                // Logged with an empty message template and rethrown with a bare throw, keeping
                // the original stack trace for the caller.
                Log.Error(e, "");
                throw;
            }
            return destination;
        }

        /// <inheritdoc />
        public Task<List<WebGardeshHesab>> MapListAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> source, List<WebGardeshHesab> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Three MapListAsync overloads take IEnumerable<GardeshHesabBusiness>, and they differ
            // only in destination list type. A call without a typed destination, or with a bare
            // null, cannot be resolved. List<WebGardeshHesab> selects this one.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }







        // <inheritdoc />
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, GardeshHesabBusiness source, GardeshHesabBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // The constructor receives contextGuid, and the next line assigns it again so a
                // reused destination is also moved to the caller's context. The source's
                // ContextGuid is not copied.
                destination ??= new GardeshHesabBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // Passed across as is, with no ToList, unlike the web-source path, which builds a
                // fresh list.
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
                // This must run after the flat copy because it reads destination.LstTafsiliItems,
                // the list just assigned above. The result replaces any TafsiliItems a reused
                // destination already held.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName);
                // The last step: DalTurnover.Get gets the same contextGuid and the Source of that
                // context's ClsCache entry. If it throws, a caller-supplied destination has
                // already received every field above.
                destination.DalTernover = DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so only other exceptions reach
                // Log.Error.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <inheritdoc />
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGardeshHesab> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Maps web rows into business rows, each bound to contextGuid and given its
            // TafsiliItems and DalTernover.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Shares its source type with two other overloads; a List<GardeshHesabBusiness>
            // destination selects this business-to-business one.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, WebGardeshHesab source, GardeshHesabBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // The context again comes from the argument, and is reassigned after construction
                // so that a reused destination is rebound as well.
                destination ??= new GardeshHesabBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // ToList builds a separate list from the web items, so the business object does
                // not hold the web object's collection. A null web list stays null instead of
                // throwing.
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
                // The same two closing steps as the business-to-business path, in the same order:
                // detail rows first, then the DalTurnover lookup for this context.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName);
                destination.DalTernover = DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <inheritdoc />
        public async Task<GardeshHesabBusiness> MapAsync(string contextGuid, GardeshHesab source, GardeshHesabBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Built and bound to contextGuid the same way as the other business-producing
                // overloads.
                destination ??= new GardeshHesabBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                // Assigned without ToList, as in the business-to-business path.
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
                // From this entity RemTashkhisForDisplay is copied, while DateMoaser, DateMoaserSh
                // and TafsilItemName are not. Those fields keep their current value on a reused
                // destination, or their defaults on a new one.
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
                // Reads the LstTafsiliItems assigned above, so it must stay after that assignment.
                // The DalTurnover lookup that follows is the final step.
                destination.TafsiliItems = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid, destination.LstTafsiliItems, new List<GardeshTafsilBusiness>(), tranName);
                destination.DalTernover = DalTurnover.Get(contextGuid, ClsCache.GetCache(contextGuid).Source);
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <inheritdoc />
        public Task<List<GardeshHesabBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshHesab> source, List<GardeshHesabBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Selected when the source sequence holds accounting GardeshHesab entities; each
            // element goes through the overload above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        // <inheritdoc />
        public Task<GradeshReportBusiness> MapAsync(string contextGuid, GardeshHesabBusiness source, GradeshReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The report row is created without any context and receives only a subset of the
                // business fields.
                destination ??= new GradeshReportBusiness();
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.AsGuid = source.AsGuid;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Sood = source.Sood;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.SanadDesc = source.SanadDesc;
                // Three values change names on the way. DescForDisplay is filled from
                // AutoDescriptionShort, Tashkhis from RemTashkhisForDisplay, and IsChecked from
                // Ischecked. The source's own DescForDisplay and Tashkhis are not read here.
                destination.DescForDisplay = source.AutoDescriptionShort;
                destination.DateMoaser = source.DateMoaser;
                destination.RemForDisplay = source.RemForDisplay;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UGuid = source.UGuid;
                destination.Tashkhis = source.RemTashkhisForDisplay;
                destination.TafsilItemName = source.TafsilItemName;
                destination.TafsilItemCode = source.TafsilItemCode;
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.IsChecked = source.Ischecked;
            }
            catch (OperationCanceledException)
            {
                // Nothing in this try awaits, but cancellation is still passed through unlogged,
                // like in the async overloads.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            // The copy is synchronous, so the result is wrapped in an already completed task.
            return Task.FromResult(destination);
        }


        /// <inheritdoc />
        public Task<List<GradeshReportBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshHesabBusiness> source, List<GradeshReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // A List<GradeshReportBusiness> destination selects this overload from the three that
            // take business rows.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


    }
}
