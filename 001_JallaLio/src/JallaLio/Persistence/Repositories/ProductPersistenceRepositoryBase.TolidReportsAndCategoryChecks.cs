using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using EntityCache.Models.Accounting.Prd;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase : PersistenceDetailRepository<ProductBusiness, Product>, IProductRepository, IEditableDelivery
    {
        /// <summary>
        /// This lists every production formula that uses the product. Export rows come first, then
        /// Mavad rows, each tagged with its type and the formula's Guid, date and title. If the
        /// product is used in neither, the list is empty, never null.
        /// </summary>
        public async Task<List<ProductTolidReportModel>> GetAllTolidReportAsync(Guid productGuid,
            System.Threading.CancellationToken token,
            string tranName)
        {
            var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var result = new List<ProductTolidReportModel>();
                // The Master include is needed because each report row takes its date and title
                // from the owning formula.
                var export = await context.TolidFormulaExports.Include(q => q.Master)
                    .Where(q => q.ProductGuid == productGuid)
                    .ToListAsync(token)
                    .ConfigureAwait(false);
                if (export != null && export.Any())
                    result.AddRange(export.Select(q => new ProductTolidReportModel()
                    {
                        DateM = q.Master.DateM,
                        ProductGuid = productGuid,
                        Quantity = q.Quantity,
                        Title = q.Master.Title,
                        Type = EnProductTolidType.Export,
                        TolidFormulaGuid = q.MasterGuid
                    }).ToList());

                var mavad = await context.TolidFormulaMavads.Include(q => q.Master)
                    .Where(q => q.ProductGuid == productGuid)
                    .ToListAsync(token)
                    .ConfigureAwait(false);
                if (mavad != null && mavad.Any())
                    result.AddRange(mavad.Select(q => new ProductTolidReportModel()
                    {
                        DateM = q.Master.DateM,
                        ProductGuid = productGuid,
                        Quantity = q.Quantity,
                        Title = q.Master.Title,
                        Type = EnProductTolidType.Mavad,
                        TolidFormulaGuid = q.MasterGuid
                    }).ToList());

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // These two provider messages mean the command was stopped or its connection was
                // closed under it. They are rethrown as cancellation so callers treat them like a
                // cancelled token and they are not logged as errors.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. A named
                // transaction shares its context with other calls, and that owner has to keep it
                // open until the transaction ends.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync()
                        .ConfigureAwait(false);
                }
            }
        }

        #region SpecialByGroupGuid
        public async Task<ReturnedSaveFuncInfo> UpdateSpecialAsync(
            Guid groupGuid, 
            bool status, 
            System.Threading.CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // An empty group Guid returns an empty result with no error, and nothing is read
                // or changed.
                if (groupGuid == Guid.Empty)
                {
                    return res;
                }

                var dbInstance = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext)dbInstance;
                // The list holds the starting group plus every group below it at any depth. The
                // products in all of them are flagged, not only those directly in the starting
                // group.
                var groupGuidList = await GetGroupGuidListAsync(groupGuid, context, token).ConfigureAwait(false);
                // Only relations with Ordinal 1 are taken, so each product is reached through that
                // one relation and not through its other group links.
                var res1 = await context.PrdGroupRelation.Where(q => groupGuidList.Contains(q.GroupGuid) && q.Ordinal == 1)
                    .ToListAsync(token)
                    .ConfigureAwait(false);

                // Cancellation and disposal are checked before the loop and again for each
                // product, so a long group tree can be stopped part way through.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                foreach (var item in res1)
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    var product = await context.Products.FindAsync(item.ProductGuid).ConfigureAwait(false);
                    if (product == null)
                    {
                        return res;
                    }
                    // Marking the row as edited with a fresh Modified time lets the change be
                    // picked up like any other local edit.
                    product.ServerStatus = ServerStatusForClient.Edited;
                    product.Modified = DateTime.Now;
                    product.Special = status;
                    context.Products.Update(product);
                }

                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// This walks the group tree depth first, one query for each group. For A with children B
        /// and C, where B has child D, the list is A, B, C, D. The starting Guid is always
        /// included, even if no group has that Guid.
        /// </summary>
        private async Task<List<Guid>> GetGroupGuidListAsync(Guid groupGuid, Acc_ModelContext context, CancellationToken token)
        {
            try
            {
                var groupGuidList = new List<Guid> { groupGuid };
                var childs = await context.Products_group.Where(q => q.ParentGuid == groupGuid).ToListAsync(token).ConfigureAwait(false);
                if (childs != null && childs.Any())
                {
                    groupGuidList.AddRange(childs.Select(q => q.Guid));

                    foreach (var group in childs)
                    {
                        if (group == null) continue;
                        var x2 = await GetGroupGuidListAsync(group.Guid, context, token).ConfigureAwait(false);
                        groupGuidList.AddRange(x2);
                    }
                }

                // Distinct keeps each Guid once even if the same group is reached twice, so the
                // caller's Contains filter stays small.
                return groupGuidList.Distinct().ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
        }
        #endregion SpecialByGroupGuid

        #region UpdateProductsAsync
#if false // another version: ProductUpdateBaseModel.IsTransactional and UpdateProductAsync exist nowhere; ProductPersistenceRepositoryBase.UpdateProducts.cs holds the UpdateProductsAsync that is built
        /// <summary>
        /// Items are applied one at a time in list order. Only items with IsTransactional set are
        /// written and the rest are skipped. The first item that fails stops the batch, and its own
        /// result is returned. Items before it have already been applied.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateProductsAsync(
            List<ProductUpdateBaseModel> originalList, 
            System.Threading.CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                foreach (var item in originalList)
                {
                    // Cancellation is checked between items, so a stop leaves the items already
                    // processed in place.
                    if (IsDisposed || token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();

                    if(item.IsTransactional)
                    {
                        var resEdit = await UpdateProductAsync(item, token, tranName)
                            .ConfigureAwait(false);

                        if (resEdit.HasError)
                            return resEdit;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
#endif
        #endregion UpdateProductsAsync

        public async Task<DateTime> GetLastModifiedAsync(Guid guid, 
            System.Threading.CancellationToken token,
            string tranName)
        {
            var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // If no product has this Guid, FindAsync returns null and reading Modified throws.
                // That exception is then logged and rethrown like any other.
                var product = await context.Products.FindAsync(guid);
                return product.Modified;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync()
                        .ConfigureAwait(false);
                }
            }
        }
        #region GetAsync
#if false // another version: Product.ProductCategory and mapper.Instance.MapToBusiness exist nowhere; nothing calls it
        public async Task<ProductBusiness> GetAsync(Guid guid,
            Guid? depotGuid,
            System.Threading.CancellationToken token,
            string tranName)
        {
            var dbInstance = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext) dbInstance;
            try
            {
                // The category is loaded with the product so the mapper receives it in the same
                // query.
                var product = await context.Products.Where(q => q.Guid == guid)
                    .Include(q => q.ProductCategory)
                    .FirstOrDefaultAsync(token).ConfigureAwait(false);

                // If no product matches, null is passed on and the mapper returns null.
                return mapper.Instance.MapToBusiness(product);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync()
                        .ConfigureAwait(false);
                }
            }
        }
