using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business.Extensions
{
    /// <summary>
    /// Product checks shared by the documents that move stock, and the comparison of a product
    /// being saved with its stored version.
    /// </summary>
    public static class Product
    {
        /// <summary>
        /// موجودی کالاهایی را که این سند از انبار بیرون می برد بررسی می کند (qt مثبت یعنی خروج از انبار).
        /// کالای با کنترل موجودی غیرفعال و خدمات بررسی نمی شوند؛ کالای با کنترل موجودی فعال با موجودی
        /// ناکافی خطا و کالای «طبق تنظیمات انبار» هشدار می گیرد. پیش نویس (موقت) بررسی نمی شود.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckPrdAmountAsync(this IEnumerable<ProductsChanges> changes,
            CheckProductAmountConfig config, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (config == null || config.IsTempOrder || changes == null)
                    return res;
                foreach (var change in changes.Where(c => c != null && c.qt > decimal.Zero && c.PrdGuid != Guid.Empty))
                {
                    var prd = await ProductBusiness.GetAsync(config.ContextGuid, change.PrdGuid, token, tranName);
                    if (prd == null || prd.Mojodi == ProductMojodiSt.Disable || prd.Kind == EnProductKind.Service)
                        continue;
                    var relation = await PrdAnbarRelationBusiness.GetAsync(config.ContextGuid, config.System, change.PrdGuid,
                        change.depGuid, token, tranName);
                    var amount = relation?.Amount ?? decimal.Zero;
                    if (amount - change.qt >= decimal.Zero)
                        continue;
                    var message = $"موجودی کالای {prd.Name} ({prd.IdProduct}) کافی نیست. موجودی: {amount:N0} - مقدار خروجی: {change.qt:N0}";
                    if (prd.Mojodi == ProductMojodiSt.DepotDefault)
                        res.AddWarning(message);
                    else
                        res.AddError(config.System, message);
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
        /// کالای در حال ذخیره (web) را با نسخه ذخیره شده آن (lastVersion) می سنجد و هر ناهمخوانی در
        /// شناسه، گروه، واحد، قیمت ها و بارکدها را به صورت خطا برمی گرداند تا ثبت شود.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ComapreAsync(WebProduct web, string contextGuid, ProductBusiness lastVersion,
            List<BarcodeBusiness> barcodes, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (web == null || lastVersion == null)
                    return res;
                var old = await ProductMapper.Instance.MapAsync(contextGuid, lastVersion, new WebProduct(), tranName, token);

                void Check<T>(string name, T oldValue, T newValue)
                {
                    if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
                        res.AddError($"{name}: {oldValue} => {newValue}", name);
                }

                Check(nameof(web.Guid), old.Guid, web.Guid);
                Check(nameof(web.Code), old.Code, web.Code);
                Check(nameof(web.IdProduct), old.IdProduct, web.IdProduct);
                Check(nameof(web.Name), old.Name, web.Name);
                Check(nameof(web.GuidGroup), old.GuidGroup, web.GuidGroup);
                Check(nameof(web.GuidVahed), old.GuidVahed, web.GuidVahed);
                Check(nameof(web.Type), old.Type, web.Type);
                Check(nameof(web.Status), old.Status, web.Status);
                Check(nameof(web.MasterGuid), old.MasterGuid, web.MasterGuid);
                Check(nameof(web.Sell1), old.Sell1, web.Sell1);
                Check(nameof(web.Sell2), old.Sell2, web.Sell2);
                Check(nameof(web.Sell3), old.Sell3, web.Sell3);
                Check(nameof(web.Sell4), old.Sell4, web.Sell4);
                Check(nameof(web.Sell5), old.Sell5, web.Sell5);
                Check(nameof(web.Sell6), old.Sell6, web.Sell6);
                Check(nameof(web.Sell7), old.Sell7, web.Sell7);
                Check(nameof(web.Sell8), old.Sell8, web.Sell8);
                Check(nameof(web.Buy1), old.Buy1, web.Buy1);
                Check(nameof(web.BuyLast), old.BuyLast, web.BuyLast);

                if (barcodes != null)
                {
                    var stored = (await BarcodeBusiness.GetByPrdGuidAsync(contextGuid, new List<Guid> { lastVersion.Guid }, token, tranName))
                        ?.Select(q => q.BarCode).OrderBy(q => q).ToList() ?? new List<string>();
                    var current = barcodes.Where(q => q != null).Select(q => q.BarCode).OrderBy(q => q).ToList();
                    if (!stored.SequenceEqual(current))
                        res.AddError($"Barcode: {string.Join(",", stored)} => {string.Join(",", current)}", "Barcode");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
