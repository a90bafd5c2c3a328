/*
 * Persists products through an Entity Framework Core context: it reads them, saves them along with
 * their attribute relations and variation rows, and runs bulk updates such as index state,
 * discount, prices and server status. The nested mapper copies Product rows into ProductBusiness
 * objects, ProductBusiness objects into Product rows, and Product rows into slim
 * ProductForIndexingModel items; MapFromDatabase, MapToDatabase and MapFromDatabase_noneAsync all
 * return that single instance. Each method gets its context from GetContextAsync(tranName), and
 * most readers dispose it in finally only when tranName is null or empty. A product whose Kind is
 * Variation owns child Product rows linked by MasterGuid, and GetAsync and SaveAsync read and
 * write those children together with it. Bulk operations register a Guid set through
 * StimulQueryBusiness.SaveAsync and then run raw SQL that joins on the returned reference id.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using PacketParser.Helpers;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Abstract base for the product repository; subclasses only have to supply
    /// ChangeTaxPercentAsync, and everything else shares the mapper and the attribute relation
    /// repository set up in the constructor.
    /// </summary>
    public abstract class ProductPersistenceRepositoryBase : PersistenceDetailRepository<ProductBusiness, Product>, IProductRepository, IEditableDelivery
    {
        /// <summary>
        /// Stateless mapper serving three directions through one object; because it keeps no
        /// fields, the repository can share one instance for every call.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductBusiness, Product>,
            IItemAsyncMapper<Product, ProductBusiness>,
            IItemMapper<Product, ProductBusiness>,
            IItemAsyncMapper<Product, ProductForIndexingModel>
        {
            /// <summary>
            /// Business-to-database copy; passing a null source returns a null result rather than
            /// throwing, and passing a null destination creates a fresh Product.
            /// </summary>
            public Task<Product> MapAsync(string contextGuid, ProductBusiness source, Product destination, string tranName, CancellationToken token = default)
            {
                using (var jm = new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            destination = new Product();
                        }

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.AutoSellSt = source.AutoSellSt;
                        destination.BPercent1 = source.BPercent1;
                        destination.BPercent2 = source.BPercent2;
                        destination.BPercent3 = source.BPercent3;
                        destination.BPercent4 = source.BPercent4;
                        destination.Buy1 = source.Buy1;
                        destination.Buy2 = source.Buy2;
                        destination.Buy3 = source.Buy3;
                        destination.BuyLast = source.BuyLast;
                        destination.Code = source.Code;
                        destination.CreateDate = source.CreateDate;
                        destination.Description = source.Description;
                        destination.DiscountPercent = source.DiscountPercent;
                        destination.FullContent = source.FullContent;
                        destination.Height = source.Height;
                        destination.IdProduct = source.IdProduct;
                        destination.IsTax = source.IsTax;
                        destination.Tags = source.Tags;
                        destination.IsSerial = source.IsSerial;
                        destination.KardexPrice = source.KardexPrice;
                        destination.Keywords = source.Keywords;
                        destination.MetaDesc = source.MetaDesc;
                        destination.Mojodi = source.Mojodi;
                        destination.Name = source.Name;
                        destination.OtherPics = source.OtherPics;
                        // Pic is written as an empty string on every save, so whatever the
                        // business object holds for it is never stored by this mapper.
                        destination.Pic = "";
                        destination.QuickText = source.QuickText;
                        destination.ScaleSt = source.ScaleSt;
                        destination.Score = source.Score;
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
                        destination.SellKasr1 = source.SellKasr1;
                        destination.SellKasr2 = source.SellKasr2;
                        destination.SellKasr3 = source.SellKasr3;
                        destination.SellKasr4 = source.SellKasr4;
                        destination.SellKasr5 = source.SellKasr5;
                        destination.SellKasr6 = source.SellKasr6;
                        destination.SellKasr7 = source.SellKasr7;
                        destination.SellKasr8 = source.SellKasr8;
                        destination.SellSood1 = source.SellSood1;
                        destination.SellSood2 = source.SellSood2;
                        destination.SellSood3 = source.SellSood3;
                        destination.SellSood4 = source.SellSood4;
                        destination.SellSood5 = source.SellSood5;
                        destination.SellSood6 = source.SellSood6;
                        destination.SellSood7 = source.SellSood7;
                        destination.SellSood8 = source.SellSood8;
                        destination.Special = source.Special;
                        destination.Status = source.Status;
                        destination.T1 = source.T1;
                        destination.T2 = source.T2;
                        destination.T3 = source.T3;
                        destination.T4 = source.T4;
                        destination.T5 = source.T5;
                        destination.T6 = source.T6;
                        destination.T7 = source.T7;
                        destination.T8 = source.T8;
                        destination.V2Qt = source.V2Qt;
                        destination.V3Qt = source.V3Qt;
                        destination.V4Qt = source.V4Qt;
                        destination.Width = source.Width;
                        destination.Weight = source.Weight;
                        destination.GuidGroup = source.GuidGroup;
                        destination.GuidVahed = source.GuidVahed;
                        destination.V2Guid = source.V2Guid;
                        destination.V3Guid = source.V3Guid;
                        destination.V4Guid = source.V4Guid;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.OrderPoint = source.OrderPoint;
                        destination.MasterGuid = source.MasterGuid;
                        // Image names are joined with commas, e.g. ["a.jpg","b.jpg"] becomes
                        // "a.jpg,b.jpg", and a null list is stored as an empty string; Map splits
                        // the value on the same separator when reading it back.
                        destination.ImageList = source.ImageListData != null ? string.Join(",", source.ImageListData) : "";
                        destination.Type = source.Type;
                        destination.Sku = source.Sku;
                        destination.Slug = source.Slug;
                        destination.TolidFormulaGuid = source.TolidFormulaGuid;
                        destination.Version = source.Version;
                        destination.SendToServerDate = source.SendToServerDate;
                        destination.Length = source.Length;
                        destination.RegularPrice = source.RegularPrice;
                        destination.PayementType = source.PayementType;
                        // Every save through this mapper resets IndexingType to None, so an edited
                        // product no longer matches the mode it was last indexed with and
                        // GetAllForIndexingAsync picks it up again.
                        destination.IndexingType = EnProductIndex.None;
                        destination.Kind = source.Kind;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Runs the synchronous Map and wraps its result in a completed task; no asynchronous
            /// work happens here.
            /// </summary>
            public Task<ProductBusiness> MapAsync(string contextGuid, Product source, ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName, token));
            }

            /// <summary>
            /// Database-to-business copy used by every read in this class; a null source returns
            /// null, which is how the lookup methods report that nothing was found.
            /// </summary>
            public ProductBusiness Map(string contextGuid, Product source, ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                using (var jm = new JaegerMonitor("Map"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        if (destination == null)
                        {
                            destination = new ProductBusiness(contextGuid);
                        }

                        // ContextGuid is assigned even on a destination the caller supplied, so a
                        // reused object always takes the context passed in now.
                        destination.ContextGuid = contextGuid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.AutoSellSt = source.AutoSellSt;
                        destination.BPercent1 = source.BPercent1;
                        destination.BPercent2 = source.BPercent2;
                        destination.BPercent3 = source.BPercent3;
                        destination.BPercent4 = source.BPercent4;
                        destination.Buy1 = source.Buy1;
                        destination.Buy2 = source.Buy2;
                        destination.Buy3 = source.Buy3;
                        destination.BuyLast = source.BuyLast;
                        destination.Code = source.Code;
                        destination.CreateDate = source.CreateDate;
                        destination.Description = source.Description;
                        destination.DiscountPercent = source.DiscountPercent;
                        destination.FullContent = source.FullContent;
                        destination.Height = source.Height;
                        destination.IdProduct = source.IdProduct;
                        destination.IsTax = source.IsTax;
                        destination.Tags = source.Tags;
                        destination.IsSerial = source.IsSerial;
                        destination.KardexPrice = source.KardexPrice;
                        destination.Keywords = source.Keywords;
                        destination.MetaDesc = source.MetaDesc;
                        destination.Mojodi = source.Mojodi;
                        destination.Name = source.Name;
                        destination.OtherPics = source.OtherPics;
                        destination.QuickText = source.QuickText;
                        destination.ScaleSt = source.ScaleSt;
                        destination.Score = source.Score;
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
                        destination.SellKasr1 = source.SellKasr1;
                        destination.SellKasr2 = source.SellKasr2;
                        destination.SellKasr3 = source.SellKasr3;
                        destination.SellKasr4 = source.SellKasr4;
                        destination.SellKasr5 = source.SellKasr5;
                        destination.SellKasr6 = source.SellKasr6;
                        destination.SellKasr7 = source.SellKasr7;
                        destination.SellKasr8 = source.SellKasr8;
                        destination.SellSood1 = source.SellSood1;
                        destination.SellSood2 = source.SellSood2;
                        destination.SellSood3 = source.SellSood3;
                        destination.SellSood4 = source.SellSood4;
                        destination.SellSood5 = source.SellSood5;
                        destination.SellSood6 = source.SellSood6;
                        destination.SellSood7 = source.SellSood7;
                        destination.SellSood8 = source.SellSood8;
                        destination.Special = source.Special;
                        destination.Status = source.Status;
                        destination.T1 = source.T1;
                        destination.T2 = source.T2;
                        destination.T3 = source.T3;
                        destination.T4 = source.T4;
                        destination.T5 = source.T5;
                        destination.T6 = source.T6;
                        destination.T7 = source.T7;
                        destination.T8 = source.T8;
                        destination.V2Qt = source.V2Qt;
                        destination.V3Qt = source.V3Qt;
                        destination.V4Qt = source.V4Qt;
                        destination.Width = source.Width;
                        destination.Weight = source.Weight;
                        destination.GuidGroup = source.GuidGroup;
                        destination.GuidVahed = source.GuidVahed;
                        destination.V2Guid = source.V2Guid;
                        destination.V3Guid = source.V3Guid;
                        destination.V4Guid = source.V4Guid;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.OrderPoint = source.OrderPoint;
                        destination.Type = source.Type;
                        // Inverse of the comma join in MapAsync; the null-conditional chain leaves
                        // ImageListData null when the stored ImageList is null.
                        destination.ImageListData = source?.ImageList?.SplitString(",");
                        destination.Sku = source.Sku;
                        destination.Slug = source.Slug;
                        destination.TolidFormulaGuid = source.TolidFormulaGuid;
                        destination.Version = source.Version;
                        destination.SendToServerDate = source.SendToServerDate;
                        destination.Length = source.Length;
                        destination.RegularPrice = source.RegularPrice;
                        destination.PayementType = source.PayementType;
                        // Unlike the save path, reading keeps the stored IndexingType, so the
                        // business object shows the real index state.
                        destination.IndexingType = source.IndexingType;
                        destination.Kind= source.Kind;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                    return destination;
                }
            }

            /// <summary>
            /// Copies only Guid, Description, IdProduct, Name and T1 to T8 into the indexing model;
            /// every other product field is left out of it.
            /// </summary>
            public Task<ProductForIndexingModel> MapAsync(string contextGuid, Product source, ProductForIndexingModel destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var jm = new JaegerMonitor("MapAsync"))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            destination = new ProductForIndexingModel();
                        }
                        destination.Guid = source.Guid;
                        destination.Description = source.Description;
                        destination.IdProduct = source.IdProduct;
                        destination.Name = source.Name;
                        destination.T1 = source.T1;
                        destination.T2 = source.T2;
                        destination.T3 = source.T3;
                        destination.T4 = source.T4;
                        destination.T5 = source.T5;
                        destination.T6 = source.T6;
                        destination.T7 = source.T7;
                        destination.T8 = source.T8;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }

                    return Task.FromResult(destination);
                }

            }

            /// <summary>
            /// All three list overloads pass each item to the matching single-item MapAsync through
            /// MapperUtilities.MapListAsync; the cast chooses which interface overload is used,
            /// since the class implements several with the same name.
            /// </summary>
            public Task<List<Product>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<Product> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<ProductBusiness, Product>)this, destination, tranName, 20);
            }

            public Task<List<ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<Product> source, List<ProductBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Product, ProductBusiness>)this, destination, tranName, 20);
            }

            public Task<List<ProductForIndexingModel>> MapListAsync(string contextGuid, IEnumerable<Product> source, List<ProductForIndexingModel> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Product, ProductForIndexingModel>)this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// Subclass with a parameterless constructor that passes Guid.Empty text to the
        /// ProductBusiness constructor, so it can be created in an object initializer inside the
        /// LINQ projection in GetAsync, which then assigns the real ContextGuid.
        /// </summary>
        internal class ProductBusinessWithEmptyConstructor : ProductBusiness
        {
            public ProductBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {}
        }

        /// <summary>
        /// Subclasses implement the tax change; taxPercent and avarezPercent are applied to the
        /// products listed by productGuidList.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent, CancellationToken token, string tranName);

        /// <summary>
        /// The three mapper properties all return the same Mapper instance, so after Dispose sets
        /// Mapper to null they return null as well.
        /// </summary>
        public override IItemAsyncMapper<Product, ProductBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ProductBusiness, Product> MapToDatabase => Mapper;

        public override IItemMapper<Product, ProductBusiness> MapFromDatabase_noneAsync => Mapper;

        mapper Mapper { get; set; } = new mapper();


        /// <summary>
        /// Repository for product attribute relations, built on the same ContextHolder so it can
        /// share transactions named by tranName; GetAsync reads through it and SaveAsync writes
        /// through it.
        /// </summary>
        ProductAttributeRelationPersistenceRepository _relationRepo;
        /// <summary>
        /// Set once by Dispose; GetVariationProductAsync checks it before it does any work.
        /// </summary>
        public bool IsDisposed { get; private set; }


        public ProductPersistenceRepositoryBase(ContextHolder dbContect) : base(dbContect)
        {
            _relationRepo = new ProductAttributeRelationPersistenceRepository(dbContect);
        }

        /// <summary>
        /// Name kept for callers that ask for a database read; it simply forwards to GetAsync.
        /// </summary>
        public Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Loads one product by Guid, and for a Variation product also loads its attribute
        /// relations and child rows and adds up the stock across them. Returns null when no row
        /// matches.
        /// </summary>
        public override async Task<ProductBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            Acc_ModelContext? context=(Acc_ModelContext)dbContext;
            Product m;
            try
            {

                // SingleOrDefaultAsync throws if more than one row carries the Guid, so duplicate
                // keys surface as an exception, which is logged and rethrown.
                m = await context.Products.SingleOrDefaultAsync(x => x.Guid == guid, token);
                if (m == null)
                    return null;
                ProductBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                // Only Variation products carry children; any other kind returns straight after
                // the single-row map.
                if (ret.Kind == EnProductKind.Variation)
                {
                    // Attribute relations are read by master product Guid and attached only when
                    // at least one exists.
                    var vardesc = await _relationRepo.GetAllWithMasterProductGuidAsync(ret.Guid, token, tranName);
                    if (vardesc != null && vardesc.Any())
                        await ret.AddAttributeRelationListAsync(vardesc, token);

                    // Children are the Product rows whose MasterGuid equals this product's Guid;
                    // PrdAnbarRelations are included so each child's Amount can be summed in
                    // memory below.
                    var variations = await context.Products.Include(q => q.PrdAnbarRelations).Where(q => q.MasterGuid == guid).ToListAsync(token);
                    if (variations != null && variations.Any())
                    {
                        // Children are mapped inline instead of through the mapper so each one can
                        // also get Amount, the sum of its PrdAnbarRelations amounts, which the
                        // mapper does not set.
                        var mappedVariations = variations.Select(q => new ProductBusinessWithEmptyConstructor()
                        {
                            ContextGuid = ContextGuid,
                            MasterGuid = q.MasterGuid,
                            Guid = q.Guid,
                            Modified = q.Modified,
                            AutoSellSt = q.AutoSellSt,
                            BPercent1 = q.BPercent1,
                            BPercent2 = q.BPercent2,
                            BPercent3 = q.BPercent3,
                            BPercent4 = q.BPercent4,
                            Buy1 = q.Buy1,
                            Buy2 = q.Buy2,
                            Buy3 = q.Buy3,
                            BuyLast = q.BuyLast,
                            Code = q.Code,
                            CreateDate = q.CreateDate,
                            Description = q.Description,
                            DiscountPercent = q.DiscountPercent,
                            FullContent = q.FullContent,
                            Height = q.Height,
                            IdProduct = q.IdProduct,
                            IsTax = q.IsTax,
                            Tags = q.Tags,
                            IsSerial = q.IsSerial,
                            KardexPrice = q.KardexPrice,
                            Keywords = q.Keywords,
                            MetaDesc = q.MetaDesc,
                            Mojodi = q.Mojodi,
                            Name = q.Name,
                            OtherPics = q.OtherPics,
                            QuickText = q.QuickText,
                            ScaleSt = q.ScaleSt,
                            Score = q.Score,
                            Sell1 = q.Sell1,
                            Sell1Qt = q.Sell1Qt,
                            Sell2 = q.Sell2,
                            Sell2Qt = q.Sell2Qt,
                            Sell3 = q.Sell3,
                            Sell3Qt = q.Sell3Qt,
                            Sell4 = q.Sell4,
                            Sell4Qt = q.Sell4Qt,
                            Sell5 = q.Sell5,
                            Sell5Qt = q.Sell5Qt,
                            Sell6 = q.Sell6,
                            Sell6Qt = q.Sell6Qt,
                            Sell7 = q.Sell7,
                            Sell7Qt = q.Sell7Qt,
                            Sell8 = q.Sell8,
                            Sell8Qt = q.Sell8Qt,
                            SellKasr1 = q.SellKasr1,
                            SellKasr2 = q.SellKasr2,
                            SellKasr3 = q.SellKasr3,
                            SellKasr4 = q.SellKasr4,
                            SellKasr5 = q.SellKasr5,
                            SellKasr6 = q.SellKasr6,
                            SellKasr7 = q.SellKasr7,
                            SellKasr8 = q.SellKasr8,
                            SellSood1 = q.SellSood1,
                            SellSood2 = q.SellSood2,
                            SellSood3 = q.SellSood3,
                            SellSood4 = q.SellSood4,
                            SellSood5 = q.SellSood5,
                            SellSood6 = q.SellSood6,
                            SellSood7 = q.SellSood7,
                            SellSood8 = q.SellSood8,
                            Special = q.Special,
                            Status = q.Status,
                            T1 = q.T1,
                            T2 = q.T2,
                            T3 = q.T3,
                            T4 = q.T4,
                            T5 = q.T5,
                            T6 = q.T6,
                            T7 = q.T7,
                            T8 = q.T8,
                            V2Qt = q.V2Qt,
                            V3Qt = q.V3Qt,
                            V4Qt = q.V4Qt,
                            Width = q.Width,
                            Weight = q.Weight,
                            GuidGroup = q.GuidGroup,
                            GuidVahed = q.GuidVahed,
                            V2Guid = q.V2Guid,
                            V3Guid = q.V3Guid,
                            V4Guid = q.V4Guid,
                            ServerStatus = q.ServerStatus,
                            DeliveryDate = q.DeliveryDate,
                            DeliveryId = q.DeliveryId,
                            DeliveryMessage = q.DeliveryMessage,
                            DeliveryShortMessage = q.DeliveryShortMessage,
                            HostRefrenced = q.HostRefrenced,
                            OrderPoint = q.OrderPoint,
                            Type = q.Type,
                            ImageListData = q?.ImageList?.SplitString(","),
                            Sku = q.Sku,
                            Slug = q.Slug,
                            TolidFormulaGuid = q.TolidFormulaGuid,
                            Version = q.Version,
                            SendToServerDate = q.SendToServerDate,
                            Length = q.Length,
                            RegularPrice = q.RegularPrice,
                            PayementType = q.PayementType,
                            Amount = q.PrdAnbarRelations.Sum(x=>x.Amount),
                            IndexingType = q.IndexingType,
                            Kind=q.Kind
                        }).ToList();
                        // The mapped children become the product's attribute list, which SaveAsync
                        // later writes back as variation rows.
                        await ret.AddAttributeListAsync(mappedVariations, token);
                        // The master's Amount is the total over all children's stock rows; e.g.
                        // children with amounts 3+2 and 5 give a master Amount of 10. This runs as
                        // a separate query against PrdAnbarRelation.
                        ret.Amount = context.PrdAnbarRelation.Where(r => mappedVariations.Select(v => v.Guid).Contains(r.PrdGuid)).Sum(r => r.Amount);
                    }
                }
                return ret;
            }
            catch (ThreadAbortException)
            {
                // A ThreadAbortException is rethrown without being logged; any other exception is
                // logged and then rethrown.
                throw;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                // With no transaction name the context is only used by this call, so it is
                // disposed here; with a tranName it stays open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Finds the first product whose IdProduct matches exactly; if no row matches, the mapper
        /// gets null and the method returns null.
        /// </summary>
        public async Task<ProductBusiness> GetByIdProductAsync(string idProduct, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            Acc_ModelContext? context=(Acc_ModelContext)dbContext;


            try
            {
                Product? m = await context.Products.FirstOrDefaultAsync(x => x.IdProduct == idProduct, token);
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Suggests a free product code: it starts from the smallest code in the given group (any
        /// group when defGroupGuid is Guid.Empty) and steps up until it finds a code no product
        /// uses.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid defGroupGuid, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            long code = 0;
            try
            {
                // MinOrDefault is given 100 as its default; the query stays unevaluated until
                // MinOrDefault runs it.
                var m = context.Products.Where(p => defGroupGuid == Guid.Empty || p.GuidGroup == defGroupGuid).Select(q => q.Code)?.MinOrDefault(100);
                // Codes of all products in every group go into the set, so the result is unique
                // across the whole table and not only within defGroupGuid.
                var all = context.Products.Select(p => p.Code).ToHashSet();
                code = m.Value;

                // E.g. group minimum 100 with codes {100, 101, 103} in use: 100 and 101 are taken,
                // so 102 is returned.
                while (all.Contains(code))
                {
                    code++;
                }

            }
            catch (Exception en)
            {
                // Errors are logged and swallowed, so a failure before code is assigned returns 0.
                Log.Error(en, "");

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return code;
        }

        /// <summary>
        /// Saves business products one at a time through SaveAsync and stops at the first result
        /// that has an error; null items are skipped.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            // A transaction name is required so that all the items, along with their relations and
            // variations, are written inside the same named transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    if (item != null)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                        if (ret.HasError)
                            return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Upserts the product row, and when the item carries attribute relations or attributes,
        /// replaces its relations and upserts each variation as a child row.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                Acc_ModelContext? context = (Acc_ModelContext)dbContext;
                // Maps into a new Product, so the row written always reflects the mapper,
                // including Pic set to an empty string and IndexingType reset to None.
                var dbItem = await Mapper.MapAsync(ContextGuid, item, new Product(), tranName, token);
                // AddOrUpdateAsync is keyed by item.Guid; any error result stops the method before
                // any relations are touched.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(dbItem, item.Guid));
                if (ret.HasError)
                    return ret;

                if (item.AttributeRelations?.Any() == true || item.ProductAttributes?.Any() == true)
                {
                    // Existing relations for this product are removed first, so the saved set
                    // replaces the old one instead of merging with it.
                    ret.AddReturnedValue(await _relationRepo.RemoveRangeAsync(item.Guid, token, tranName));
                    if (ret.HasError)
                        return ret;

                    ret.AddReturnedValue(await _relationRepo.SaveRangeAsync(item.AttributeRelations, 1, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // The error check comes at the start of each pass, so a failure on one
                    // variation stops the rest, and a failure on the last one is still returned in
                    // ret.
                    foreach (var variation in item.ProductAttributes)
                    {
                        if (ret.HasError)
                            return ret;
                        // Variations take the unit and group Guids of their master, and Kind is
                        // reset to its default so that only the master is a Variation, which is
                        // the kind GetAsync looks for.
                        variation.GuidVahed = item.GuidVahed;
                        variation.GuidGroup = item.GuidGroup;
                        variation.Kind = default;
                        var dbVariation = await MapToDatabase.MapAsync(ContextGuid, variation, null, tranName, token);
                        ret.AddReturnedValue(await context.AddOrUpdateAsync(dbVariation, dbVariation.Guid));
                    }
                }
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                ret.AddReturnedValue(x);
            }

            return ret;
        }

        /// <summary>
        /// Adds nothing; it forwards straight to the base implementation.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse res, CancellationToken token, short tryCount, string tranName)
        {
            return base.SetSaveResultAsync(res, token, tryCount, tranName);
        }

        /// <summary>
        /// Returns every child product whose MasterGuid equals prdGuid, mapped without the stock
        /// totals that GetAsync computes.
        /// </summary>
        public async Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            // Calls after Dispose are refused here because the mapper used below has already been
            // set to null.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using var jm = new JaegerMonitor();
            Acc_ModelContext? context = null;
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                context = (Acc_ModelContext)dbContext;
                var variations = context.Products.Where(w => w.MasterGuid == prdGuid)?.ToList();
                return await MapFromDatabase.MapListAsync(ContextGuid, variations, new List<ProductBusiness>(), tranName, token);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Case-insensitive Sku lookup done by lowering both sides inside the query; a null or
        /// empty sku is compared as an empty string. Returns null when nothing matches.
        /// </summary>
        public async Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            Acc_ModelContext? context = (Acc_ModelContext)dbContext;
            try
            {
                if (string.IsNullOrEmpty(sku))
                    sku = "";
                Product? m = await context.Products.FirstOrDefaultAsync(x => x.Sku.ToLower() == sku.ToLower(), token);
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Same lookup pattern as GetBySkuAsync, applied to Slug: both sides are lowered, and a
        /// null or empty slug is compared as an empty string.
        /// </summary>
        public async Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
            Acc_ModelContext? context = (Acc_ModelContext)dbContext;
            try
            {
                if (string.IsNullOrEmpty(slug))
                    slug = "";
                Product? m = await context.Products.FirstOrDefaultAsync(x => x.Slug.ToLower() == slug.ToLower(), token);
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Projects web products into Product rows with the same field copies as the mapper, Pic
        /// set to an empty string and images joined with commas; IndexingType and Kind are not
        /// assigned, so they keep whatever a new Product starts with.
        /// </summary>
        private List<Product> MapWebPrdToDatabase(List<WebProduct> lst, CancellationToken token)
        {
            return lst.Select(source => new Product()
            {
                Guid = source.Guid,
                Modified = source.Modified,
                AutoSellSt = source.AutoSellSt,
                BPercent1 = source.BPercent1,
                BPercent2 = source.BPercent2,
                BPercent3 = source.BPercent3,
                BPercent4 = source.BPercent4,
                Buy1 = source.Buy1,
                Buy2 = source.Buy2,
                Buy3 = source.Buy3,
                BuyLast = source.BuyLast,
                Code = source.Code,
                CreateDate = source.CreateDate,
                Description = source.Description,
                DiscountPercent = source.DiscountPercent,
                FullContent = source.FullContent,
                Height = source.Height,
                IdProduct = source.IdProduct,
                IsTax = source.IsTax,
                Tags = source.Tags,
                IsSerial = source.IsSerial,
                KardexPrice = source.KardexPrice,
                Keywords = source.Keywords,
                MetaDesc = source.MetaDesc,
                Mojodi = source.Mojodi,
                Name = source.Name,
                OtherPics = source.OtherPics,
                Pic = "",
                QuickText = source.QuickText,
                ScaleSt = source.ScaleSt,
                Score = source.Score,
                Sell1 = source.Sell1,
                Sell1Qt = source.Sell1Qt,
                Sell2 = source.Sell2,
                Sell2Qt = source.Sell2Qt,
                Sell3 = source.Sell3,
                Sell3Qt = source.Sell3Qt,
                Sell4 = source.Sell4,
                Sell4Qt = source.Sell4Qt,
                Sell5 = source.Sell5,
                Sell5Qt = source.Sell5Qt,
                Sell6 = source.Sell6,
                Sell6Qt = source.Sell6Qt,
                Sell7 = source.Sell7,
                Sell7Qt = source.Sell7Qt,
                Sell8 = source.Sell8,
                Sell8Qt = source.Sell8Qt,
                SellKasr1 = source.SellKasr1,
                SellKasr2 = source.SellKasr2,
                SellKasr3 = source.SellKasr3,
                SellKasr4 = source.SellKasr4,
                SellKasr5 = source.SellKasr5,
                SellKasr6 = source.SellKasr6,
                SellKasr7 = source.SellKasr7,
                SellKasr8 = source.SellKasr8,
                SellSood1 = source.SellSood1,
                SellSood2 = source.SellSood2,
                SellSood3 = source.SellSood3,
                SellSood4 = source.SellSood4,
                SellSood5 = source.SellSood5,
                SellSood6 = source.SellSood6,
                SellSood7 = source.SellSood7,
                SellSood8 = source.SellSood8,
                Special = source.Special,
                Status = source.Status,
                T1 = source.T1,
                T2 = source.T2,
                T3 = source.T3,
                T4 = source.T4,
                T5 = source.T5,
                T6 = source.T6,
                T7 = source.T7,
                T8 = source.T8,
                V2Qt = source.V2Qt,
                V3Qt = source.V3Qt,
                V4Qt = source.V4Qt,
                Width = source.Width,
                Weight = source.Weight,
                GuidGroup = source.GuidGroup,
                GuidVahed = source.GuidVahed,
                V2Guid = source.V2Guid,
                V3Guid = source.V3Guid,
                V4Guid = source.V4Guid,
                ServerStatus = source.ServerStatus,
                DeliveryDate = source.DeliveryDate,
                DeliveryId = source.DeliveryId,
                DeliveryMessage = source.DeliveryMessage,
                DeliveryShortMessage = source.DeliveryShortMessage,
                HostRefrenced = source.HostRefrenced,
                OrderPoint = source.OrderPoint,
                MasterGuid = source.MasterGuid,
                ImageList = source.ImageListData != null ? string.Join(",", source.ImageListData) : "",
                Type = source.Type,
                Sku = source.Sku,
                Slug = source.Slug,
                TolidFormulaGuid = source.TolidFormulaGuid,
                Version = source.Version,
                SendToServerDate = source.SendToServerDate,
                Length = source.Length,
                RegularPrice = source.RegularPrice,
                PayementType = source.PayementType
            }).ToList();
        }

        /// <summary>
        /// Flattens every web product's PrdAnbarRelation entries into rows keyed by the product
        /// Guid and stamped with the local time; e.g. two products with 2 and 1 entries yield 3
        /// rows.
        /// </summary>
        private List<PrdAnbarRelation> MapWebPrdToAnbarRelation(List<WebProduct> lst, CancellationToken token)
        {
            return lst.SelectMany(prd => prd.PrdAnbarRelation.Select(anbar => new PrdAnbarRelation()
            {
                PrdGuid = prd.Guid,
                AnbarGuid = anbar.AnbarGuid,
                Amount = anbar.Amount,
                Min = anbar.Min,
                Modified = DateTime.Now
            })).ToList();
        }

        /// <summary>
        /// Flattens every web product's PrdBarcode entries into Barcode rows linked by PrdGuid; the
        /// product's own Guid is used, not any value held on the barcode entry.
        /// </summary>
        private List<Barcode> MapWebPrdToBarcode(List<WebProduct> lst, CancellationToken token)
        {
            return lst.SelectMany(prd => prd.PrdBarcode.Select(q => new Barcode()
            {
                PrdGuid = prd.Guid,
                BarCode = q.BarCode,
                CreateDate = q.CreateDate,
                DepotGuid = q.DepotGuid,
                Description = q.Description,
                ExpireDate = q.ExpireDate,
                Name = q.Name,
                Price = q.Price,
                PriceType = q.PriceType,
                Quantity = q.Quantity,
                Type = q.Type,
                DepotId = q.DepotId
            })).ToList();
        }

        /// <summary>
        /// Bulk import of web products: it deletes their existing barcodes, then upserts products,
        /// stock relations and barcodes in that order, adding each result to ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var webProducts = items.ToList();
                var dbItems = MapWebPrdToDatabase(webProducts, token);
                var relationDbItems = MapWebPrdToAnbarRelation(webProducts, token);
                var barcodeDbItems = MapWebPrdToBarcode(webProducts, token);
                // Guids of the incoming products; these are registered below so the SQL delete can
                // target exactly this batch.
                var productGuids = dbItems?.Select(q => q.Guid)?.ToList();
                token.ThrowIfCancellationRequested();

                // Stores the Guid list and returns a reference id in idx.value; this call is not
                // given tranName, and throwExceptionIfError stops the import if registering fails.
                var idx = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid, productGuids, default, "");
                idx.throwExceptionIfError();
                // Deletes every barcode of the batch's products before new ones are inserted, so
                // each product's barcode set is replaced instead of merged.
                string command = $"Delete from Acc_Barcode Where PrdGuid in (Select Guid From StimulQuery where RefrencedId={idx.value})";
                ret.AddReturnedValue(await context.ExecuteNoneQueryAsync(command, null, tranName, token, commandType: System.Data.CommandType.Text));
                token.ThrowIfCancellationRequested();

                // Individual upsert errors are recorded in ret but do not stop the loops; only
                // cancellation or an exception ends them early.
                foreach (var item in dbItems)
                {
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(item, item.Guid));
                }

                foreach (var relation in relationDbItems)
                {
                    token.ThrowIfCancellationRequested();
                    // Stock relations are keyed by the product and AnbarGuid pair, so re-importing
                    // the same pair updates its Amount and Min instead of adding a row.
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(relation, relation.PrdGuid, relation.AnbarGuid));
                }

                foreach (var barcode in barcodeDbItems)
                {
                    token.ThrowIfCancellationRequested();
                    // Barcodes are keyed by the BarCode value alone.
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(barcode, barcode.BarCode));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates to the caller, while other exceptions are logged and
                // reported through ret.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns up to count random product Guids whose IndexingType differs from mode, or null
        /// when there are none; together with the overload below and UpdateIndexTypeAsync it forms
        /// a cycle of picking, loading and marking products.
        /// </summary>
        public async Task<HashSet<Guid>?> GetAllForIndexingAsync(
            EnProductIndex mode,
            int count,
            CancellationToken token,
            string? tranName)
        {

            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Ordering by a fresh Guid per row shuffles the rows before Take, so repeated
                // calls draw different samples instead of always the same first rows.
                var randomProductGuid = await context.Products.Where(q => q.IndexingType!= mode)
                    .OrderBy(q => Guid.NewGuid()).Select(p => p.Guid).Take(count).ToListAsync(token);
                if (randomProductGuid == null || !randomProductGuid.Any())
                {
                    return null;
                }
 
                HashSet<Guid> ret = new HashSet<Guid>();
                foreach (var item in randomProductGuid)
                {
                    ret.Add(item);
                }
                return ret;
            }
            catch (Exception x)
            {

                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Loads the products whose Guid is in the set and maps them to indexing models; returns
        /// null when none are found.
        /// </summary>
        public async Task<IEnumerable<ProductForIndexingModel>?> GetAllForIndexingAsync(HashSet<Guid> guids, CancellationToken token, string? tranName)
        {
            Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var data = await context.Products.Where(q => guids.Contains(q.Guid)).ToListAsync(token);
                if (data == null || !data.Any())
                {
                    return null;
                }
                return  await Mapper.MapListAsync(ContextGuid, data, new List<ProductForIndexingModel>(), tranName, token);
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Sets IndexingType to mode for every Guid in the set with one SQL update, so the next
        /// GetAllForIndexingAsync call with the same mode skips those products until a save resets
        /// them to None.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(
            HashSet<Guid> guids,
            EnProductIndex mode,
            CancellationToken token,
            string? tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext? context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                // The Guids are registered first, and the update joins on the returned reference
                // id; a failed registration throws and is reported through ret.
                var idx = await EntityCache.Business.Global.StimulQueryBusiness.SaveAsync(ContextGuid, guids, default, "");
                ret.AddReturnedValue(idx);
                ret.throwExceptionIfError();
                // The enum is written as its short value, the same numeric form the update expects
                // for the column.
                string command = $"Update Acc_Product set IndexingType={(short)mode} Where Guid in (Select Guid From StimulQuery where RefrencedId={idx.value})";
                ret.AddReturnedValue(await context.ExecuteNoneQueryAsync(command, null, tranName, token, commandType: System.Data.CommandType.Text));
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                ret.AddReturnedValue(en);
            }
            return ret;
        }

        /// <summary>
        /// Applies new discount percentages given as (product Guid, percent) pairs, updating only
        /// the products whose value actually changes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // A null or empty list returns an empty result without opening a context.
            if (changes?.Any() != true)
                return res;

            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                Acc_ModelContext? context = (Acc_ModelContext)dbContext;
                List<Product> lstProducts = new List<Product>();
                foreach (var item in changes)
                {
                    // Null entries and empty Guids are skipped.
                    if ((item?.Item1 ?? Guid.Empty) == Guid.Empty)
                        continue;
                    var q = await context.Products.FindAsync(item.Item1);
                    // E.g. a stored 10 with a requested 10 is left alone, while a requested 15
                    // replaces the value and queues the product for UpdateRange.
                    if ((q?.DiscountPercent ?? 0) != item.Item2)
                    {
                        q.DiscountPercent = item.Item2;
                        lstProducts.Add(q);
                    }
                }
                // The changed products are marked as updated on the context; this method itself
                // issues no save call.
                if (lstProducts?.Any() == true)
                    context.Products.UpdateRange(lstProducts);
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                res.AddReturnedValue(en);
            }

            return res;
        }

        /// <summary>
        /// Sets ServerStatus for one product with parameterized SQL, where {0} is the status as a
        /// short and {1} the Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, PacketParser.Entities.ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                var prams = new List<object> { (short)status, guid };
                // The ServerStatus<>{0} condition means a product already in that status is not
                // touched, so modified only moves forward when the status really changes.
                await dbContext.Database.ExecuteSqlRawAsync(@"Update Acc_Product    Set ServerStatus = {0}    ,modified=getdate()    Where Guid={1} And    ServerStatus<>{0}", prams , token);
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                ret.AddReturnedValue(en);
            }
            return ret;
        }

        /// <summary>
        /// Writes sell prices into Sell1 to Sell8 by each item's Ordinal and then upserts the
        /// product row.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeSellPriceAsync(Guid productGuid, List<ProductPriceBusiness> list, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // An empty or null list returns at once, and an unknown product Guid also returns an
            // empty result instead of an error.
            if (list?.Any() != true)
                return ret;
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                Acc_ModelContext? context = (Acc_ModelContext)dbContext;
                var q = await context.Products.FindAsync(productGuid);
                if (q == null)
                    return ret;

                // Only ordinals 1 to 8 have an effect and others are ignored; if the same ordinal
                // appears twice, the later item wins. E.g. {1:500, 3:700, 9:100} sets Sell1=500
                // and Sell3=700.
                foreach (var item in list)
                {
                    if (item.Ordinal == 1)
                        q.Sell1 = item.Price;
                    if (item.Ordinal == 2)
                        q.Sell2 = item.Price;
                    if (item.Ordinal == 3)
                        q.Sell3 = item.Price;
                    if (item.Ordinal == 4)
                        q.Sell4 = item.Price;
                    if (item.Ordinal == 5)
                        q.Sell5 = item.Price;
                    if (item.Ordinal == 6)
                        q.Sell6 = item.Price;
                    if (item.Ordinal == 7)
                        q.Sell7 = item.Price;
                    if (item.Ordinal == 8)
                        q.Sell8 = item.Price;
                }
                ret.AddReturnedValue(await context.AddOrUpdateAsync(q, q.Guid));

            }
            catch (Exception en)
            {
                Log.Error(en, "");
                ret.AddReturnedValue(en);
            }

            return ret;
        }


        /// <summary>
        /// Exposes SetDeliveryAsync under the name SetDelivery, passing the delivery and token
        /// through unchanged.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDelivery(WebDelivery del, CancellationToken token)
        {
            return SetDeliveryAsync(del, token);
        }


        /// <summary>
        /// Stamps SendToServerDate with the local time for one product; a transaction name is
        /// required.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                Acc_ModelContext? context = (Acc_ModelContext)dbContext;
                var q = await context.Products.FindAsync(guid);
                // The exception thrown for a missing product is caught below and returned in ret,
                // so callers see it as an error result rather than as a thrown exception.
                if (q == null)
                    throw new NullReferenceException($"product with guid({guid}) not founded!");
                q.SendToServerDate = DateTime.Now;
                context.Products.Update(q);
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                ret.AddReturnedValue(en);
            }
            return ret;
        }

        /// <summary>
        /// Sets Status, resets ServerStatus to its default and refreshes Modified for one product;
        /// a missing product returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid, bool newStatus, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName);
                Acc_ModelContext? context = (Acc_ModelContext)dbContext;
                var q = await context.Products.FindAsync(guid);
                if (q == null)
                    return res;
                q.Status = newStatus;
                q.ServerStatus = default;
                q.Modified = DateTime.Now;
                context.Products.Update(q);
            }
            catch (Exception en)
            {
                Log.Error(en, "");
                res.AddReturnedValue(en);
            }
            return res;
        }

        /// <summary>
        /// Can be called more than once: the second call returns at once. Errors during disposal
        /// are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Setting Mapper to null also makes MapFromDatabase, MapToDatabase and
                // MapFromDatabase_noneAsync return null from now on.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception x)
            {

                Log.Error(x, "");
            }
        }
    }
}
