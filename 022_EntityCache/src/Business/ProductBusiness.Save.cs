/*
 * Saves a product and its dependent records (technical rows, depot relations, file info, barcodes,
 * metadata and attachments) inside one named database transaction, optionally pushing the result
 * to a server afterwards. `SaveAsync` first validates, then opens the transaction if the caller
 * did not supply one, and compares the entity against the stored version to log differences and
 * record price changes. Each child save adds its outcome to one shared `ReturnedSaveFuncInfo`, so
 * errors accumulate and several checkpoints stop early. The `finally` block settles the
 * transaction, starts the server send and, on client failures, writes a diagnostic log.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Extensions;
using EntityCache.Core;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>,
        IProduct,
        IEditableDelivery, IFileAttachment, IProductMicro
    {

        #region Duplicate

        /// <summary>
        /// The dictionaries are keyed by product Guid, and each key becomes the owning product of
        /// its list's items. A null dictionary skips that kind of child data. For barcodes,
        /// technical rows and child metadata, a non-null dictionary replaces what is stored.
        /// `tranName` lets a caller enlist this save in an outer transaction; when it is empty, the
        /// method owns and settles its own.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer, string customerUserName, string customerPassword, int timeout, CancellationToken token,
          EnSystem system, bool awaitOnSemaphore, int autoFixValidationErrorsCount = 10, int tryCount = 10, string tranName = "",
          Dictionary<Guid, List<PrdTechnicalBusiness>> prdTechnicalList = null,
          Dictionary<Guid, List<PrdAnbarRelationBusiness>> prdAnbarRalationList = null, bool updateAmount = false, bool await4send = false,
          Dictionary<Guid, List<FileInfoBusiness>> fileInfo = null,
          Dictionary<Guid, List<BarcodeBusiness>> barcodes = null, Dictionary<Guid, List<Tuple<string, string, EnDataType>>> childMetaDatas = null)
        {
            // Alias for `this`, used for the `_attributes` lookup near the end.
            var c = this;
            // Records the last step reached so the catch block can log how far the save got before
            // an exception.
            int linenoForDebug = 0;
            // An empty name means no outer transaction, so this call creates a fresh Guid name,
            // begins the transaction and settles it in `finally`.
            bool tranCreated = string.IsNullOrEmpty(tranName);
            if (tranCreated)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var retSaveFunc = new ReturnedSaveFuncInfo();
            linenoForDebug = 1;
            // Completed in `finally` with whether the save succeeded. It is handed to the
            // cashier-log calls so they can be tied to the outcome.
            TaskCompletionSource<bool> tcs = new();
            // Stays null for Central saves and when no stored row exists. The failure diagnostics
            // in `finally` also compare against it.
            ProductBusiness lastVersionEntity = null;

            try
            {
                // Server sending happens only if requested and the context's cache has buffering
                // enabled. The result feeds the final send and the log calls.
                sendToServer = sendToServer && ClsCache.GetCache(this.ContextGuid).BufferEnable;
                linenoForDebug = 3;

                // Serialises database work through `_databaseSemaphore` with a 60-second timeout.
                // The returned `cts` supplies the token checked at each later cancellation
                // checkpoint.
                using (var cts = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "ProductBusiness/SaveAsync", timeOut: 60000, tokens: new[] { token }))
                {
                    // Validation runs before the transaction exists. When this call owns the
                    // transaction it therefore passes an empty name, so validation does not use
                    // the not-yet-started one.
                    retSaveFunc.AddReturnedValue(await c.CheckValidationAsync(system, token, autoFixValidationErrorsCount, prdTechnicalList, prdAnbarRalationList, fileInfo, (tranCreated ? "" : tranName)));
                    linenoForDebug = 4;
                    if (cts.Token.IsCancellationRequested)
                    {
                        return retSaveFunc.AddErrorTokenIsCancelled();
                    }
                    // Both the accounting and the global database managers begin a transaction
                    // under the same name. One name later settles both.
                    if (tranCreated)
                    {
                        retSaveFunc.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                        retSaveFunc.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // Stops on validation or begin-transaction errors before any data is written.
                    // `finally` still settles the transaction.
                    if (retSaveFunc.HasError)
                    {
                        return retSaveFunc;
                    }

                    var source = ClsCache.GetCache(this.ContextGuid).Source;

                    // Central saves skip loading the previous version, the comparison, the
                    // price-history step and the metadata block.
                    if (system != EnSystem.Central)
                    {
                        lastVersionEntity = await GetFromDatabaseAsync(this.ContextGuid, this.Guid, token, tranName);

                        // The comparison runs only when a stored version exists and either the
                        // running source is Client or the target system is not Client.
                        if ((source == ENSource.Client || system != EnSystem.Client) && lastVersionEntity != null)
                        {
                            // The current entity is mapped to a `WebProduct` so it can be compared
                            // field by field with the stored version. A matching barcode list is
                            // passed when the caller supplied one.
                            var webEntity = await EntityCache.Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(this.ContextGuid, this, new WebProduct(), tranName, token);
                            var compareResult = await EntityCache.Business.Extensions.Product.ComapreAsync(webEntity, this.ContextGuid,
                                                                                                    lastVersionEntity,
                                                                                                    barcodes?.SingleOrDefault(p => p.Key == this.Guid).Value,
                                                                                                    token, tranName);

                            // Here `HasError` on the comparison result means differences were
                            // found. Their text is written to the cashier log as an update of this
                            // product, with Client mapped to `ServerCash`.
                            if (compareResult.HasError)
                            {

                                retSaveFunc.AddReturnedValue(await CashiersLogBusiness.OtherLogsAsync(
                                                                                    this.ContextGuid,
                                                                                    (system == EnSystem.Client ? EnSystem.ServerCash : system),
                                                                                    lastVersionEntity,
                                                                                    sendToServer,
                                                                                    token,
                                                                                    EnLog.Plugins,
                                                                                    ENAction.Update,
                                                                                    compareResult.GetErrorMessage(),
                                                                                    this.Guid,
                                                                                    false,
                                                                                    tranName,
                                                                                    tcs));
                            }
                        }

                        #region Extra


                        // `SingleOrDefault` throws if a price list holds more than one
                        // regular-price entry. That exception lands in the general catch below.
                        var priceNewPrice = this.PriceList?.SingleOrDefault(q => q.PriceLevelGuid == ParentDefaults.PriceLevel.RegularPrice);
                        var priceOldPrice = lastVersionEntity?.PriceList?.SingleOrDefault(q => q.PriceLevelGuid == ParentDefaults.PriceLevel.RegularPrice);

                        // Only Client sources record price-history rows. A missing price counts as
                        // 0 in every test below.
                        if (source == ENSource.Client)
                        {
                            ProductPriceUpdateBusiness itemPriceUpdate = null;
                            // No history row is written when neither the new nor the old price is
                            // positive. For example, new 0 and old -5 falls here.
                            if ((priceNewPrice?.Price ?? 0) <= 0 && (priceOldPrice?.Price ?? 0) <= 0) { }
                            else if ((priceNewPrice?.Price ?? 0) != 0
                                    && (priceOldPrice?.Price ?? 0) <= 0)
                            {
                                itemPriceUpdate = new ProductPriceUpdateBusiness(this.ContextGuid)
                                {
                                    ContextGuid = this.ContextGuid,
                                    RegularPrice = priceNewPrice.Price,
                                    DateM = DateTime.Now,
                                    Guid = Guid.NewGuid(),
                                    Modified = DateTime.Now,
                                    ProductGuid = this.Guid
                                };
                            }
                            else if ((priceNewPrice?.Price ?? 0) <= 0
                                    && (priceOldPrice?.Price ?? 0) != 0)
                            {
                                // The price was removed or made non-positive while the old one was
                                // non-zero. The history row records 0, so new -3 with old 100
                                // records 0.
                                itemPriceUpdate = new ProductPriceUpdateBusiness(this.ContextGuid)
                                {
                                    ContextGuid = this.ContextGuid,
                                    RegularPrice = 0,
                                    DateM = DateTime.Now,
                                    Guid = Guid.NewGuid(),
                                    Modified = DateTime.Now,
                                    ProductGuid = this.Guid
                                };
                            }
                            else if (priceNewPrice.Price != priceOldPrice.Price)
                            {
                                itemPriceUpdate = new ProductPriceUpdateBusiness(this.ContextGuid)
                                {
                                    ContextGuid = this.ContextGuid,
                                    RegularPrice = priceNewPrice.Price,
                                    DateM = DateTime.Now,
                                    Guid = Guid.NewGuid(),
                                    Modified = DateTime.Now,
                                    ProductGuid = this.Guid
                                };
                            }
                            if (itemPriceUpdate != null)
                            {
                                // The history row is saved inside the same transaction as the
                                // product.
                                retSaveFunc.AddReturnedValue(await itemPriceUpdate.SaveAsync(system, token, true, tranName));
                            }
                        }



                        #endregion
                    }

                    // Existing products lose all their stored technical rows first, so the
                    // supplied list replaces them instead of merging. New products have nothing to
                    // remove.
                    if (this.ChangeStatus != EntityChangeSt.New)
                    {
                        retSaveFunc.AddReturnedValue(await PrdTechnicalBusiness.RemoveRangeAsync(this.ContextGuid, this.Guid, token, tranName));
                    }

                    // Rows from every dictionary entry are flattened into one batch. Null rows and
                    // rows with an empty Guid are dropped, and each kept row is reassigned to its
                    // key's product.
                    if (prdTechnicalList?.Any() == true)
                    {
                        var prdTechList = new List<PrdTechnicalBusiness>();
                        linenoForDebug = 6;
                        foreach (var item in prdTechnicalList)
                        {
                            if (item.Value?.Any() == true)
                            {
                                foreach (var prdTech in item.Value)
                                {
                                    if (cts.Token.IsCancellationRequested)
                                    {
                                        return retSaveFunc.AddErrorTokenIsCancelled();
                                    }
                                    if (prdTech != null && prdTech.Guid != Guid.Empty)
                                    {
                                        prdTech.ProductGuid = item.Key;
                                        prdTechList.Add(prdTech);
                                    }
                                }
                            }
                        }
                        if (cts.Token.IsCancellationRequested)
                        {
                            return retSaveFunc.AddErrorTokenIsCancelled();
                        }

                        linenoForDebug = 7;
                        if (prdTechList.Count > 0)
                        {
                            // The batch is saved with a retry count of 10 under the cancellable
                            // guard token.
                            retSaveFunc.AddReturnedValue(await PrdTechnicalBusiness.SaveRangeAsync(cts.Token, prdTechList, 10, tranName));
                        }
                    }

                    if (cts.Token.IsCancellationRequested)
                    {
                        return retSaveFunc.AddErrorTokenIsCancelled();
                    }

                    linenoForDebug = 8;
                    // Only Server saves increment the version number, just before the product row
                    // is written.
                    if (system == EnSystem.Server)
                    {
                        this.Version = this.Version + 1;
                    }
                    // Writes the product row through the cache repository. A failure here stops
                    // the method before any child data that depends on the row is saved.
                    retSaveFunc.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IProduct.SaveAsync(this, (short)tryCount, token, tranName));
                    if (retSaveFunc.HasError)
                    {
                        return retSaveFunc;
                    }

                    linenoForDebug = 9;
                    // Depot relations are saved only for depots that currently exist. If the depot
                    // list is null or empty, no relations are saved at all.
                    if (prdAnbarRalationList != null)
                    {
                        var cahce = ClsCache.GetCache(this.ContextGuid);
                        var depots = (await DepotBusiness.GetAllAsync(this.ContextGuid, system: system, tranName: tranName, token: token));
                        if (depots != null)
                        {
                            if (depots.Any())
                            {
                                var depotsGuid = depots.Select(p => p.Guid).ToList();
                                foreach (var item in prdAnbarRalationList)
                                {
                                    if (item.Value == null) { continue; }
                                    // Relations pointing to an unknown depot Guid are silently
                                    // dropped. For example, relations to depots A and X with only
                                    // A existing save just A.
                                    var prdAnbarRelationsFiltered = item.Value.Where(p => depotsGuid.Contains(p.AnbarGuid)).ToList();
                                    retSaveFunc.AddReturnedValue(await PrdAnbarRelationBusiness.SaveRangeAsync(
                                                    prdAnbarRelationsFiltered,
                                                    item.Key,
                                                    updateAmount, 10,
                                                    tranName,
                                                    cts.Token));
                                }
                                if (retSaveFunc.HasError)
                                {
                                    return retSaveFunc;
                                }
                            }
                        }
                    }

                    linenoForDebug = 10;
                    if (fileInfo != null)
                    {
                        foreach (var item in fileInfo)
                        {
                            // The auto-fix count is narrowed to `short` and reused as this call's
                            // third argument. Each product's file list is saved separately, and
                            // all errors are checked once after the loop.
                            retSaveFunc.AddReturnedValue(await FileInfoBusiness.SaveRangeAsync(system, cts.Token, (short)autoFixValidationErrorsCount, item.Value, sendToServer, 0, 10, ""));
                        }
                        if (retSaveFunc.HasError)
                        {
                            return retSaveFunc;
                        }
                    }

                    linenoForDebug = 12;
                    if (cts.Token.IsCancellationRequested)
                    {
                        return retSaveFunc.AddErrorTokenIsCancelled();
                    }



                    linenoForDebug = 13;
                    // Supplying any barcode dictionary first removes every stored barcode of this
                    // product, then saves the supplied lists.
                    if (barcodes != null)
                    {
                        retSaveFunc.AddReturnedValue(await BarcodeBusiness.RemoveRangeAsync(this.ContextGuid, new List<Guid>() { this.Guid }, token, (short)tryCount, tranName));
                        retSaveFunc.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, retSaveFunc.HasError, false));

                        foreach (var barItem in barcodes)
                        {
                            if (barItem.Value != null)
                            {
                                foreach (var item in barItem.Value)
                                {
                                    // Applies only when saving for a Client target from a
                                    // non-Client source. A depot reference the local database
                                    // cannot find is cleared to null so the barcode still saves.
                                    if (item.DepotGuid != null && item.DepotGuid != Guid.Empty && source != ENSource.Client && system == EnSystem.Client)
                                    {
                                        if (await DepotBusiness.GetAsync(this.ContextGuid, (Guid)item.DepotGuid, token, tranName) == null)
                                        {
                                            item.DepotGuid = null;
                                        }
                                    }
                                    item.PrdGuid = barItem.Key;
                                    if (barItem.Value.FirstOrDefault(p => p.Guid == item.Guid) == null && item.Ordinal > 0) { continue; }
                                    // Each barcode gets one past the list's current highest
                                    // ordinal. The maximum is recomputed after every assignment,
                                    // so a list with ordinals 0 and 0 becomes 1 and 2.
                                    item.Ordinal = (short)((barItem.Value?.Max(p => p.Ordinal) ?? -1) + 1);
                                }
                                retSaveFunc.AddReturnedValue(await BarcodeBusiness.SaveRangeAsync(system, token, barItem.Value, false, 10, tranName));
                            }
                        }


                    }

                    if (cts.Token.IsCancellationRequested)
                    {
                        return retSaveFunc.AddErrorTokenIsCancelled();
                    }

                    // Derived values and page metadata are written as string metadata rows on the
                    // product. Central saves skip this whole block.
                    if (system != EnSystem.Central)
                    {
                        #region Duplicate
                        // These three values come from the product's own helper methods within the
                        // current transaction. Each is saved only when non-empty.
                        string taxCode = await GetTaxCodeAsync(token, tranName);
                        string productName = await GetNameAsync(EnProductNameType.BarcodeName, token, tranName);
                        List<Guid> attributeGuidList = await GetAttributeGuidListAsync(token, tranName);
                        #endregion
                        if (!string.IsNullOrEmpty(taxCode))
                        {
                            retSaveFunc.AddReturnedValue(await new MetaDataBusiness(this.ContextGuid)
                            {
                                EntityGuid = this.Guid,
                                DataType = EnDataType.String,
                                EntityType = EntityPart.AnbarCommodity,
                                Key = "شناسه مالیاتی کالا",
                                Value = taxCode
                            }.SaveAsync(true, token, 10, tranName));
                        }
                        if (!string.IsNullOrEmpty(productName))
                        {
                            retSaveFunc.AddReturnedValue(await new MetaDataBusiness(this.ContextGuid)
                            {
                                EntityGuid = this.Guid,
                                DataType = EnDataType.String,
                                EntityType = EntityPart.AnbarCommodity,
                                Key = ((int)EnProductNameType.BarcodeName).ToString(),
                                Value = productName
                            }.SaveAsync(true, token, 10, tranName));
                        }
                        if (attributeGuidList?.Any() == true)
                        {
                            retSaveFunc.AddReturnedValue(await new MetaDataBusiness(this.ContextGuid)
                            {
                                EntityGuid = this.Guid,
                                DataType = EnDataType.String,
                                EntityType = EntityPart.AnbarCommodity,
                                Key = "AttributeGuidList",
                                Value = attributeGuidList.ToStringJson()
                            }.SaveAsync(true, token, 10, tranName));
                        }

                        // Every entry of `_pageMetaData` becomes its own metadata row, with the
                        // key converted to text.
                        foreach (var meta in _pageMetaData)
                        {
                            retSaveFunc.AddReturnedValue(await new MetaDataBusiness(this.ContextGuid)
                            {
                                EntityGuid = this.Guid,
                                DataType = EnDataType.String,
                                EntityType = EntityPart.AnbarCommodity,
                                Key = meta.Key.ToString(),
                                Value = meta.Value
                            }.SaveAsync(true, token, 10, tranName));
                        }

                        if (this.AddedFiles?.Any() == true || this.RemovedFiles?.Any() == true)
                        {
                            // Attachment changes go through `BaseFileAttachmentBusiness` without
                            // the transaction name, so they are not tied to `tranName`.
                            retSaveFunc.AddReturnedValue(await BaseFileAttachmentBusiness.SaveAsync(this.ContextGuid, this.AddedFiles, this.RemovedFiles, token));
                        }

                        // When child metadata is supplied, the stored metadata of every attribute
                        // in `_attributes` is removed first. Each tuple is then saved as key
                        // (Item1), value (Item2) and data type (Item3) on the entity named by its
                        // dictionary key.
                        if (childMetaDatas?.Any() == true)
                        {
                            if (c._attributes?.Any() == true)
                            {
                                foreach (var item in c._attributes)
                                {
                                    retSaveFunc.AddReturnedValue(await MetaDataBusiness.RemoveRangeAsync(this.ContextGuid, item.Guid, EntityPart.AnbarCommodity, token, tranName));
                                }
                            }
                            foreach (var item in childMetaDatas)
                            {
                                foreach (var att in item.Value)
                                {
                                    // Null tuples are skipped. A null inner list, however, would
                                    // throw on enumeration.
                                    if (att is null) { continue; }
                                    var setAttrRet = new MetaDataBusiness(this.ContextGuid)
                                    {
                                        EntityGuid = item.Key,
                                        DataType = att.Item3,
                                        EntityType = EntityPart.AnbarCommodity,
                                        Key = att.Item1,
                                        Value = att.Item2
                                    };
                                    retSaveFunc.AddReturnedValue(await setAttrRet.SaveAsync(true, token, 10, tranName));
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded as an error on the result without logging.
                retSaveFunc.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // The log level depends on whether the context cache still exists. The message
                // carries the last step number reached.
                if (ClsCache.GetCache(this.ContextGuid) == null)
                {
                    Serilog.Log.Warning(ex, $"#Line_:{linenoForDebug}//Cache is null!!");
                }
                else
                {
                    Serilog.Log.Error(ex, $"#Line_:{linenoForDebug}//Cache is not null.");
                }

                retSaveFunc.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after every exit, including early returns. An owned transaction is settled
                // using the accumulated error state, so a failure at any step affects the whole
                // save.
                if (tranCreated)
                {
                    retSaveFunc.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, retSaveFunc.HasError, disposeContext: true));
                    retSaveFunc.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, retSaveFunc.HasError, disposeContext: true));

                    if (!retSaveFunc.HasError && system == EnSystem.Server)
                    {
                        // A successful Server save triggers a full index refresh of this product.
                        // It is fire-and-forget, uncancellable and runs outside the transaction.
                        _ = ClsCache.GetCache(ContextGuid).CacheRepository.IProduct.UpdateIndexTypeAsync(new HashSet<Guid> { Guid }, EnProductIndex.AllFields, CancellationToken.None, "");
                    }
                }

                // Sending happens only when nothing has failed. `await4send` decides whether the
                // product send is awaited and its result merged, or started on the thread pool and
                // left to run.
                if (!retSaveFunc.HasError && sendToServer)
                {
                    if (await4send)
                    {
                        retSaveFunc.AddReturnedValue(await this.Send2ServerAsync(token, customerPassword, customerUserName));
                    }
                    else
                    {
                        _ = Task.Run(() => this.Send2ServerAsync(token, customerPassword, customerUserName));
                    }

                    // Variations are passed the same credentials, timeout and `await4send` choice.
                    await SendVariationsToServerAsync(await4send, customerUserName, customerPassword, timeout, token, system);
                }

                if (system != EnSystem.Central)
                {
                    // Central saves never complete `tcs`. Other systems complete it exactly once
                    // with success or failure.
                    tcs.TrySetResult(!retSaveFunc.HasError);
                }

                // A failed Client save is compared again against the stored version, without a
                // transaction name, to explain what was being saved.
                if (retSaveFunc.HasError && system == EnSystem.Client)
                {
                    WebProduct webProduct = await EntityCache.Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(this.ContextGuid, this, new WebProduct(), "", token);
                    {
                        var comp = await EntityCache.Business.Extensions.Product.ComapreAsync(webProduct, this.ContextGuid, lastVersionEntity,
                                            barcodes?.SingleOrDefault(p => p.Key == this.Guid).Value, token, "");

                        // The log text joins the save errors with the comparison differences. The
                        // product is also written to Serilog as JSON.
                        var definition = $"خطا در تعریف ذخیره کالا\r\n{retSaveFunc.ErrorMessage}\r\n{comp.GetErrorMessage()}";
                        Serilog.Log.Error($"#ProductSaveError\r\n{definition}\r\n{webProduct.ToStringJson()}");
                        if (comp.HasError || system == EnSystem.Server)
                        {
                            if (!comp.HasError && system == EnSystem.Server)
                            {

                                comp.AddError("ویرایش کالا", string.Empty);
                            }
                            // The combined text goes to the cashier log only when the comparison
                            // found differences.
                            retSaveFunc.AddReturnedValue(await CashiersLogBusiness.OtherLogsAsync(
                                                                                this.ContextGuid,
                                                                                (system == EnSystem.Client ? EnSystem.ServerCash : system),
                                                                                lastVersionEntity,
                                                                                sendToServer,
                                                                                token,
                                                                                EnLog.Plugins,
                                                                                ENAction.Update,
                                                                                definition,
                                                                                this.Guid,
                                                                                false,
                                                                                "",
                                                                                tcs));
                        }
                    }
                    // Drops the mapped product once logging is done.
                    webProduct = null;
                }
            }

            // Callers should check `HasError` on the returned info, since most failures are
            // collected there rather than thrown.
            return retSaveFunc;
        }

        #endregion

    }
}
