/*
 * Holds a product, a template product–depot relation (PrdAnbar) and attached file records, and
 * saves them together. The constructor fills in defaults. SaveAsync then completes the product's
 * identifiers, writes the template's amount to the product's relation in the current cashier's
 * depot, and builds one zero-amount relation for each depot listed, carrying the template's
 * minimum. These relations and the files are passed to the product's own save. SaveAsync replaces
 * PrdAnbar as it runs, so the template's values are read only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Products.Excel
{
    public class Excel_Products : IHasContext
    {

        public ProductBusiness Product { get; private set; }
        public PrdAnbarRelationBusiness PrdAnbar { get; private set; }

        public string ContextGuid { get; private set; }
        public List<FileInfoBusiness> ListFileInfo { get; set; }
        /// <summary>
        /// A null product is replaced by a new one with a fresh Guid, so Product is set unless
        /// construction throws. Exceptions are only logged, which can leave later properties unset.
        /// </summary>
        public Excel_Products(string contextGuid, ProductBusiness product)
        {
            try
            {
                ContextGuid = contextGuid;
                product = product ?? new ProductBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid()
                };
                Product = product;

                PrdAnbar = new PrdAnbarRelationBusiness(ContextGuid);
               

                ListFileInfo = new List<FileInfoBusiness>();

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// این روتین خود را ذخیره می‌کند
        /// </summary>
        /// <param name="token">امکان لغو عملیات را می‌دهد</param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token)
        {
            // All outcomes, including a caught exception, are collected here rather than thrown,
            // so callers must inspect the returned info.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Product == null)
                    return ret.AddError(EnSystem.Inventory, "prd is null");

                if (Product.Guid == Guid.Empty)
                {
                    Product.Guid = Guid.NewGuid();
                }

                // For example, an empty IdProduct with Code 125 becomes "125"; Code 0 leaves it
                // empty.
                if (String.IsNullOrEmpty(Product.IdProduct) && Product.Code != 0)
                    Product.IdProduct = Product.Code.ToString();


                // Looks up this product's relations in the current cashier's depot; only the first
                // match is updated.
                var list = await PrdAnbarRelationBusiness
                    .GetAllAsync(ContextGuid, EnSystem.Sale, Product.Guid, 
                        (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).DepotGuid);

                if (list != null && list.Count() > 0)
                {
                    var prdAnbar = list.FirstOrDefault();
                    // The template's amount is clamped at zero, so -3 is stored as 0 and 7 as 7.
                    // This must run before the loop below overwrites PrdAnbar.
                    prdAnbar.Amount = PrdAnbar.Amount < 0 ? 0 : PrdAnbar.Amount;
                    ///ویرایش در انبار پیش فرض
                    await PrdAnbarRelationBusiness.SaveRangeAsync(new List<PrdAnbarRelationBusiness>() { prdAnbar }, Product.Guid, token : token);
                }

                var fileInfoDictionary = new Dictionary<Guid, List<FileInfoBusiness>>();


                var anbarRelationDictionary = new Dictionary<Guid, List<PrdAnbarRelationBusiness>>();

                // Files are keyed by the product's Guid and added only when at least one exists,
                // so an empty list sends an empty dictionary.
                if (ListFileInfo?.Any() == true)
                {
                    fileInfoDictionary.Add(Product.Guid,ListFileInfo);
                }

                


                #region تنظیم مقادیر در انبار ها

                if(PrdAnbar != null)
                {
                    // The minimum is captured first because PrdAnbar is reassigned in each loop
                    // pass and would otherwise lose the template's value.
                    decimal min   = PrdAnbar.Min;
                    

                    var anbarListInfo = await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Inventory, true);
                    var list1 = new List<PrdAnbarRelationBusiness>();
                    if (anbarListInfo!= null && anbarListInfo.Any())
                    {
                        foreach (var anbarInfo in anbarListInfo)
                        {
                            // Every depot gets a fresh relation with Amount 0 and the shared
                            // minimum. After the loop, PrdAnbar is left holding the last depot's
                            // relation.
                            PrdAnbar = new PrdAnbarRelationBusiness(ContextGuid)
                            {
                                Amount = 0,
                                AnbarGuid = anbarInfo.Guid,
                                ContextGuid = ContextGuid,
                                Min = min,
                                Modified = DateTime.Now,
                                PrdGuid = Product.Guid
                            };
                            list1.Add(PrdAnbar);
                        }
                    }
                    // list1 is never null here, so only the Any check matters; with no depots, no
                    // relations are passed to the save.
                    if (list1 != null && list1.Any())
                    {
                        anbarRelationDictionary.Add(Product.Guid, list1);

                    }
                }

                #endregion

                // ذخیره نمایید
                var r = await Product.SaveAsync(false, 10, token, EnSystem.Inventory, true, false, "", "", 60000, null,
                    anbarRelationDictionary, 10, "", fileInfoDictionary, false, null, null);
                // The product save's result is merged into ret, so its errors reach the caller
                // alongside any from above.
                ret.AddReturnedValue(r);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

    }
}
