/*
 * Runs one-time data migrations and repairs for a context. Most methods first read a string-keyed
 * flag through LocalSettingBusiness and return early when it parses as true. They then do their
 * work: wage ranges, tax-unit links, default customer roles, default data, regular prices, or
 * resending tafsil and moein records. They store the flag afterwards, in most cases only when the
 * accumulated result has no error, so a failed run is retried on a later call. Every method
 * catches and logs its exceptions instead of rethrowing. FixChequeOperationAsync keeps no flag and
 * waits for a current cashier first, and InsertCustomerRolesAsync reports its outcome through the
 * shared static _insertRoleTask.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Business.PharmaceuticalGoods;
using EntityCache.Business.PosAccounting;
using EntityCache.Business.PriceLevelManagement;
using EntityCache.Builders;
using EntityCache.Business.Payam;
using EntityCache.Cache.Payam;
using EntityCache.Loaders;
using EntityCache.Business.Hotel.RoomService;
using EntityCache.Business.Accounting.DateConfiguration;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using WeltaTix;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataBaseMapping.Accounting.PayModeEntities;
using PacketParser.DataBaseMapping.AccountingEnhanced;
using PacketParser.DataBaseMapping.Khadamat;
using PacketParser.DataBaseMapping.Persons;
using PacketParser.DataBaseMapping.PharmaceuticalGoods;
using PacketParser.DataBaseMapping.PosAccounting;
using PacketParser.DataBaseMapping.PosAccounting.PosSettings;
using PacketParser.DataBaseMapping.PriceLevelManagement;
using PacketParser.DataBaseMapping.Security.GroupedUsers;
using PacketParser.DataBaseMapping.Security.LogAndBlockEntities;
using PacketParser.DataBaseMapping.Security.Social_Authentications;
using PacketParser.DataBaseMapping.Security.SMSParameters;
using PacketParser.DataBaseMapping.Security.Users;
using PacketParser.DefaultsCoding;
using PacketParser.Enums;
using PacketParser.Entities.Account;
using PacketParser.Filters;
using PacketParser.Filters.General;
using PacketParser.Filters.Khazane;
using PacketParser.Models.Hotel.RoomService;
using PacketParser.Models.ProductionPlanningModels;
using PacketParser.Models.ProductionPlanningModels.Definition;
using PacketParser.Models.Tarazh;
using PacketParser.Models.Users;
using PacketParser.Models.WorkFlow;
using PacketParser.Packets.ReportingPackets;
using PacketParser.ViewModel;
using PrintV6.AutomateReporting;
using PrintV6.AutomateReporting.models;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI.DataVisualization;
using System;
using AccountingDal.Attributies.Enums;
using AccountingDal.Beheclimations;
using AccountingDal.Beheganations;
using AccountingDal.Cashiers;
using AccountingDal.ClosedXmlProject;
using AccountingDal.Customers.Ranking;
using AccountingDal.DBOperation.Fendador;
using AccountingDal.Interfaces;
using AccountingDal.Models;
using AccountingDal.Ofogh;
using AccountingDal.Properties;
using AccountingDal.Report;
using AccountingDal.Reports;
using AccountingDal.SMSParameters;
using AccountingDal.Web;
using Serilog;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using AccountingDal.TaxServices;
using PacketParser.Entities.Tax;
using PacketParser.Entities;
using AccountingUi.Advanced;
using AccountingUi.Advanced.Tax;
using AccountingDal.Customers;
using static PacketParser.Utilities;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {

        /// <summary>
        /// Static, so it is shared by every instance. InsertCustomerRolesAsync completes it in its
        /// finally block, and it must be assigned before that method runs because it is
        /// dereferenced there. TrySetResult makes a second completion a no-op instead of an
        /// exception.
        /// </summary>
        private static TaskCompletionSource<bool> _insertRoleTask;
        /// <summary>
        /// Keeps no flag, so the repair runs on every call. Cancellation by the caller or by the
        /// three-minute timeout surfaces as an OperationCanceledException, which the catch below
        /// only logs.
        /// </summary>
        private async Task FixChequeOperationAsync(string contextGuid, CancellationToken internalToken)
        {
            try
            {
                // زمان‌بندی داخلی ۳ دقیقه‌ای
                var timeoutCts = new CancellationTokenSource(TimeSpan.FromMinutes(3));

                // تبدیل به CancellationToken و ترکیب با internalToken
                var token = CancellationTokenSource.CreateLinkedTokenSource(
                    internalToken,
                    timeoutCts.Token
                ).Token;

                // Polling تا کشف صندوق
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                // Polls every 500 ms until a cashier exists or the token is cancelled. For
                // example, a cashier that appears after about two seconds is found after roughly
                // four delays.
                while (cashier == null && !token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                    await Task.Delay(500);

                    // Cancellation during the delay ends the method quietly, and neither cheque
                    // fix runs.
                    if (token.IsCancellationRequested)
                        return;

                    cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                }
                // Reached with a null cashier only when the token was cancelled, so this throws
                // into the catch instead of running the fixes without a cashier.
                token.ThrowIfCancellationRequested();
                // The two cheque repairs run concurrently on the thread pool. WhenAll waits for
                // both, and an exception from either one reaches the catch below.
                await Task.WhenAll(new List<Task>
                {
                    Task.Run(() => ChequeShOperationBusiness.FixDataAsync(contextGuid, EnSystem.Accounting,token)),
                    Task.Run(() => ChequeMOperationBusiness.FixDataAsync(contextGuid, EnSystem.Accounting,token)),
                });
                // Discarded and not awaited, so the method returns while the POS payment fix is
                // still running, and that fix's exceptions never reach this catch.
                _ = Task.Run(() => PardakhtBusiness.FixDataAsync(contextGuid, EnSystem.POS, token));
            }
            catch (Exception ex)
            {
                // Swallows every failure, including timeout and cancellation, so callers always
                // see a completed task.
                Log.Error(ex, string.Empty);
            }

        }

        /// <summary>
        /// Scales shipment wages whose range is exactly 200–2500 by ten. For example, Min 200 and
        /// Max 2500 become 2000 and 25000. Already scaled rows no longer match the filter, so a
        /// rerun cannot multiply them twice.
        /// </summary>
        private async Task UpdateWageAsync(string contextGuid)
        {
            string key = "UpdateWage";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                // A null value means the step never ran. ParseToBoolean falls back to false, so a
                // stored value that does not parse also causes a rerun.
                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                var ret = new ReturnedSaveFuncInfo();
                var wages = await WageBusiness.GetAllAsync(contextGuid, new WageFilter
                {
                    WageType = EnWageType.Shipment
                });
                // The null-conditional keeps a null result from GetAllAsync as null, and the next
                // check handles that.
                wages = wages?.Where(q => q.MinTransaction == 200 && q.MaxTransaction == 2500);

                if (wages != null && wages.Any())
                {
                    foreach (var wage in wages)
                    {
                        wage.MinTransaction = 2000;
                        wage.MaxTransaction = 25000;
                        // Each save result is accumulated, so a single failure keeps the flag
                        // unset and the next run retries the rows that still match.
                        ret.AddReturnedValue(await wage.SaveAsync(EnSystem.WareHouse, saveWholesale: true));
                    }
                }

                // When no wage matched, ret holds no error and the flag is saved anyway.
                if (!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// The flag is saved as soon as the resend finishes, without inspecting any result. Only an
        /// exception prevents it from being saved.
        /// </summary>
        private async Task ResendTafsilToServerAsync(string contextGuid)
        {
            string key = "ResendTafsilToServer";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                await CLSRSendData.ReSendTafsilAsync(contextGuid.GetSqlConnectionString());

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// نقش‌های پیش فرض مشتریان (سراسری، داروخانه، لبنیات و...) در صورتی که وجود نداشته باشند در حافظه می‌نشیند
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <returns></returns>
        private async Task InsertCustomerRolesAsync(string contextGuid)
        {
            // The finally block also runs on the early return below. At that point res has no
            // error, so an already-completed step signals true.
            string key = "InsertCustomerRoles";
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                // The built-in list of default customer roles for this context, which is saved in
                // a single batch.
                var roles = SharedAccEntityFramworkPersistence.Fendador.DefaultCustomerRoles.ListDefaultData(contextGuid);

                res.AddReturnedValue(await CustomerRoleBusiness.SaveRangeAsync(EnSystem.WareHouse, CancellationToken.None, roles, false));

                // The flag is stored only when the batch save reported no error.
                if (!res.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
                // The exception is recorded in res so the finally block reports false to anyone
                // awaiting _insertRoleTask.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // تموم شد، event بزن
                _insertRoleTask.TrySetResult(!res.HasError);
            }
        }

        /// <summary>
        /// When no local setting record exists yet, the flag is stored without updating any prices.
        /// Otherwise regular prices are updated with the Sell8 price level, and the flag is stored
        /// only if that update reported no error.
        /// </summary>
        private async Task UpdateRegularPriceAsync(string contextGuid, CancellationToken token)
        {
            string key = "UpdateRegularPrice";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                if (await LocalSettingBusiness.GetSettingAsync(contextGuid) == null)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), canDelete: true, retryCount: 10);
                else
                {
                    var ret = await clsAdvanced.UpdateRegularPriceAsync(contextGuid, ParentDefaults.PriceLevel.Sell8);

                    if (!ret.HasError)
                        await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), canDelete: true, retryCount: 10);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Sets Version to 1 on every Acc_Tafsil row whose Version is zero or negative, then
        /// resends the tafsil records. The update is repeatable, because rows already at 1 no
        /// longer match if an exception makes the step run again.
        /// </summary>
        private async Task UpdateAndResendTafsilToServerAsync(string contextGuid)
        {
            string key = "UpdateAndResendTafsilToServer";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                // This connection serves only the UPDATE. It is closed before the resend, which
                // receives the connection string and handles its own connection.
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("update Acc_Tafsil set Version=1 where Version<=0", cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        await CLSRSendData.ReSendTafsilAsync(contextGuid.GetSqlConnectionString());
                        // Reached only after both the update and the resend complete without
                        // throwing.
                        await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Links local product units that have no tax unit to the server's tax units by exact name.
        /// For example, a local unit with no TaxUnitGuid and a server unit carrying the same Name
        /// receives that unit's Guid. Units with no match are left unchanged.
        /// </summary>
        private async Task GetAllTaxUnitsFromServerAsync(string contextGuid)
        {
            string key = "GetAllTaxUnitsFromServer2";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                var data = await TaxServiceSetting.GetAllUnitAsync(contextGuid);

                // A null or empty server list returns without saving the flag, so the step is
                // tried again on a later call.
                if (!(data?.Any() == true))
                    return;

                var res = new ReturnedSaveFuncInfo();
                var products = await PrdVahedBusiness.GetAllAsync(contextGuid, isMass: true);
                // A null TaxUnitGuid counts as Guid.Empty, so units that already have a link are
                // never overwritten.
                products = products?.Where(q => (q.TaxUnitGuid ?? Guid.Empty) == Guid.Empty);

                if (products != null && products.Any())
                {
                    foreach (var item in products)
                    {
                        // Uses an ordinal, case-sensitive string match. When server names are
                        // duplicated, the first server entry wins.
                        var unit = data.FirstOrDefault(q => q.Name == item.Name);


                        if (unit != null)
                        {
                            item.TaxUnitGuid = unit.Guid;
                            res.AddReturnedValue(await item.SaveAsync());
                        }
                    }
                }

                // The flag is saved even when no local unit needed or found a match.
                if (!res.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Runs the UpdateWages SQL script, then makes sure two RetailSales Kartkhan wages exist: a
        /// Percent row with range 0–6000000 and value 1200, and an Amount row with MinTransaction
        /// 6000000, MaxTransaction 0 and value 0.0002.
        /// </summary>
        private async Task UpdateWage2Async(string contextGuid)
        {
            string key = "UpdateWage4";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                var ret = new ReturnedSaveFuncInfo();

                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(Resources.UpdateWages, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();

                        if (ret.HasError)
                            return;

                        // These wages are read after the script has run, so the existence checks
                        // below see its changes.
                        var receptionWages = await WageBusiness.GetAllAsync(contextGuid, new WageFilter { MasterType = EnKhazaneMaster.RetailSales });

                        // Every compared field must match exactly. An existing row that differs in
                        // any of them does not count, and a new row is added next to it.
                        if (receptionWages?.FirstOrDefault(q => q.MinTransaction == 0 && q.MaxTransaction == 6000000 &&
                                    q.PriceOrPercent == 1200 && q.CalculationMethod == EnWageCalculationMethod.Percent) == null)
                        {
                            var wage = new WageBusiness(contextGuid)
                            {
                                CalculationMethod = EnWageCalculationMethod.Percent,
                                Guid = Guid.NewGuid(),
                                MasterType = EnKhazaneMaster.RetailSales,
                                MaxTransaction = 6000000,
                                MinTransaction = 0,
                                Modified = DateTime.Now,
                                Name = "کارتخوان",
                                PriceOrPercent = 1200,
                                Status = true,
                                Type = EnWageType.Kartkhan,
                            };

                            // Saved with saveWholesale false, whereas UpdateWageAsync saves with
                            // true.
                            ret.AddReturnedValue(await wage.SaveAsync(EnSystem.WareHouse, saveWholesale: false));
                        }

                        // The decimal literal 0.0002m is compared exactly, so a stored value that
                        // differs only in the last digit does not match.
                        if (receptionWages?.FirstOrDefault(q => q.MinTransaction == 6000000 && q.MaxTransaction == 0 &&
                                q.PriceOrPercent == 0.0002m && q.CalculationMethod == EnWageCalculationMethod.Amount) == null)
                        {
                            var wage = new WageBusiness(contextGuid)
                            {
                                CalculationMethod = EnWageCalculationMethod.Amount,
                                Guid = Guid.NewGuid(),
                                MasterType = EnKhazaneMaster.RetailSales,
                                MaxTransaction = 0,
                                MinTransaction = 6000000,
                                Modified = DateTime.Now,
                                Name = "کارتخوان",
                                PriceOrPercent = 0.0002m,
                                Status = true,
                                Type = EnWageType.Kartkhan,
                            };

                            ret.AddReturnedValue(await wage.SaveAsync(EnSystem.WareHouse, saveWholesale: false));
                        }

                        // The flag is stored only when any inserts reported no error, so a failed
                        // insert is retried next run while the existence checks prevent
                        // duplicates.
                        if (!ret.HasError)
                            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// درج موقت اطلاعات پیش فرض
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <returns></returns>
        private async Task InsertDefultsAsync(string contextGuid)
        {
            try
            {
                string key = "InsertDefults";
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                // Only Hesabs is enabled in the transfer options, and saveDuplicate false is
                // passed to the defaults insert.
                var ret = await JallaLio.Fendador.AddDefaults.InsertDefaultDataAsync(EnSystem.Accounting, ENSource.API, contextGuid, new TransferDefault(saveDuplicate: false)
                {
                    Hesabs = true,
                });

                if (!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Gives a kilogram-type product unit a fixed tax unit Guid when it has none. If no unit is
        /// found under any of the three names, ret has no error, the flag is saved, and the lookup
        /// is not repeated.
        /// </summary>
        private async Task UpdateTaxUnit2Async(string contextGuid)
        {
            try
            {
                var ret = new ReturnedSaveFuncInfo();
                string key = "UpdateTaxUnit2";
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                // Three spellings are tried in order, and the first one found is used.
                var unitBussines = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلو گرم");

                if (unitBussines is null)
                    unitBussines = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلوگرم");

                if (unitBussines is null)
                    unitBussines = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلو");

                if (unitBussines != null)
                {
                    // An existing tax unit link is left untouched, and the flag is still saved.
                    if ((unitBussines.TaxUnitGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        // Parses a fixed Guid constant.
                        unitBussines.TaxUnitGuid = Guid.Parse("41217637-936C-4986-BCD6-46A565CFA408");
                        ret.AddReturnedValue(await unitBussines.SaveAsync());
                    }
                }

                if (!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }

        /// <summary>
        /// Works like ResendTafsilToServerAsync for moein records. The flag is saved after the
        /// resend completes, and only an exception leaves it unset.
        /// </summary>
        private async Task ResendMoeinsToServerAsync(string contextGuid)
        {
            string key = "ResendMoeinsToServer";

            try
            {
                var storageAlreadySaved = await LocalSettingBusiness.GetAsync(contextGuid, key);

                if (storageAlreadySaved != null && ParseToBoolean(storageAlreadySaved, false))
                    return;

                await CLSRSendData.ReSendMoeinAsync(contextGuid.GetSqlConnectionString());

                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }
    }
}