#endif
        
        private partial class mapper :
            IItemAsyncMapper<ProductBusiness, Product>,
            IItemAsyncMapper<Product, ProductBusiness>,
            IItemAsyncMapper<Product, ProductForIndexingModel>
        {
            /// <summary>
            /// This maps a business object onto an entity. If destination is given it is filled in
            /// place, and if it is null a new entity is created. A null source gives null.
            /// </summary>
            public Task<Product> MapAsync(string contextGuid,
                ProductBusiness source,
                Product destination,
                string tranName,
                CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Product();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AutoSellSt = source.AutoSellSt;
                    destination.BPercent1 = source.BPercent1;
                    destination.BPercent2 = source.BPercent2;
                    destination.BPercent3 = source.BPercent3;
                    destination.BPercent4 = source.BPercent4;
                    destination.Code = source.Code;
                    destination.CreateDate = source.CreateDate;
                    destination.Description = source.Description;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.FullContent = source.FullContent;
                    destination.Height = source.Height;
                    destination.IdProduct = source.IdProduct;
                    destination.IsTax = source.IsTax;
                    // Empty and null tags are dropped before joining. For example, tags "a", ""
                    // and "b" become "a,b". A missing or empty tag list stores null, not an empty
                    // string.
                    if (source.TagList?.Any() == true)
                        destination.Tags = string.Join(",", source.TagList?.Select(q => q.Tag).Where(q => !string.IsNullOrEmpty(q))?.ToList());
                    else
                        destination.Tags = null;
                    destination.IsSerial = source.IsSerial;
                    destination.KardexPrice = source.KardexPrice;
                    destination.Keywords = source.Keywords;
                    destination.MetaDesc = source.MetaDesc;
                    destination.Mojodi = source.Mojodi;
                    destination.Name = source.Name;
                    destination.OtherPics = source.OtherPics;
                    // The picture is always cleared here, whatever the source holds.
                    destination.Pic = "";
                    destination.QuickText = source.QuickText;
                    destination.ScaleSt = source.ScaleSt;
                    destination.Score = source.Score;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.V2Qt = source.V2Qt;
                    destination.V3Qt = source.V3Qt;
                    destination.V4Qt = source.V4Qt;
                    destination.Width = source.Width;
                    destination.Weight = source.Weight;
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
                    // Image entries are stored as one comma-joined string. For example, "x.jpg"
                    // and "y.jpg" become "x.jpg,y.jpg", and a null list becomes "".
                    destination.ImageList = source.ImageListData != null ? string.Join(",", source.ImageListData) : "";
                    destination.Type = source.Type;
                    destination.Sku = source.Sku;
                    destination.Slug = source.Slug;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.Version = source.Version;
                    destination.SendToServerDate = source.SendToServerDate;
                    destination.Length = source.Length;
                    destination.PayementType = source.PayementType;
                    // Every mapped entity is marked as needing indexing, whatever the source's
                    // IndexingType is.
                    destination.IndexingType = EnProductIndex.Need;
                    destination.Kind = source.Kind;
                    destination.TaxGuid = source.TaxGuid;
                    destination.DiscountStartDate = source.DiscountStartDate;
                    destination.DiscountEndDate = source.DiscountEndDate;
                    destination.DiscountPrice = source.DiscountPrice;
                    destination.IsDependentOnCurrency = source.IsDependentOnCurrency;
                    destination.MappId = source.MappId;
                    destination.NameForDisplay = source.NameForDisplay ?? "";
                    destination.DefaultVariable = source.DefaultVariable;
                    // When the source has no decimal metadata, the destination keeps whatever
                    // value it already had.
                    if (source.DecimalMetaData != null)
                    {
                        destination.DecimalMetaData = Json.ToStringJson(source.DecimalMetaData);
                    }

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e, "");
                    throw;
                }
            }

