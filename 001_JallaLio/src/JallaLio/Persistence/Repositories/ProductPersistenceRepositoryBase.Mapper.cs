/*
 * Converts product entities into business objects and into a flat indexing model, inside a nested
 * mapper class of the product repository. The entity-to-business mapping copies fields one by one,
 * awaits a unit setter, parses comma-separated tags and image lists and JSON decimal metadata, and
 * marks the result as unchanged. The indexing mapping copies identity and name fields and picks
 * one technical-spec name per technical type into T1 to T8. The list overloads hand the source,
 * context and this mapper to MapperUtilities.MapListAsync. Both single-item mappers share the same
 * error policy: cancellations pass through, two known messages become OperationCanceledException,
 * and anything else is logged and rethrown.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Models.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Accounting = JallaLio.Entities.Accounting;
using ProductGroup = JallaLio.Entities.ProductGroup;
using JallaLio.Persistence;
using JallaLio.Model;
using JallaLio.Entities;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ProductPersistenceRepositoryBase : PersistenceDetailRepository<EntityCache.Business.ProductBusiness, Entities.Product>, IProductRepository
    {
        private partial class mapper :
            PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.ProductBusiness, Entities.Product>,
            PacketParser.Mapping.IItemAsyncMapper<Entities.Product, EntityCache.Business.ProductBusiness>,
            PacketParser.Mapping.IItemAsyncMapper<Entities.Product, PacketParser.BusinessLayer.Models.ProductForIndexingModel>
        {
            /// <summary>
            /// Fills a caller-supplied destination in place and returns it, or creates a new one
            /// bound to contextGuid; a null source returns null even when a destination was passed
            /// in.
            /// </summary>
            public async Task<EntityCache.Business.ProductBusiness> MapAsync(string contextGuid, Product source, EntityCache.Business.ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // A using declaration, so the monitor is disposed when the method leaves,
                // including on the exception paths below.
                using var jaegerMonitor = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A reused destination also gets ContextGuid overwritten on the next line, so
                    // it always ends up tied to the context of this call.
                    destination ??= new(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.MasterGuid = source.MasterGuid;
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

                    // Tags are parsed only when non-empty; otherwise TagList is not touched, so a
                    // reused destination keeps whatever list it already had.
                    if (!string.IsNullOrEmpty(source.Tags))
                    {
                        var tagSplit = source.Tags.Split(',')?.ToList();
                        if (tagSplit == null || tagSplit.Any() == false)
                        {
                            destination = null;
                            return destination;
                        }
                        // Each tag gets a fresh random Guid, so mapping the same entity twice
                        // gives different tag Guids; parts are not trimmed, e.g. "red, blue"
                        // yields "red" and " blue".
                        destination.TagList = tagSplit.Select(q => new EntityCache.Models.Accounting.Prd.ProductTagsRecord()
                        {
                            Guid = Guid.NewGuid(),
                            Tag = q.ToString()
                        })?.ToList();
                    }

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
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.V2Qt = source.V2Qt;
                    destination.V3Qt = source.V3Qt;
                    destination.V4Qt = source.V4Qt;
                    destination.Width = source.Width;
                    destination.Weight = source.Weight;
                    // The only awaited step: the unit Guid goes through an async setter that
                    // receives the token and transaction name, unlike the plain assignments around
                    // it, so cancellation can surface here.
                    await destination.SetVahedGuidAsync(source.GuidVahed, token, tranName).ConfigureAwait(false);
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
                    // Image list is split on commas; a null ImageList leaves ImageListData null
                    // instead of an empty collection.
                    destination.ImageListData = source?.ImageList?.SplitString(",");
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
                    // Null display names become empty strings so consumers of the business object
                    // always get a non-null value.
                    destination.NameForDisplay = source.NameForDisplay ?? "";
                    destination.DefaultVariable = source.DefaultVariable;

                    // Set after all fields are copied, so the object ends up marked NotChanged (read from the database)
                    // whatever state a reused destination had before.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;


                    // Metadata is deserialized only when the JSON text is non-empty; otherwise the
                    // destination keeps whatever DecimalMetaData it already holds.
                    if (!string.IsNullOrEmpty(source.DecimalMetaData))
                    {
                        destination.DecimalMetaData = source.DecimalMetaData.FromJson<ProductDecimalMetaData>();
                    }

                    return destination;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown untouched so it is not written to the error log.
                    throw;
                }
                catch (Exception ex)
                {
                    // Matched by substring on the message; these two cases are turned into a new
                    // OperationCanceledException, which drops the original exception and skips
                    // logging.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    // Every other failure is logged, then rethrown with "throw;" so the original
                    // stack trace survives.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Business objects to entities; the whole list is handed to MapperUtilities with this
            /// mapper as the item mapper.
            /// </summary>
            public async Task<List<Entities.Product>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.ProductBusiness> source, List<Entities.Product> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return await
            PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Entities to business objects through the same helper; the overload is chosen by the
            /// element types of source and destination.
            /// </summary>
            public async Task<List<EntityCache.Business.ProductBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Product> source, List<EntityCache.Business.ProductBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return await
            PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Entities to indexing models through the same helper.
            /// </summary>
            public async Task<List<PacketParser.BusinessLayer.Models.ProductForIndexingModel>> MapListAsync(string contextGuid, IEnumerable<Entities.Product> source,
                List<PacketParser.BusinessLayer.Models.ProductForIndexingModel> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await
            PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Not async: the result is wrapped with Task.FromResult, so any exception rethrown
            /// from the catch blocks reaches the caller at call time rather than being stored in
            /// the returned Task.
            /// </summary>
            public Task<PacketParser.BusinessLayer.Models.ProductForIndexingModel> MapAsync(string contextGuid, Product source,
                PacketParser.BusinessLayer.Models.ProductForIndexingModel destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using var jaegerMonitor = new JaegerMonitor();
                // Progress marker written into the error log as "#Line_{step}"; it holds the last
                // value set before the failure, e.g. a throw while computing T3 reports step 8.
                short step = 0;
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    step = (short)1;

                    // Unlike the business mapping, the indexing model is created without a
                    // context.
                    destination ??= new();
                    step = (short)2;

                    destination.Guid = source.Guid;
                    step = (short)3;

                    destination.Description = source.Description;
                    step = (short)4;

                    destination.IdProduct = source.IdProduct;
                    step = (short)5;

                    destination.Name = source.Name;
                    destination.NameForDisplay = source.NameForDisplay ?? "";
                    step = (short)6;

                    // A null Technicals list or no matching entry gives ""; two entries of the
                    // same type make SingleOrDefault throw InvalidOperationException, which goes
                    // to the general catch and is logged with the product JSON.
                    destination.T1 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.RamVariz)?.Name ?? "";
                    step = (short)7;

                    destination.T2 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.MemoryInside)?.Name ?? "";
                    step = (short)8;

                    destination.T3 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.LcdBuildIn)?.Name ?? "";
                    step = (short)9;


                    destination.T4 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.Darshahd)?.Name ?? "";
                    step = (short)10;

                    destination.T5 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.BluTooth)?.Name ?? "";
                    step = (short)11;

                    destination.T6 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.CPU)?.Name ?? "";
                    // T6 and T7 both run with the marker at 11 or 12 as set here and above, so the
                    // logged step shows the marker value before the failing lookup, not which
                    // field failed.
                    step = (short)11;

                    destination.T7 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.GapGeri)?.Name ?? "";
                    step = (short)12;


                    destination.T8 = source.Technicals?.SingleOrDefault(q => q.TechnicalType == (int)TechnicalProductType.Netbook)?.Name ?? "";
                    // No marker is set after T8, so a failure in the T8 lookup is logged as step
                    // 12.
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                                      ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    // Source cannot be null here because the null case returns before anything can
                    // throw; the log records the whole product serialized as JSON plus its Guid
                    // and the step reached.
                    WebErrorLog.Instance.StartLog(ex, $"#Product : \r\n{PacketParser.Json.ToStringJson(source)}\r\n 🔑#Guid : {source.Guid} \r\n#Line_{step}");

                    throw;
                }
            }
        }
    }
}
