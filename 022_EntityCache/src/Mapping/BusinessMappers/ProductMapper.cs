/*
 * Converts products between the full business form, the web form and the compact business form,
 * and also copies within the business forms. The three full-product directions share CopyShared.
 * It writes the IProduct properties and then the IProductCompact ones through CopyCompact, with
 * one destination object passed as both views, and each direction then adds its own extra fields.
 * The business-to-compact copies use CopyCompact alone plus a few extras, while the two
 * web-compact directions list their fields by hand. The single-item methods are synchronous and
 * return completed tasks, and the list overloads hand the work to MapperUtilities with this
 * instance as the item mapper.
 */
using EntityCache.Business;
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
    /// Converts products between the business form, the web form and a copy of the business form.
    /// Every field the two forms share through IProduct and IProductCompact is copied in all three
    /// directions (by the interfaces, so a field added there is carried everywhere); the delivery
    /// fields, the unit and the picture list are copied beside them. The compact form (the product list's row) takes the
    /// IProductCompact fields with the unit, stock and weight. Price, group and attribute
    /// lists, technical info and barcodes are separate records and are not part of this mapping.
    /// ContextGuid always comes from the caller.
    /// </summary>
    public class ProductMapper : IItemAsyncMapper<ProductBusiness, WebProduct>,
        IItemAsyncMapper<ProductBusiness, ProductBusiness>,
        IItemAsyncMapper<WebProduct, ProductBusiness>,
        IItemAsyncMapper<ProductCompactBusiness, WebProductCompact>,
        IItemAsyncMapper<WebProductCompact, ProductCompactBusiness>,
        IItemAsyncMapper<ProductBusiness, ProductCompactBusiness>,
        IItemAsyncMapper<ProductCompactBusiness, ProductCompactBusiness>
    {
        /// <summary>
        /// Single shared instance; the class declares no fields, so mappings running at the same
        /// time share no state through it.
        /// </summary>
        public static ProductMapper Instance { get; private set; } = new ProductMapper();

        /// <summary>
        /// Writes each listed IProduct property from s to d, then hands sc and dc to CopyCompact.
        /// Every caller passes one object as both s and sc and one as both d and dc, so Guid and
        /// Modified are written twice with the same value. The properties are named one by one, so
        /// a property added to IProduct is copied only once a line is added here.
        /// </summary>
        private static void CopyShared(IProduct s, IProductCompact sc, IProduct d, IProductCompact dc)
        {
            d.Guid = s.Guid;
            d.Modified = s.Modified;
            d.AutoSellSt = s.AutoSellSt;
            d.BPercent1 = s.BPercent1;
            d.BPercent2 = s.BPercent2;
            d.BPercent3 = s.BPercent3;
            d.BPercent4 = s.BPercent4;
            d.Buy1 = s.Buy1;
            d.Buy2 = s.Buy2;
            d.Buy3 = s.Buy3;
            d.BuyLast = s.BuyLast;
            d.CreateDate = s.CreateDate;
            d.FullContent = s.FullContent;
            d.Height = s.Height;
            d.IsSerial = s.IsSerial;
            d.KardexPrice = s.KardexPrice;
            d.Keywords = s.Keywords;
            d.MetaDesc = s.MetaDesc;
            d.Mojodi = s.Mojodi;
            d.OtherPics = s.OtherPics;
            d.QuickText = s.QuickText;
            d.ScaleSt = s.ScaleSt;
            d.Score = s.Score;
            d.SellKasr1 = s.SellKasr1;
            d.SellKasr2 = s.SellKasr2;
            d.SellKasr3 = s.SellKasr3;
            d.SellKasr4 = s.SellKasr4;
            d.SellKasr5 = s.SellKasr5;
            d.SellKasr6 = s.SellKasr6;
            d.SellKasr7 = s.SellKasr7;
            d.SellKasr8 = s.SellKasr8;
            d.SellSood1 = s.SellSood1;
            d.SellSood2 = s.SellSood2;
            d.SellSood3 = s.SellSood3;
            d.SellSood4 = s.SellSood4;
            d.SellSood5 = s.SellSood5;
            d.SellSood6 = s.SellSood6;
            d.SellSood7 = s.SellSood7;
            d.SellSood8 = s.SellSood8;
            d.T1 = s.T1;
            d.T2 = s.T2;
            d.T3 = s.T3;
            d.T4 = s.T4;
            d.T5 = s.T5;
            d.T6 = s.T6;
            d.T7 = s.T7;
            d.T8 = s.T8;
            d.V3Qt = s.V3Qt;
            d.V4Qt = s.V4Qt;
            d.Width = s.Width;
            d.Weight = s.Weight;
            d.V3Guid = s.V3Guid;
            d.V4Guid = s.V4Guid;
            d.MasterGuid = s.MasterGuid;
            d.PartitionId = s.PartitionId;
            d.PayementType = s.PayementType;
            d.Sku = s.Sku;
            d.Slug = s.Slug;
            CopyCompact(sc, dc);
        }

        /// <summary>
        /// Copies the IProductCompact properties only. The compact mappings call it directly, and
        /// there the source may be a full ProductBusiness seen through its compact interface. A
        /// property added to IProductCompact travels only after it is listed here, and also in the
        /// two hand-written web-compact methods.
        /// </summary>
        private static void CopyCompact(IProductCompact sc, IProductCompact dc)
        {
            dc.Guid = sc.Guid;
            dc.Modified = sc.Modified;
            dc.Special = sc.Special;
            dc.Code = sc.Code;
            dc.Description = sc.Description;
            dc.DiscountPercent = sc.DiscountPercent;
            dc.IdProduct = sc.IdProduct;
            dc.Name = sc.Name;
            dc.Pic = sc.Pic;
            dc.Sell1 = sc.Sell1;
            dc.Sell1Qt = sc.Sell1Qt;
            dc.Sell2 = sc.Sell2;
            dc.Sell2Qt = sc.Sell2Qt;
            dc.Sell3 = sc.Sell3;
            dc.Sell3Qt = sc.Sell3Qt;
            dc.Sell4 = sc.Sell4;
            dc.Sell4Qt = sc.Sell4Qt;
            dc.Sell5 = sc.Sell5;
            dc.Sell5Qt = sc.Sell5Qt;
            dc.Sell6 = sc.Sell6;
            dc.Sell6Qt = sc.Sell6Qt;
            dc.Sell7 = sc.Sell7;
            dc.Sell7Qt = sc.Sell7Qt;
            dc.Sell8 = sc.Sell8;
            dc.Sell8Qt = sc.Sell8Qt;
            dc.V2Guid = sc.V2Guid;
            dc.V2Qt = sc.V2Qt;
            dc.GuidGroup = sc.GuidGroup;
            dc.GuidVahed = sc.GuidVahed;
            dc.OrderPoint = sc.OrderPoint;
            dc.IsTax = sc.IsTax;
            dc.Tags = sc.Tags;
            dc.Type = sc.Type;
            dc.ServerStatus = sc.ServerStatus;
        }

        /// <summary>
        /// Business product to web product. The method is not async, so an exception from the copy
        /// is thrown by the call itself rather than stored in the returned task, after the catch
        /// has logged it. Amount and the business-only extras of the business copy, such as Kind,
        /// TaxGuid and ChangeStatus, are not written in this direction.
        /// </summary>
        public Task<WebProduct> MapAsync(string contextGuid, ProductBusiness source, WebProduct destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, and any supplied destination
                // is left unchanged.
                if (source == null)
                    return Task.FromResult<WebProduct>(null);
                // A supplied destination is filled in place and returned, so fields not written
                // below keep their earlier values.
                destination ??= new WebProduct();
                CopyShared(source, source, destination, destination);
                destination.Status = source.Status;
                destination.VahedName = source.VahedName;
                // ToList builds a new list, so adding to or removing from the destination's list
                // does not change the source's. The items themselves are shared, and a null list
                // stays null.
                destination.ImageListData = source.ImageListData?.ToList();
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Passes 20 as the extra MapperUtilities argument, as the other full-product and
        /// compact-business list overloads do. The two web-compact list overloads leave that
        /// argument out.
        /// </summary>
        public Task<List<WebProduct>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<WebProduct> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<ProductBusiness, WebProduct>(source, contextGuid, this, destination, tranName, 20);

        public Task<ProductBusiness> MapAsync(string contextGuid, ProductBusiness source, ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return Task.FromResult<ProductBusiness>(null);
                // A new product is built for the caller's context. The next line re-stamps a
                // supplied destination with contextGuid too, so it ends up in the caller's context
                // whatever it had before.
                destination ??= new ProductBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                CopyShared(source, source, destination, destination);
                destination.Status = source.Status;
                destination.VahedName = source.VahedName;
                // Only this business-to-business copy carries Kind, IndexingType,
                // IsDependentOnCurrency, the discount dates, DecimalMetaData, TaxGuid, Amount,
                // TolidFormulaGuid and ChangeStatus. The web-to-business mapping writes only
                // Amount from this group.
                destination.Kind = source.Kind;
                destination.IndexingType = source.IndexingType;
                destination.IsDependentOnCurrency = source.IsDependentOnCurrency;
                destination.DiscountStartDate = source.DiscountStartDate;
                destination.DiscountEndDate = source.DiscountEndDate;
                destination.DecimalMetaData = source.DecimalMetaData;
                destination.TaxGuid = source.TaxGuid;
                destination.Amount = source.Amount;
                destination.ImageListData = source.ImageListData?.ToList();
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.ChangeStatus = source.ChangeStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<ProductBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<ProductBusiness, ProductBusiness>(source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Web product to a business product in the caller's context, sharing CopyShared with the
        /// other two full-product directions.
        /// </summary>
        public Task<ProductBusiness> MapAsync(string contextGuid, WebProduct source, ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return Task.FromResult<ProductBusiness>(null);
                destination ??= new ProductBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                CopyShared(source, source, destination, destination);
                destination.Status = source.Status;
                destination.VahedName = source.VahedName;
                // The explicit cast brings the web Amount into the business decimal. If the web
                // value is a floating-point number that is NaN, infinite or outside the decimal
                // range, the cast throws OverflowException, which the catch logs and rethrows.
                destination.Amount = (decimal)source.Amount;
                // Copied into a new list, as in the other directions, so the new business product
                // does not hold the web form's list object.
                destination.ImageListData = source.ImageListData?.ToList();
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same extra argument of 20 as the other full-product list overloads.
        /// </summary>
        public Task<List<ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProduct> source, List<ProductBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<WebProduct, ProductBusiness>(source, contextGuid, this, destination, tranName, 20);
    
        /// <summary>
        /// Compact product (a service of a hotel receipt, for example) to its web form.
        /// </summary>
        public Task<WebProductCompact> MapAsync(string contextGuid, ProductCompactBusiness source, WebProductCompact destination = null, string tranName = "", CancellationToken token = default)
        {
            // This and the reverse web-compact mapping have no try/catch, so an error reaches the
            // caller without a log entry. A null source gives a completed task holding null.
            if (source == null)
                return Task.FromResult<WebProductCompact>(null);
            destination ??= new WebProductCompact();
            // The fields are listed here by hand rather than through CopyCompact, so this list is
            // kept separately from the IProductCompact set.
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.IdProduct = source.IdProduct;
            destination.Name = source.Name;
            destination.Description = source.Description;
            destination.Pic = source.Pic;
            destination.Tags = source.Tags;
            destination.Special = source.Special;
            destination.DiscountPercent = source.DiscountPercent;
            destination.Sell1 = source.Sell1;
            destination.Sell1Qt = source.Sell1Qt;
            destination.Sell2 = source.Sell2;
            destination.Sell2Qt = source.Sell2Qt;
            destination.Sell3 = source.Sell3;
            destination.Sell3Qt = source.Sell3Qt;
            destination.Sell4 = source.Sell4;
            destination.Sell4Qt = source.Sell4Qt;
            destination.Sell5 = source.Sell5;
            destination.Sell5Qt = source.Sell5Qt;
            destination.Sell6 = source.Sell6;
            destination.Sell6Qt = source.Sell6Qt;
            destination.Sell7 = source.Sell7;
            destination.Sell7Qt = source.Sell7Qt;
            destination.Sell8 = source.Sell8;
            destination.Sell8Qt = source.Sell8Qt;
            destination.V2Guid = source.V2Guid;
            destination.V2Qt = source.V2Qt;
            destination.GuidGroup = source.GuidGroup;
            destination.GuidVahed = source.GuidVahed;
            destination.OrderPoint = source.OrderPoint;
            destination.IsTax = source.IsTax;
            destination.Type = source.Type;
            destination.ServerStatus = source.ServerStatus;
            destination.Status = source.Status;
            // The decimal-to-float cast keeps about seven significant digits. For example,
            // 1234567.89 becomes 1234567.875 as a float, and the reverse method's decimal cast
            // turns that back into 1234568.
            destination.Amount = (float)source.Amount;
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web compact product to compact business, stamped with the caller's context. Fields are
        /// listed by hand like the forward direction, and ContextGuid is set again after
        /// construction so a supplied destination is moved into the caller's context too.
        /// </summary>
        public Task<ProductCompactBusiness> MapAsync(string contextGuid, WebProductCompact source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (source == null)
                return Task.FromResult<ProductCompactBusiness>(null);
            destination ??= new ProductCompactBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Status = source.Status;
            destination.Special = source.Special;
            destination.Code = source.Code;
            destination.Description = source.Description;
            destination.DiscountPercent = source.DiscountPercent;
            destination.IdProduct = source.IdProduct;
            destination.Name = source.Name;
            destination.Pic = source.Pic;
            destination.Sell1 = source.Sell1;
            destination.Sell1Qt = source.Sell1Qt;
            destination.Sell2 = source.Sell2;
            destination.Sell2Qt = source.Sell2Qt;
            destination.Sell3 = source.Sell3;
            destination.Sell3Qt = source.Sell3Qt;
            destination.Sell4 = source.Sell4;
            destination.Sell4Qt = source.Sell4Qt;
            destination.Sell5 = source.Sell5;
            destination.Sell5Qt = source.Sell5Qt;
            destination.Sell6 = source.Sell6;
            destination.Sell6Qt = source.Sell6Qt;
            destination.Sell7 = source.Sell7;
            destination.Sell7Qt = source.Sell7Qt;
            destination.Sell8 = source.Sell8;
            destination.Sell8Qt = source.Sell8Qt;
            destination.V2Guid = source.V2Guid;
            destination.V2Qt = source.V2Qt;
            destination.GuidGroup = source.GuidGroup;
            destination.GuidVahed = source.GuidVahed;
            destination.OrderPoint = source.OrderPoint;
            destination.IsTax = source.IsTax;
            destination.Tags = source.Tags;
            destination.Type = source.Type;
            destination.ServerStatus = source.ServerStatus;
            // This cast throws OverflowException when the web value is NaN, infinite or outside
            // the decimal range. With no catch here, the exception goes straight to the caller
            // without being logged.
            destination.Amount = (decimal)source.Amount;
            return Task.FromResult(destination);
        }

        /// <summary>
        /// These two web-compact list overloads pass no extra argument after tranName, unlike the
        /// other list overloads, which pass 20.
        /// </summary>
        public Task<List<WebProductCompact>> MapListAsync(string contextGuid, IEnumerable<ProductCompactBusiness> source, List<WebProductCompact> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<WebProductCompact> source, List<ProductCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        /// <summary>
        /// Full product to compact business. ProductBusiness goes to CopyCompact through its
        /// IProductCompact view, so only the compact properties travel, plus Status, Amount,
        /// Weight, BuyLast and a copied image list. Like the web-compact methods, it has no
        /// try/catch.
        /// </summary>
        public Task<ProductCompactBusiness> MapAsync(string contextGuid, ProductBusiness source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (source == null)
                return Task.FromResult<ProductCompactBusiness>(null);
            destination ??= new ProductCompactBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            CopyCompact(source, destination);
            destination.Status = source.Status;
            // Assigned directly without a cast, so Amount keeps its full decimal value on this
            // path, unlike the float round trip through WebProductCompact.
            destination.Amount = source.Amount;
            destination.Weight = source.Weight;
            destination.BuyLast = source.BuyLast;
            // ToList gives the compact product its own list. The items are shared and a null list
            // stays null.
            destination.ImageListData = source.ImageListData?.ToList();
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Same extra argument of 20 as the full-product list overloads.
        /// </summary>
        public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<ProductCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<ProductBusiness, ProductCompactBusiness>(source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Compact-to-compact copy in the caller's context, with the same steps as the
        /// full-to-compact mapping above except that the source is already compact.
        /// </summary>
        public Task<ProductCompactBusiness> MapAsync(string contextGuid, ProductCompactBusiness source, ProductCompactBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (source == null)
                return Task.FromResult<ProductCompactBusiness>(null);
            destination ??= new ProductCompactBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            // The destination is re-stamped with contextGuid just before this, so a copy taken
            // from another context belongs to the caller's context while keeping the source's
            // Guid.
            CopyCompact(source, destination);
            destination.Status = source.Status;
            destination.Amount = source.Amount;
            destination.Weight = source.Weight;
            destination.BuyLast = source.BuyLast;
            destination.ImageListData = source.ImageListData?.ToList();
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List form of the compact copy, passing the same extra argument of 20 to MapperUtilities.
        /// </summary>
        public Task<List<ProductCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductCompactBusiness> source, List<ProductCompactBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<ProductCompactBusiness, ProductCompactBusiness>(source, contextGuid, this, destination, tranName, 20);
    }
}
