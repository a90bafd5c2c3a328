/*
 * Maps order lines three ways: a cache line to a web line, a cache line to a copied cache line,
 * and a web line to a cache line. The list forms hand each item back to this mapper through
 * MapperUtilities. The web-bound direction only assigns properties and converts quantities to
 * double. Both cache-bound directions first copy plain fields, then await the line's setters one
 * after another with the same token and tranName. Each item method returns null for a null source,
 * fills a supplied destination in place or creates one, and logs then rethrows any exception.
 * Instances are built per set of tax units through GetInstance, which keeps them in TaxUnits.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    /// <summary>
    /// Maps order lines between the cache form (OrderDetailBusiness) and the web form
    /// (WebOrderDetail), and copies cache lines. On a cache line the product, depot, quantities,
    /// price, discount and tax go through its setters, in that order, so each runs its own
    /// recalculation against a line that already has its product. An instance is taken with the
    /// company's tax units (GetInstance), which the line's units are read against.
    /// </summary>
    public class OrderDetMapper :
        IItemAsyncMapper<OrderDetailBusiness, WebOrderDetail>,
        IItemAsyncMapper<OrderDetailBusiness, OrderDetailBusiness>,
        IItemAsyncMapper<WebOrderDetail, OrderDetailBusiness>
    {
        /// <summary>
        /// The system the setters of a cache line run for.
        /// </summary>
        private const EnSystem System = EnSystem.Hesabdari;

        /// <summary>
        /// Private, so instances come only from GetInstance, and each call builds a new mapper
        /// rather than sharing one.
        /// </summary>
        private OrderDetMapper(TaxUnits taxUnits)
        {
            // A null argument becomes a freshly constructed TaxUnits, so TaxUnits is never null on
            // a built mapper.
            TaxUnits = taxUnits ?? new TaxUnits();
        }

        /// <summary>
        /// The tax units of the company, as read once per order by the caller.
        /// </summary>
        public TaxUnits TaxUnits { get; }

        /// <summary>
        /// A mapper for the given tax units; none gives an empty list of units.
        /// </summary>
        public static OrderDetMapper GetInstance(TaxUnits taxUnits = null) => new OrderDetMapper(taxUnits);

        /// <summary>
        /// Cache line to web line by plain assignment. No setter or recalculation runs, so the web
        /// line gets the stored Price, Discount and Tax as they are. The Hazine strings, the
        /// visitor price percentages and the TolidFormula values are not carried to the web form.
        /// </summary>
        public Task<WebOrderDetail> MapAsync(string contextGuid, OrderDetailBusiness source, WebOrderDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            // This method is not async, so an exception in the try block is logged and then thrown
            // straight to the caller instead of being stored in the returned task.
            try
            {
                // A null source yields a completed task holding null, and a supplied destination
                // is left untouched.
                if (source == null)
                    return Task.FromResult<WebOrderDetail>(null);
                // A supplied destination is overwritten field by field and returned as the result.
                destination ??= new WebOrderDetail();
                destination.ProductName = source.ProductName;
                destination.Price2 = source.Price2;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.VisitorPrice1 = source.VisitorPrice1;
                destination.VisitorPrice2 = source.VisitorPrice2;
                destination.VisitorPrice3 = source.VisitorPrice3;
                destination.VisitorPrice4 = source.VisitorPrice4;
                destination.TotalHazinePrice = source.TotalHazinePrice;
                destination.Avarez = source.Avarez;
                destination.V2Price = source.V2Price;
                destination.Hazine1Price = source.Hazine1Price;
                destination.Hazine2Price = source.Hazine2Price;
                destination.Hazine3Price = source.Hazine3Price;
                destination.Hazine4Price = source.Hazine4Price;
                destination.Hazine5Price = source.Hazine5Price;
                destination.Guid = source.Guid;
                destination.DecimalQt = source.DecimalQt;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalGuid = source.DecimalGuid;
                destination.PriceType = source.PriceType;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.OrderDetState = source.OrderDetState;
                destination.ProductGuid = source.ProductGuid;
                destination.DepotGuid = source.DepotGuid;
                // The cache line holds quantities as decimal and the web line as double, so the
                // value is converted; for example, 2.5m becomes 2.5. The nullable cast on V2Qt
                // keeps a missing value as null.
                destination.Quantity = (double)source.Quantity;
                destination.V2Qt = (double?)source.V2Qt;
                destination.VGuid = source.VGuid;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.Tax = source.Tax;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The empty message template logs only the exception, and throw; rethrows it with
                // its original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copy of a cache line. This direction is async, so an exception reaches the caller
        /// through the awaited task after being logged.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, OrderDetailBusiness source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // A new copy is attached to the source's MasterOrder, so it belongs to the same
                // order. A supplied destination keeps whatever order it was built with.
                destination ??= new OrderDetailBusiness(contextGuid, source.MasterOrder);
                // ContextGuid is set even on a supplied destination, so the result always carries
                // the context passed in.
                destination.ContextGuid = contextGuid;
                destination.VisitorPrice1 = source.VisitorPrice1;
                destination.VisitorPrice2 = source.VisitorPrice2;
                destination.VisitorPrice3 = source.VisitorPrice3;
                destination.VisitorPrice4 = source.VisitorPrice4;
                destination.TotalHazinePrice = source.TotalHazinePrice;
                destination.Avarez = source.Avarez;
                destination.V2Price = source.V2Price;
                destination.Hazine1Price = source.Hazine1Price;
                destination.Hazine2Price = source.Hazine2Price;
                destination.Hazine3Price = source.Hazine3Price;
                destination.Hazine4Price = source.Hazine4Price;
                destination.Hazine5Price = source.Hazine5Price;
                destination.Hazine1String = source.Hazine1String;
                destination.Hazine2String = source.Hazine2String;
                destination.Hazine3String = source.Hazine3String;
                destination.Hazine4String = source.Hazine4String;
                destination.Hazine5String = source.Hazine5String;
                destination.DecimalGuid = source.DecimalGuid;
                destination.DecimalPrice = source.DecimalPrice;
                destination.PriceTypeGuid = source.PriceTypeGuid;
                destination.VisitorPrice1Percent = source.VisitorPrice1Percent;
                destination.VisitorPrice2Percent = source.VisitorPrice2Percent;
                destination.VisitorPrice3Percent = source.VisitorPrice3Percent;
                destination.VisitorPrice4Percent = source.VisitorPrice4Percent;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.ProductName = source.ProductName;
                destination.ProductVahed = source.ProductVahed;
                destination.Price2 = source.Price2;
                destination.PriceType = source.PriceType;
                destination.OrderDetState = source.OrderDetState;
                destination.GrouppingGuid = source.GrouppingGuid;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;
                destination.DecimalQt = source.DecimalQt;
                destination.ChangeInPrice = source.ChangeInPrice;
                destination.ChangeInDiscount = source.ChangeInDiscount;
                destination.TaxPercentString = source.TaxPercentString;
                destination.SteppedDiscount = source.SteppedDiscount;
                destination.Unit2 = source.Unit2;
                destination.DiscountPercentString = source.DiscountPercentString;
                destination.ProductTafsilGuid = source.ProductTafsilGuid;
                destination.TaxImpactonCost = source.TaxImpactonCost;
                destination.TotalCostPrice = source.TotalCostPrice;
                // Inside this class, System names the constant rather than the namespace. The
                // setters are awaited one at a time. If any of them throws, the copy stops, and
                // the fields already written stay on the destination.
                await destination.SetProductGuidAsync(source.ProductGuid, System, token, tranName);
                await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName);
                await destination.SetQuantityAsync(System, source.Quantity, token, tranName);
                await destination.SetV2QtAsync(System, source.V2Qt, token, tranName);
                await destination.SetVGuidAsync(System, source.VGuid, token, tranName);
                await destination.SetPriceAsync(System, source.Price, token, tranName);
                await destination.SetDiscountAsync(System, source.Discount, token, tranName);
                // SetTax is synchronous and takes the token but no tranName.
                destination.SetTax(System, source.Tax, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web line to a cache line. A line of an order is passed by the caller, made for the order
        /// (OrderDetailFactoryAsync); without one the line belongs to no order.
        /// </summary>
        public async Task<OrderDetailBusiness> MapAsync(string contextGuid, WebOrderDetail source, OrderDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return null;
                // Without a supplied destination, the new line is created with a null order.
                destination ??= new OrderDetailBusiness(contextGuid, null);
                // As in the cache copy, ContextGuid replaces whatever context a supplied
                // destination had.
                destination.ContextGuid = contextGuid;
                // Fields not assigned here, such as the Hazine strings, ProductVahed and
                // GrouppingGuid, keep the values the destination already had, or its defaults when
                // it is new.
                destination.VisitorPrice1 = source.VisitorPrice1;
                destination.VisitorPrice2 = source.VisitorPrice2;
                destination.VisitorPrice3 = source.VisitorPrice3;
                destination.VisitorPrice4 = source.VisitorPrice4;
                destination.TotalHazinePrice = source.TotalHazinePrice;
                destination.Avarez = source.Avarez;
                destination.V2Price = source.V2Price;
                destination.Hazine1Price = source.Hazine1Price;
                destination.Hazine2Price = source.Hazine2Price;
                destination.Hazine3Price = source.Hazine3Price;
                destination.Hazine4Price = source.Hazine4Price;
                destination.Hazine5Price = source.Hazine5Price;
                destination.DecimalGuid = source.DecimalGuid;
                destination.DecimalPrice = source.DecimalPrice;
                destination.VisitorPrice1Percent = source.VisitorPrice1Percent;
                destination.VisitorPrice2Percent = source.VisitorPrice2Percent;
                destination.VisitorPrice3Percent = source.VisitorPrice3Percent;
                destination.VisitorPrice4Percent = source.VisitorPrice4Percent;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.ProductName = source.ProductName;
                destination.Price2 = source.Price2;
                destination.PriceType = source.PriceType;
                destination.OrderDetState = source.OrderDetState;
                destination.DecimalQt = source.DecimalQt;
                // The same setter order as the cache copy, so product and depot are on the line
                // before quantity, price, discount and tax are set.
                await destination.SetProductGuidAsync(source.ProductGuid, System, token, tranName);
                await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName);
                // Converting double to decimal throws OverflowException for NaN, infinity or a
                // value outside decimal's range, which the catch below logs and rethrows. A null
                // V2Qt stays null through the nullable cast.
                await destination.SetQuantityAsync(System, (decimal)source.Quantity, token, tranName);
                await destination.SetV2QtAsync(System, (decimal?)source.V2Qt, token, tranName);
                await destination.SetVGuidAsync(System, source.VGuid, token, tranName);
                await destination.SetPriceAsync(System, source.Price, token, tranName);
                await destination.SetDiscountAsync(System, source.Discount, token, tranName);
                destination.SetTax(System, source.Tax, token);
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each list form passes the source, contextGuid, this mapper, the destination list and
        /// tranName to MapperUtilities. The token is not forwarded, and no count argument is given,
        /// so MapperUtilities decides that part itself.
        /// </summary>
        public Task<List<WebOrderDetail>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<WebOrderDetail> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderDetailBusiness> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<OrderDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrderDetail> source, List<OrderDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
