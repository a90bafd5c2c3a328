/*
 * Runs pre-conversion checks against the accounting SQL Server database named by ConnectionString.
 * Each check first confirms that the tables it reads exist, then counts bad rows with a scalar
 * query, and either records an error or repairs the data. PreValidationAsync runs its checks in a
 * fixed order and merges every result into one ReturnedSaveFuncInfo; SanadDetValidationAsync is a
 * separate public check that only reports. Repairs share one pattern: create a placeholder record
 * with a fixed Guid in the ContextGuidVersion6 context if it is not already there, then have the
 * order repository for ContextGuidVersion5 point the offending rows at it. Every method catches
 * exceptions, logs them and folds them into its result instead of throwing, so callers must
 * inspect the returned object.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Fendador;
using JallaLio.Persistence.Repositories.Version5Repositories.Order;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using DefaultsCoding = PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using SolraTix;

namespace AccountingDal
{
    /// <summary>
    /// Holds only the three strings set by the constructor. Each query opens and disposes its own
    /// SqlConnection, so no connection state is shared between methods.
    /// </summary>
    public class Validator
    {
        /// <summary>
        /// Every raw SQL count, code lookup, table-existence lookup and resource script below runs
        /// against this database.
        /// </summary>
        public string ConnectionString { get; private set; }
        /// <summary>
        /// guid حسابداری نسخه 6
        /// </summary>
        public string ContextGuidVersion6 { get; private set; }
        /// <summary>
        /// guid حسابداری نسخه 5
        /// </summary>
        public string ContextGuidVersion5 { get; set; }

        /// <summary>
        /// Values are stored without any checks, so a null or empty value only surfaces when the
        /// first query or business call uses it.
        /// </summary>
        public Validator(string connectionString, string contextV6, string contextV5)
        {
            ConnectionString = connectionString;
            ContextGuidVersion6 = contextV6;
            ContextGuidVersion5 = contextV5;
        }

        /// <summary>
        /// بررسی های اولیه جهت تبدیل 5 به 6
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="system"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> PreValidationAsync(string contextGuid, EnSystem system)
        {
            // Collects the result of each step through AddReturnedValue, so errors from all checks
            // that ran come back together.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The installment and fare checks run before the Products existence check. They
            // therefore still run when Products is missing, while the early return at the Products
            // check skips every product check and the tafsil group check.
            try
            {
                //بررسی حساب تفصیلی در جدول اقساط شخصی
                res.AddReturnedValue(
                    await CheckTafsilOnAghsatShAsync(system)
                    );
                //بررسی صدور فاکتتور بدون بستانکار کرایه در سندهای حسابداری
                res.AddReturnedValue(
                    await CheckFareCreditAsync(Document.SellInvoice)
                );
                //بررسی برگشت از صدور فاکتتور بدون بستانکار کرایه در سندهای حسابداری
                res.AddReturnedValue(
                    await CheckFareCreditAsync(Document.BackSellInvoice)
                );

                //بر پایه کالا
                //بررسی کالاها در فاکتور فروش
                List<ISqlServerTableInformation> dbInfoList;
                dbInfoList =
                    await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "Products" });
                // With no Products table, the method returns only what the first three checks
                // gathered; CheckTafsilInTafsilGroupAsync is skipped as well.
                if (dbInfoList == null || !dbInfoList.Any()) return res;

                // Runs the script stored in the UpdateProductNotFound resource under the name
                // acc_UpdateProductNotFound before the per-document product counts. Its result is
                // merged like any other check.
                res.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(
                                    BackupSettingsRepo.GetInstance(contextGuid), "acc_UpdateProductNotFound"
                                        , true, ENSource.Source, Properties.Resources.UpdateProductNotFound, ConnectionString));
                //فاکتور فروش
                res.AddReturnedValue(await CheckProductAsync(Document.SellInvoice));
                //برگشت از فروش
                res.AddReturnedValue(await CheckProductAsync(Document.BackSellInvoice));
                //فاکتور خرید
                res.AddReturnedValue(await CheckProductAsync(Document.BuyInvoice));
                //برگشت از خرید
                res.AddReturnedValue(await CheckProductAsync(Document.BackBuyInvoice));
                //زائده مدیریتی
                res.AddReturnedValue(await CheckProductAsync(Document.Zayedeh));
                //پیش فاکتور مهندسی
                res.AddReturnedValue(await CheckProductAsync(Document.EngPreInvoice));
                //گردش کالا
                res.AddReturnedValue(await CheckProductAsync(Document.ProductExploitation));

                //بررسی وجود تفصیلی خارج از گروه خودش
                res.AddReturnedValue(await CheckTafsilInTafsilGroupAsync());
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining checks, but the results merged so far are
                // kept and the exception is added to them.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Counts personal-installment rows whose TafsilGuid is not the Guid of any level-4
        /// HesabTree row. It only reports the count as an error tagged with system and repairs
        /// nothing.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckTafsilOnAghsatShAsync(EnSystem system)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var dbInfoList =
                 await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "AGHSATSHAKHSI", "HesabTree" });
                if (dbInfoList == null || !dbInfoList.Any()) return res;
                // The query reads both tables, so it goes on only when the lookup for the two
                // requested names returned at least two entries.
                if (dbInfoList != null && dbInfoList.Count() <= 1) return res;

                int counter = 0;
                string strSql = "select COUNT(*) from AGHSATSHAKHSI where TafsilGuid not in (select Guid FROM HesabTree where HesabTree.Level=4)";
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        // COUNT(*) yields an int, which is unboxed here; a null or empty scalar
                        // leaves counter at 0, and no error is added.
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) counter = (int)obj;
                        cn.Close();
                        if (counter > 0)
                        {
                            res.AddError(system, $"تعداد {counter} حساب تفصیلی نامعتبر در جدول اقساط شخصی وجود دارد");

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }
            return res;
        }
        /// <summary>
        /// Counts invoices with a nonzero Keraye and no FareMoeinGuid. If any exist, it repairs
        /// them through UpdateFareCreditAsync instead of reporting an error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckFareCreditAsync(Document factorType)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                string strSql = "";
                List<ISqlServerTableInformation> dbInfoList = null;
                // Only SellInvoice and BackSellInvoice are mapped. Any other Document value leaves
                // dbInfoList null, so the method returns an empty result before the empty strSql
                // is ever executed.
                switch (factorType)
                {
                    case Document.SellInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "[Order.Sell]" });
                        strSql = "select Count(*) from [Order.Sell] where Keraye<>0 and FareMoeinGuid is null";
                        break;
                    case Document.BackSellInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "[SellBack]" });
                        strSql = "select Count(*) from [SellBack] where Keraye<>0 and FareMoeinGuid is null";
                        break;
                    default:
                        break;
                }
                // The table is also missing when the lookup finds nothing, and then the method
                // returns with no error.
                if (dbInfoList == null || !dbInfoList.Any()) return res;

                int counter = 0;
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) counter = (int)obj;
                        cn.Close();
                        if (counter > 0)
                        {
                            // The repair result, including any error it carries, is merged into
                            // this check's result.
                            res.AddReturnedValue(await UpdateFareCreditAsync(factorType));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }
            return res;
        }
        /// <summary>
        /// Makes sure the placeholder cash box exists first, then redirects the fare-credit rows of
        /// the given invoice type to it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateFareCreditAsync(Document factorType)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The next code is computed on every call, even when SaveNotFoundSandouqAsync then
                // finds the placeholder already present and does not use it.
                var code = await GetNextSandouqCodeAsync();
                res.AddReturnedValue(await SaveNotFoundSandouqAsync(code));

                // CLSTafsilNotFound is the same Guid that SaveNotFoundSandouqAsync gives the
                // placeholder, so the updated rows reference that record.
                var moeinGuid = DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein7;
                var sandoghGuid = DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilNotFound;
                // The update runs even if saving the placeholder reported an error, because that
                // result is only merged and not checked.
                res.AddReturnedValue(await OrderVersion5PersistenceRepository.GetInstance(ContextGuidVersion5).UpdateFareCreditAsync(factorType, moeinGuid, sandoghGuid));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }

            return res;
        }

        /// <summary>
        /// Creates the placeholder cash box only when none with the fixed Guid is found in the
        /// ContextGuidVersion6 context. On repeated runs it therefore returns an empty result once
        /// the record exists.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveNotFoundSandouqAsync(long code)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var tafsilGuid = DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilNotFound;
                var foundBus = await SandoghBusiness.GetAsync(ContextGuidVersion6, tafsilGuid);
                if (foundBus != null) return res;

                var bus = new SandoghBusiness(ContextGuidVersion6);
                bus.Code = code;
                bus.Description = "بستانکار کرایه برای فاکتورهایی که در سطح کل سند خورده اند";
                bus.Guid = tafsilGuid;
                bus.Modified = DateTime.Now;
                bus.Name = "بستانکار کرایه برای فاکتورهایی که در سطح کل سند خورده اند";
                bus.Status = true;
                // Files the placeholder under the default Sandooghs tafsil group.
                bus.TafsilGroupGuid = DefaultsCoding.ParentDefaults.TafsilLevelGuids.Sandooghs;
                bus.Manfi = true;
                bus.ServerStatus = ServerStatusForClient.None;

                res.AddReturnedValue(
                    await bus.SaveAsync(EnSystem.AccountingSystem, CancellationToken.None, true, true, true));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }

            return res;
        }
        /// <summary>
        /// Returns the highest existing cash-box code plus one. HesabTree is used when it exists;
        /// otherwise Acc_Tafsil is used. For example, a maximum code of 1005 gives 1006.
        /// </summary>
        private async Task<long> GetNextSandouqCodeAsync()
        {
            long res = 0;
            try
            {
                string strSql = "";
                var dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "HesabTree" });
                if (dbInfoList != null && dbInfoList.Any())
                {
                    // In HesabTree, cash boxes are the level-4 rows with HesabType 4; in the
                    // Acc_Tafsil fallback they are the rows with HType 4.
                    strSql = "select ISNULL(MAX(Code),0) from HesabTree where Level=4 and HesabType=4";
                }
                else
                {
                    strSql = "select ISNULL(MAX(Code),0) from Acc_Tafsil where HType=4";
                }
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        // ISNULL turns an empty table into 0, so the first code handed out is 1.
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) res = (long)obj;
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure res is still 0, so the caller receives 1 rather than an
                // exception.
                Log.Error(ex, "");
            }
            return res + 1;
        }

        /// <summary>
        /// Maps each document type to its detail table and that table's product column, then counts
        /// detail rows whose product id is not an ID in Products. If any exist, they are repaired
        /// through UpdateProductAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckProductAsync(Document asType)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                //بررسی وجود کد کالا و قیمت واحد در فاکتور فروش
                string strSql = "";
                List<ISqlServerTableInformation> dbInfoList = null;

                switch (asType)
                {
                    case Document.SellInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "[Order.SellDetail]" });
                        // Column names differ per table (ProductID, PRDID, IDProducts, IDProduct),
                        // so each case carries its own query text.
                        strSql = "select Count(*) from [Order.SellDetail] where ProductID not in(select ID from Products)";
                        break;
                    case Document.BackSellInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "SellBackDetail" });
                        strSql = "select Count(*) from SellBackDetail where PRDID not in(select ID from Products)";
                        break;
                    case Document.ProductExploitation:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "Products_AnbarGardani_Detail" });
                        strSql = "select Count(*) from Products_AnbarGardani_Detail where PRDID not in(select ID from Products)";
                        break;
                    case Document.BuyInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "[Order.BuyDetail]" });
                        strSql = "select Count(*) from [Order.BuyDetail] where IDProducts not in(select ID from Products)";
                        break;
                    case Document.BackBuyInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "[Order.Back.Buy.Detail]" });
                        strSql = "select Count(*) from [Order.Back.Buy.Detail] where IDProduct not in(select ID from Products)";
                        break;
                    case Document.Zayedeh:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "ZAYEAT_DETAIL" });
                        strSql = "select Count(*) from ZAYEAT_DETAIL where PRDID not in(select ID from Products)";
                        break;
                    case Document.EngPreInvoice:
                        dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "PishFactorDetail" });
                        strSql = "select Count(*) from PishFactorDetail where ProductID not in(select ID from Products)";
                        break;
                    // Unmapped document types leave dbInfoList null and return an empty result
                    // without running a query.
                    default:
                        break;
                }
                if (dbInfoList == null || !dbInfoList.Any()) return res;

                int counter = 0;
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) counter = (int)obj;
                        cn.Close();
                        if (counter > 0)
                        {
                            // Products is known to exist at this point, because PreValidationAsync
                            // returns early without it, and GetNextProductCodeAsync reads it.
                            res.AddReturnedValue(await UpdateProductAsync(asType));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Follows the same order as UpdateFareCreditAsync: ensure the placeholder product exists,
        /// then have the repository replace missing product references in the given document type.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateProductAsync(Document factorType)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                var code = await GetNextProductCodeAsync();
                res.AddReturnedValue(await SaveNotFoundProductAsync(code));

                // Through the static import of ParentDefaults, this is the same Guid that
                // SaveNotFoundProductAsync gives the placeholder product.
                var productGuid = ProductGuids.ProductNotFound;

                // This text is handed to the repository along with the Guid, stating that the
                // original product was not found and was replaced.
                var description = "کالای موردنظر در حسابداری نسخه 5.5.8.9 یافت نشد و با کالای جاری جایگزین شد";
                res.AddReturnedValue(await OrderVersion5PersistenceRepository.GetInstance(ContextGuidVersion5).UpdateProductAsync(factorType, productGuid, description));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }

            return res;
        }
        /// <summary>
        /// Creates the placeholder product only when no product with the fixed Guid is found in the
        /// ContextGuidVersion6 context; otherwise it returns an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveNotFoundProductAsync(long code)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var prdGuid = DefaultsCoding.ParentDefaults.ProductGuids.ProductNotFound;
                var foundBus =
                    await ProductCompactBusiness.GetAsync(ContextGuidVersion6, prdGuid,
                        EnSystem.AccountingSystem);
                if (foundBus != null) return res;

                var Name = "کالای جایگزین برای کالای حذف شده";
                var bus = new ProductBusiness(ContextGuidVersion6);
                bus.ChangeStatus = EntityChangeSt.New;
                bus.Code = code;
                bus.CreateDate = DateTime.Now;
                bus.Description =
                    "کالایی از پیش در سیستم موجود بوده و آن کالا گردش داشته است، با توجه به حذف این کالا، سیستم به صورت خودکار جهت جلوگیری از ایجاد مغایرت، کالای جاری را در سیستم ثبت نموده است";
                bus.Guid = prdGuid;
                bus.GuidGroup = DefaultObjGuids.PrdGroup;
                bus.GuidVahed = DefaultObjGuids.PrdVahed;
                // IdProduct repeats the numeric code as a string, so code 42 gives "42".
                bus.IdProduct = code.ToString();
                bus.Modified = DateTime.Now;
                bus.Name = Name;
                bus.ServerStatus = ServerStatusForClient.None;
                // Sku and Slug are built from the same Name through the same helper, so they
                // always hold the same value.
                bus.Sku = Text.WordPressFixSlugOrSku(Name);
                bus.Slug = Text.WordPressFixSlugOrSku(Name);
                bus.Status = true;
                bus.Type = EnProductType.Product;

                res.AddReturnedValue(await bus.SaveAsync(true, "", "", 60000, CancellationToken.None, EnSystem.AccountingSystem, true));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);

            }

            return res;
        }
        /// <summary>
        /// Returns the highest Products code plus one. An empty table gives 1 through ISNULL, and a
        /// failure is logged and also gives 1.
        /// </summary>
        private async Task<long> GetNextProductCodeAsync()
        {
            long res = 0;
            try
            {
                string strSql = "select ISNULL(MAX(Code),0) from Products";
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) res = (long)obj;
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res + 1;
        }

        /// <summary>
        /// Public check, not called by PreValidationAsync, that counts SanadDet rows with no
        /// SanadGuid. It only reports them and changes no data.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SanadDetValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var dbInfoList = await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "SanadDet" });
                // A database without SanadDet passes with an empty result.
                if (dbInfoList == null || !dbInfoList.Any()) return res;

                int counter = 0;
                string strSql = "select COUNT(*) from SanadDet where SanadGuid is null";
                using (var cn = new SqlConnection(ConnectionString))
                {
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        var obj = await cmd.ExecuteScalarAsync();
                        if (obj != null && !string.IsNullOrEmpty(obj.ToString())) counter = (int)obj;
                        cn.Close();

                        if (counter > 0)
                        {
                            // The message gives the count, the support name and phone number from
                            // brand resources, and the select query that lists the offending rows.
                            res.AddError($"در جدول انتقال حساب ها(SanadDet) تعداد {counter} داده نامعتبر وجود دارد. {Environment.NewLine}" +
                                       $"لطفا جهت رفع خطا، با پشتیبانی {ResourceManagement.TextBrandResourceManagement.CompanyName} تماس بگیرید {Environment.NewLine}" +
                                       $"{ResourceManagement.TextBrandResourceManagement.Tel} {Environment.NewLine}" +
                                       $"(select * from SanadDet where SanadGuid is null)");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// For each tafsil group, compares how many level-4 accounts use it against the width of
        /// its code range. An overfull group is reported as an error rather than repaired.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckTafsilInTafsilGroupAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var dbInfoList =
                    await SqlServerTableInformation.GetAllAsync(ConnectionString, new string[] { "TafsilLevel", "HesabTree" });
                if (dbInfoList == null || !dbInfoList.Any()) return res;
                // Both TafsilLevel and HesabTree are needed, so the method continues only when the
                // lookup returned at least two entries.
                if (dbInfoList != null && dbInfoList.Count() <= 1) return res;


                var tafsilGroups = await ClsTafsilGroup.GetAllAsync(CancellationToken.None, ConnectionString);
                // With no groups loaded, there is nothing to compare and the result stays empty.
                if (tafsilGroups == null || !tafsilGroups.Any()) return res;

                foreach (var item in tafsilGroups)
                {
                    // Null entries in the group list are skipped rather than failing the loop.
                    if (item == null) continue;
                    // range is CodeMax minus CodeMin. For example, CodeMin 1001 and CodeMax 2000
                    // give 999, so 1000 accounts raise an error while 999 do not.
                    var range = item.CodeMax - item.CodeMin;
                    int counter = 0;
                    string strSql = "Select Count(*) From HesabTree Where [level]=4 And TafsilLevel=@tafsilLevel";

                    using (var cn = new SqlConnection(ConnectionString))
                    {
                        using (var cmd = new SqlCommand(strSql, cn))
                        {
                            // The group's Id is passed as a parameter, and a new connection is
                            // opened for each group in the loop.
                            cmd.Parameters.AddWithValue("@tafsilLevel", item.Id);
                            await cn.OpenAsync();
                            var obj = await cmd.ExecuteScalarAsync();
                            if (obj != null && !string.IsNullOrEmpty(obj.ToString())) counter = (int)obj;
                            cn.Close();
                            if (range < counter)
                            {
                                // Each overfull group adds its own error with its name, range and
                                // count, and the loop continues with the next group.
                                res.AddError($"رنج گروه تفصیلی {item.Name}({range}) می باشد در صورتی که {counter} حساب تفصیلی برای این گروه در نظر گرفته شده است {Environment.NewLine}" +
                                             $"لطفا در نسخه 5.5.8.9 بازه گروه تفصیلی را افزایش داده و سپس نسبت به انتقال، اقدام فرمایید");

                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, but errors already added for earlier groups stay in
                // the result.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }

    }
}
