/*
 * Holds one product with its files, barcodes, technical entries and a depot-relation template, and
 * saves them together as one unit. GetFactoryAsync builds an instance and loads the product's
 * stored technical entries and barcodes. Callers can then change these collections and PrdAnbar
 * before calling SaveAsync. SaveAsync sets the stock amount for the current cashier's depot, gives
 * the product a relation row for each depot returned, and saves through MasterProduct if it is
 * set, otherwise through Product. Errors are logged and returned in the result instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Business;
using System.Threading;

namespace AccountingUi.Products.Excel
{
    public class Excel_Products : IHasContext
    {
        /// <summary>
        /// When set, SaveAsync saves this product instead of Product, still passing the
        /// dictionaries keyed by Product.Guid, and then updates the master's amount.
        /// </summary>
        public ProductBusiness MasterProduct { get; set; }

        public ProductBusiness Product { get; private set; }

        /// <summary>
        /// Works as a template: its Amount goes to the current cashier's depot relation and its Min
        /// is copied to the depot relations on save.
        /// </summary>
        public PrdAnbarRelationBusiness PrdAnbar { get; private set; }

        public string ContextGuid { get; private set; }

        public List<FileInfoBusiness> ListFileInfo { get; set; }

        public List<BarcodeBusiness> BarcodeList { get; set; }

        public List<EntityCache.Business.Accounting.PrdTechnicalBusiness> TechnicalList { get; set; }

        #region - Constructors -

        /// <summary>
        /// Exceptions are logged and swallowed here, so an instance can come back only partly set
        /// up. A null product is replaced by a new one with a fresh Guid.
        /// </summary>
        private Excel_Products(string contextGuid, ProductBusiness product)
        {
            try
            {
                ContextGuid = contextGuid;

                if (product == null)
                {
                    product = new ProductBusiness(ContextGuid);

                    product.Guid = Guid.NewGuid();
                }

                this.Product = product;

                PrdAnbar = new PrdAnbarRelationBusiness(ContextGuid);

                ListFileInfo = new List<FileInfoBusiness>();

                BarcodeList = new List<BarcodeBusiness>();

                TechnicalList = new List<EntityCache.Business.Accounting.PrdTechnicalBusiness>();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<Excel_Products> GetFactoryAsync(
            string contextGuid, ProductBusiness product)
        {
            try
            {
                var ret = new Excel_Products(contextGuid, product);

                // These assignments replace the empty lists made by the constructor. TechnicalList
                // becomes null if the lookup returns null, and SaveAsync allows for that.
                ret.TechnicalList = (await ret.Product.GetPrdTechnicalListAsync(EnSystem.Accounting))?.ToList();

                ret.BarcodeList = await BarcodeBusiness.GetByPrdGuidAsync(contextGuid, new List<Guid> { ret.Product.Guid }, default);

                return ret;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                // Unlike the constructor, failures here are rethrown after logging.
                throw;
            }
        }

        #endregion - Constructors -

        public async Task<ReturnedSaveFuncInfo> SaveAsync(
            CancellationToken token)
        {
            var retFunc = new ReturnedSaveFuncInfo();

            try
            {
                if (Product == null)
                {
                    return retFunc.AddError(EnSystem.Accounting, "prd is null");
                }

                // Gives the product a non-empty key before it is used for dictionary keys and for
                // PrdGuid on new depot relations.
                if (Product.Guid == Guid.Empty)
                {
                    Product.Guid = Guid.NewGuid();
                }

                // For example, Code 125 with an empty IdProduct sets IdProduct to "125".
                if (string.IsNullOrEmpty(Product.IdProduct) && Product.Code != 0)
                {
                    Product.IdProduct = Product.Code.ToString();
                }

                Product.ServerStatus = ServerStatusForClient.EditFinal;
                                
                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                // Looks only at relations in the current cashier's depot. Only the first one found
                // is updated, and a negative amount is stored as 0, so -3 becomes 0.
                var anbarRelations = await PrdAnbarRelationBusiness.GetAllAsync(
                    ContextGuid, default(EnSystem), Product.Guid, cashier.DepotGuid);

                if (anbarRelations != null)
                {
                    if (anbarRelations.Count() > 0)
                    {
                        var anbarRelation = anbarRelations.FirstOrDefault();

                        anbarRelation.Amount = (PrdAnbar.Amount < 0) ?
                            0 : PrdAnbar.Amount;

                        // This relation is saved at once, apart from the product save further
                        // down.
                        await PrdAnbarRelationBusiness.SaveRangeAsync(
                            new List<PrdAnbarRelationBusiness> { anbarRelation },
                            Product.Guid,
                            false,
                            10,
                            "",
                            token);
                    }
                }

                var dicFile = new Dictionary<Guid, List<FileInfoBusiness>>();

                var dicPrdAnbar = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();

                var dicBarcode = new Dictionary<Guid, List<BarcodeBusiness>>();

                var dictionaryTechnical = new Dictionary<Guid, List<EntityCache.Business.Accounting.PrdTechnicalBusiness>>();

                // Null or empty collections are left out, so the product save gets no entry for
                // them.
                if (ListFileInfo?.Any() == true) dicFile.Add(Product.Guid, ListFileInfo);

                if (BarcodeList?.Any() == true) dicBarcode.Add(Product.Guid, BarcodeList);

                if (TechnicalList?.Any() == true) dictionaryTechnical.Add(Product.Guid, TechnicalList);

                if (PrdAnbar != null)
                {
                    var min = PrdAnbar.Min;

                    // A null depot filter loads this product's relations in all depots.
                    List<PrdAnbarRelationBusiness> depotRelationList = (await PrdAnbarRelationBusiness.GetAllAsync(
                        ContextGuid, default(EnSystem), Product.Guid, null, token))?.ToList();

                    if (depotRelationList == null) depotRelationList = new List<PrdAnbarRelationBusiness>();

                    var depots = await DepotBusiness.GetAllAsync(ContextGuid, default(EnSystem), true);

                    foreach (var depot in depots)
                    {
                        if ((depot?.Guid ?? Guid.Empty) == Guid.Empty) continue;

                        // SingleOrDefault throws if two relations share a depot. The outer catch
                        // then turns that into an error in the result.
                        var prdAnbar = depotRelationList?.SingleOrDefault(q => q.AnbarGuid == depot.Guid);

                        // A depot with no relation gets a new one with zero stock and the
                        // template's Min.
                        if (prdAnbar == null)
                        {
                            prdAnbar = new PrdAnbarRelationBusiness(this.ContextGuid)
                            {
                                Amount = 0,
                                AnbarGuid = depot.Guid,
                                ContextGuid = this.ContextGuid,
                                Min = min,
                                Modified = DateTime.Now,
                                PrdGuid = Product.Guid
                            };

                            depotRelationList.Add(prdAnbar);
                        }

                        // A Min of 0 leaves an existing relation's Min unchanged. With min 5,
                        // every relation ends up with Min 5.
                        if (min != 0) prdAnbar.Min = min;
                    }

                    if (depotRelationList?.Any() == true) dicPrdAnbar.Add(Product.Guid, depotRelationList);

                    depotRelationList = null;
                }

                if (MasterProduct != null)
                {
                    MasterProduct.ServerStatus = ServerStatusForClient.EditFinal;

                    retFunc.AddReturnedValue(await MasterProduct.SaveAsync(
                        false, 10, token, EnSystem.Accounting, true, false,
                        "", "", 60000,
                        dictionaryTechnical, dicPrdAnbar, 10, "", dicFile, false, dicBarcode));

                    // If the master save reports an error, the master amount update is skipped.
                    if (retFunc.HasError) return retFunc;

                    retFunc.AddReturnedValue(await ProductBusiness.UpdateMasterProductAmountAsync(
                        ContextGuid, MasterProduct.Guid));
                }
                else
                {
                    retFunc.AddReturnedValue(await Product.SaveAsync(
                        false, 10, token, EnSystem.Accounting, true, false,
                        "", "", 60000,
                        dictionaryTechnical, dicPrdAnbar, 10, "", dicFile, false, dicBarcode));
                }

                dicFile = null;

                dicPrdAnbar = null;

                dicBarcode = null;

                dictionaryTechnical = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                // The exception is added to the returned result so that callers can check HasError
                // instead of catching.
                retFunc.AddReturnedValue(ex, "");
            }

            return retFunc;
        }
    }
}