#if false // repeats the Product-to-ProductBusiness MapAsync of ProductPersistenceRepositoryBase.Mapper.cs (built); this one reads categories and decimal properties that exist nowhere
            /// <summary>
            /// This maps an entity to a business object and reads the category from the database.
            /// For that reason it needs its own context, which is disposed on the same tranName
            /// rule as the repository methods.
            /// </summary>
            public async Task<ProductBusiness> MapAsync(string contextGuid,
                Product source,
                ProductBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
             
                var dbInstance = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext) dbInstance;
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new ProductBusiness();
                    destination.Guid = source.Guid;
                    destination.Code = source.Code;
                    destination.Name = source.Name;
                    destination.MasterGuid = source.MasterGuid;
                    destination.GuidVahed = source.GuidVahed;
                    destination.AutoSellSt = source.AutoSellSt;
                    destination.BPercent1 = source.BPercent1;
                    destination.BPercent2 = source.BPercent2;
                    destination.BPercent3 = source.BPercent3;
                    destination.BPercent4 = source.BPercent4;
                    destination.CreateDate = source.CreateDate;
                    destination.Description = source.Description;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.FullContent = source.FullContent;
                    destination.Height = source.Height;
                    destination.IdProduct = source.IdProduct;
                    destination.IsTax = source.IsTax;
                    destination.IsSerial = source.IsSerial;
                    destination.KardexPrice = source.KardexPrice;
                    destination.Keywords = source.Keywords;
                    destination.MetaDesc = source.MetaDesc;
                    destination.Mojodi = source.Mojodi;
                    destination.OtherPics = source.OtherPics;
                    destination.QuickText = source.QuickText;
                    destination.ScaleSt = source.ScaleSt;
                    destination.Score = source.Score;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.V2Qt = source.V2Qt;
                    destination.V3Qt = source.V3Qt;
                    destination.V4Qt = source.V4Qt;
                    destination.Width = source.Width;
                    destination.Weight = source.Weight;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.V2Guid = source.V2Guid;
                    destination.V3Guid = source.V3Guid;
                    destination.V4Guid = source.V4Guid;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.OrderPoint = source.OrderPoint;
                    // This is the reverse of the join in the other direction. "x.jpg,,y.jpg" gives
                    // two entries, and a blank value gives null, not an empty array.
                    destination.ImageListData = string.IsNullOrWhiteSpace(source.ImageList) ? 
                        null : 
                        source.ImageList.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
                    destination.Type = source.Type;
                    destination.Sku = source.Sku;
                    destination.Slug = source.Slug;
                    destination.TolidFormulaGuid = source.TolidFormulaGuid;
                    destination.Version = source.Version;
                    destination.SendToServerDate = source.SendToServerDate;
                    destination.Length = source.Length;
                    destination.PayementType = source.PayementType;
                    destination.IndexingType = source.IndexingType;
                    destination.Kind = source.Kind;
                    destination.TaxGuid = source.TaxGuid;
                    destination.DiscountStartDate = source.DiscountStartDate;
                    destination.DiscountEndDate = source.DiscountEndDate;
                    destination.DiscountPrice = source.DiscountPrice;
                    destination.IsDependentOnCurrency = source.IsDependentOnCurrency;
                    destination.MappId = source.MappId;
                    destination.NameForDisplay = source.NameForDisplay ?? "";
                    destination.DefaultVariable = source.DefaultVariable;
                    // Only the four known properties are copied from the parsed JSON into a new
                    // model. Any other fields in the stored text are not carried over.
                    if (!string.IsNullOrWhiteSpace(source.DecimalMetaData))
                    {
                        var decimalMetaData = JsonConvert.DeserializeObject<ProductDecimalPropertyModel>(source.DecimalMetaData);
                        if (decimalMetaData != null)
                            destination.DecimalMetaData = new ProductDecimalPropertyModel()
                            {
                                PageCount = decimalMetaData.PageCount,
                                PersonCount = decimalMetaData.PersonCount,
                                PublishCount = decimalMetaData.PublishCount,
                                Duration = decimalMetaData.Duration
                            };
                    }

                    // The category is looked up with the product's own Guid as the key. If nothing
                    // is found, Category is left as it was.
                    var productCategory = await context.Product_category.FindAsync(source.Guid);

                    if (productCategory != null)
                    {
                        // Fields is a comma-separated list of Guids. For example, "g1,g2" gives
                        // two Guids. A null or empty value gives an empty array, and any entry
                        // that is not a Guid makes Guid.Parse throw.
                        var fields = productCategory.Fields?.Split(',');

                        var categoryGroup = productCategory.Groups == null
                            ? null
                            : JsonConvert.DeserializeObject<AttributeProductGroupModel[]>(productCategory.Groups);

                        destination.Category = new ProductCategoryModel()
                        {
                            Guid = productCategory.Guid,
                            Tags = productCategory.Tags,
                            Fields = fields?.Length == 0 || string.IsNullOrEmpty(productCategory.Fields) ? new Guid[] { } : fields.Select(Guid.Parse).ToArray(),
                            Groups = productCategory.Groups == null ? new AttributeProductGroupModel[] { } : categoryGroup,
                            Align = productCategory.Align
                        };
                    }

                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync()
                            .ConfigureAwait(false);
                    }
                }
            }
