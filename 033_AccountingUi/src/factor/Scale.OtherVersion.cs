/*
 * Turns weighing-scale sales into saved sell orders and shows each one in an invoice form.
 * GetInstance keeps one Scale per context key. StartListen starts a timer whose ticks poll for a
 * file dropped next to the executable; when it appears, the file is deleted and ScaleSaleEvent is
 * raised. A subscriber can pass the report to DisplayeAsync, while ScaleBarCodeDetectAsync fetches
 * the report itself from a scale price. Both paths create an order, add one line per report item,
 * save it, and open it through AddNewAsync.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BarCode;
using PacketParser.Entities;
using PacketParser.Entities.BarCodeUi;
using PacketParser.Entities.Executive;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Stat;
using PacketParser.Entities.Stat.Menu;
using PacketParser.General;
using PacketParser.NetFramework.LogSystem.Business.Factory;
using PacketParser.NetFramework.LogSystem.Entities.Business;
using PacketParser.NetFramework.LogSystem.Entities.Message;
using PacketParser.NetFramework.LogSystem.Enum.Factory;
using PacketParser.NetFramework.LogSystem.Enum.Message;
using PacketParser.Scale;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

using Microsoft.Extensions.DependencyInjection;

using PacketParser.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Organization;
using PacketParser.Extensions;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using Serilog;
using AccountingDal.Access.Interfaces;
using AccountingUi.BarCode;
using PacketParser.Money;
using System.IO;

namespace AccountingUi.factor
{
    public class Scale : IHasContext
    {
        // مسیر فایل ثبت شده دستگاه بر اساس درایور استاندارد توری
        string _Path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Sale.txt";
        /// <summary>
        /// Created by StartListen and retuned or stopped by T_Tick, so it is null until StartListen
        /// runs.
        /// </summary>
        private System.Timers.Timer T;
        /// <summary>
        /// Resolved once from the shared service provider; GetService returns null when
        /// ReportsService is not registered.
        /// </summary>
        private readonly ReportsService reportsService;

        public Scale(string contextGuid, IMenuAccess _menu)
        {
            ContextGuid = contextGuid;
            Access = _menu;
            reportsService = ScaleInitializer.ServiceProvider.GetService<ReportsService>();

        }

        public async Task<bool> ScaleBarCodeDetectAsync(decimal Price, IWin32Window owner)
        {
            try
            {
                #region آماده سازی سند جدید و تنظیم مشتری پایه
                // Each call starts a fresh sell order built from the context's defaults and cache
                // source, so repeated scans never merge into one document.
                var str = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                    EnSystem.Sell, Document.Order
                    , ClsCache.GetCache(ContextGuid).Source);
                #endregion

                // The decimal price is truncated to an int before the lookup, so 1234.9 requests
                // report 1234.
                var ms = await reportsService.GetSaleAsync((int)Price);

                ReportSales cls = ms.value;
                var accSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (cls.List != null && cls.List.Count > 0)
                {
                    foreach (var item in cls.List)
                    {
                        if (item == null) continue;
                        // Items whose IM is 1021 are booked against the product found by the code
                        // "--". Every other item is looked up from its IM. A failed lookup still
                        // adds a line, using Guid.Empty.
                        if (item.IM == 1021)
                        {
                            var det = await str.AddDetAsync(EnSystem.Sell, false, accSetting.Sells.AddOriginalPriceToOrder,
                              (await ProductCompactBusiness.GetAsync(ContextGuid, "--", EnSystem.Sell))?.Guid ?? Guid.Empty);
                            await det.SetQuantityAsync(EnSystem.Sell, item.Qt);
                            // The price comes from the scale's unit price, overriding whatever
                            // price AddDetAsync set from the product.
                            await det.SetPriceAsync(EnSystem.Sell, item.UnitPriceOnScale);
                        }
                        else
                        {
                            var det = await str.AddDetAsync(EnSystem.Sell, false, accSetting.Sells.AddOriginalPriceToOrder,
                               (await ProductCompactBusiness.GetAsync(ContextGuid, Guid.Parse(item.IM.ToString()), EnSystem.Sell, null, "",
                                    default, true))?.Guid ?? Guid.Empty);
                            await det.SetQuantityAsync(EnSystem.Sell, item.Qt);
                            await det.SetPriceAsync(EnSystem.Sell, item.UnitPriceOnScale);
                        }
                    }



                }
                // The order is saved before the form opens, so the form receives a persisted
                // document. An empty or null item list still saves an order with no lines.
                await str.SaveAsync(EnSystem.Sell);
                await AddNewAsync(str, owner);
                return true;
            }

            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Any failure, including in the lookup or the save, is logged and reported as
                // false rather than thrown.
                return false;
            }
        }
        private async Task AddNewAsync(OrderBusiness str, IWin32Window owner)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // When the cashier has at least one entry in CusMotafaregheList, the first entry
                // is set on the order.
                if (cashier.Settings.CusMotafaregheList.Count > 0)
                    await str.SetTafsilGuid(cashier.Settings.CusMotafaregheList[0], EnSystem.Sell);
                // The form is non-modal, so this method returns while the invoice is still open.
                var f = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, str, Access, false);


                f.ShowInTaskbar = true;
                f.Show(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        public static bool ScaleBarCodeDetect(decimal Price, FRM_Factor frm)
        {
            try
            {
                return ScaleBarCodeDetect(Price, null);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return false;
            }
        }

        public void StartListen()
        {
            try
            {
                // Each call creates a new timer. The first tick comes after 2000 ms, and T_Tick
                // then sets the polling pace.
                T = new System.Timers.Timer();
                T.Elapsed += T_Tick;
                T.Interval = 2000;
                T.Enabled = true;
                T.Start();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        /// <summary>
        /// Runs on a thread-pool thread via System.Timers.Timer and is async void, so exceptions
        /// are only logged here. Changing Interval restarts the countdown. With listening enabled,
        /// polls run every 300 ms, and a detected file causes one 2000 ms gap before the next tick
        /// returns to 300 ms.
        /// </summary>
        private async void T_Tick(object sender, EventArgs e)
        {
            try
            {
                // With no connection string the tick is skipped and the interval is left as it is.
                if (ContextGuid.GetSqlConnectionString() == "") return;
                var accGlobalSettings = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                if (accGlobalSettings.Settings.Sell.ScaleListenEnable)
                {
                    T.Interval = 300;
                    if (File.Exists(_Path))
                    {
                        //اگر فایل تولید شده بود مقدار تیمر بازنشاشده و فایل تخلیه می شود و رویداد ارسال می شود
                        T.Interval = 2000;
                        System.Threading.Thread.Sleep(1000);
                        File.Delete(_Path);
                        // The file's contents are never read; subscribers receive a new, empty
                        // ReportSales and a throwaway sender.
                        ScaleSaleEvent?.Invoke(new object(), new ReportSales());
                    }
                }
                else
                {
                    // Once listening is disabled the timer stops for good; only another
                    // StartListen call polls again.
                    T.Interval = 60000;
                    T.Enabled = false;
                    T.Stop();

                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        public delegate void ScaleSaleDelegate(Object e, ReportSales cls);
        public event ScaleSaleDelegate ScaleSaleEvent;

        /// <summary>
        /// Builds, saves and opens an order from a report the caller supplies, with the same line
        /// rules as ScaleBarCodeDetectAsync.
        /// </summary>
        public async Task DisplayeAsync(object sender, ReportSales cls, IWin32Window owner)
        {
            try
            {
                #region آماده سازی سند جدید و تنظیم مشتری پایه
                var str = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                    EnSystem.Sell, Document.Order
                    , ClsCache.GetCache(ContextGuid).Source);
                #endregion
                var accSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (cls.List != null && cls.List.Count > 0)
                {
                    foreach (var item in cls.List)
                    {
                        if (item == null) continue;
                        if (item.IM == 1021)
                        {
                            var det = await str.AddDetAsync(EnSystem.Sell, false, accSetting.Sells.AddOriginalPriceToOrder,
                              (await ProductCompactBusiness.GetAsync(ContextGuid, "--", EnSystem.Sell))?.Guid ?? Guid.Empty);
                            await det.SetQuantityAsync(EnSystem.Sell, item.Qt);
                            await det.SetPriceAsync(EnSystem.Sell, item.UnitPriceOnScale);
                        }
                        else
                        {
                            var product = await ProductCompactBusiness.GetAsync(ContextGuid, Guid.Parse(item.IM.ToString()), EnSystem.Sell, null, "",
                                    default, true);
                            var sellCode = product?.Guid ?? Guid.Empty;

                            var det = await str.AddDetAsync(EnSystem.Sell, false, accSetting.Sells.AddOriginalPriceToOrder,
                                sellCode);
                            await det.SetQuantityAsync(EnSystem.Sell, item.Qt);
                            await det.SetPriceAsync(EnSystem.Sell, item.UnitPriceOnScale);
                        }
                    }
                }

                await str.SaveAsync(EnSystem.Sell);

                // A null sender or any sender other than FRM_Factor goes through AddNewAsync,
                // which applies the cashier's default customer.
                if (sender == null) await AddNewAsync(str, owner);
                else
                {
                    if (sender is FRM_Factor)
                    {
                        // When Shift is held and the sender is an FRM_Factor, the order is opened
                        // directly. This skips the default customer assignment and the
                        // ShowInTaskbar setting.
                        if (Input.Shift)
                        {
                            str.FactorType = Document.Order;
                            var f = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, str, Access, false);

                            f.Show(owner);
                        }
                        else
                        {

                            await AddNewAsync(str, owner);
                        }
                    }
                    else await AddNewAsync(str, owner);
                }
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Key for caches, settings, the connection string and the instance dictionary; changing it
        /// later does not re-key the dictionary entry.
        /// </summary>
        public string ContextGuid { get; set; }


        /// <summary>
        /// One instance per context key, shared across all callers of GetInstance.
        /// </summary>
        static Dictionary<string, Scale> _instanceDic = new Dictionary<string, Scale>();


        public static Scale GetInstance(string contextGuid, IMenuAccess _menu)
        {
            // The menu access passed on later calls is ignored once an instance exists for the
            // key.
            if (_instanceDic.TryGetValue(contextGuid, out Scale value) && value != null)
                return value;
            value = new Scale(contextGuid, _menu);
            _instanceDic.Add(contextGuid, value);

            return value;

        }
    }
}