#endif
        }
        #endregion GetAsync

        #region GetAllAttributeAmount
        /// <summary>
        /// This base class does not provide these queries. Derived repositories have to override
        /// them before they can be called.
        /// </summary>
        public virtual Task<List<ProductAttributeAmountModel>> GetAllAttributeAmountAsync(
            Guid productGuid, 
            Guid rowAttributeGuid, 
            Guid columnAttributeGuid, 
            System.Threading.CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion GetAllAttributeAmount

        #region GetAllParentChildCategoryMismatch
        public virtual Task<List<Guid>> GetAllParentChildCategoryMismatchAsync(System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion GetAllParentChildCategoryMismatch

        #region GetAllProductGroupConflict
        public virtual Task<List<ProductGroupConflictModel>> GetAllProductGroupConflictAsync(
            System.Threading.CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        #endregion GetAllProductGroupConflict

        #region GetProductionCapacity
#if false // repeats GetProductionCapacityAsync of ProductPersistenceRepositoryBase.ProductionCapacity.cs (built); no context holds ProductionCapacities
        public async Task<decimal?> GetProductionCapacityAsync(Guid guid, 
            System.Threading.CancellationToken token,
            string tranName)
        {
            var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // If the product has no capacity row, FirstOrDefaultAsync gives null, which the
                // caller sees as no recorded capacity.
                var result = await context.ProductionCapacities.Where(q => q.ProductGuid == guid)
                    .Select(q=>q.Capacity)
                    .FirstOrDefaultAsync(token);

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync()
                        .ConfigureAwait(false);
                }
            }
        }
#endif
        #endregion GetProductionCapacity
    }
}
