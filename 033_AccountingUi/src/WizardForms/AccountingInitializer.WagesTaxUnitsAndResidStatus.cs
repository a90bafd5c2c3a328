/*
 * Runs one-time data migration steps for the accounting initializer. Each step is guarded by a
 * boolean flag that LocalSettingBusiness stores under a step-specific key for the given context
 * GUID. Every step first reads its flag and returns at once when the flag parses as true.
 * Otherwise it does its work: adjusting wage rows, resending records to the server, seeding roles
 * and defaults, linking product units to tax units, or wiring document status transitions. Most
 * steps write the flag only when their collected save results report no error, while the three
 * resend steps write it as soon as the awaited call finishes. Exceptions are logged through
 * Serilog and swallowed, so a failed step leaves its flag unset and runs again on the next call.
 */
using AccountingDal;
using AccountingDal.Interfaces;
using AccountingUi.Advanced;
using AccountingUi.Assistance.Tax;
using EntityCache.Business;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.Filters.Khazane;
using SharedAccEntityFramworkPersistence.Fendador;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Fendador;

namespace AccountingUi.WizardForms
{

    public partial class AccountingInitializer : IMaliYear
    {
        /// <summary>
        /// Widens pay-type wages whose range is exactly 200 to 2500; for example, a row with Min
        /// 200 and Max 2500 becomes Min 2000 and Max 25000, while a row with Min 200 and Max 3000
        /// is left untouched.
        /// </summary>
        private async Task UpdateWageAsync(string contextGuid)
        {
            var key = "UpdateWage";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                // A missing setting gives null, which GetValueOrDefault turns into false, so the
                // step runs; only a stored value that parses as true skips it.
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                // Gathers every row's save result so that a single HasError check at the end
                // covers them all; with no matching rows it stays error-free and the flag is still
                // written.
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                var wages = await WageBusiness.GetAllAsync(contextGuid, new WageFilter() { WageType = EnWageType.Pay });
                // Matching both bounds exactly means a row is changed at most once: after the
                // update it holds 2000 and 25000 and no longer passes this filter.
                wages = wages?.Where(q => q.MinTransaction == 200 && q.MaxTransaction == 2500);
                if (wages != null && wages.Any())
                {
                    foreach (var item in wages)
                    {
                        item.MinTransaction = 2000;
                        item.MaxTransaction = 25000;
                        ret.AddReturnedValue(await item.SaveAsync(EnSystem.Khazane, default, true));
                    }
                }

                if (!ret.HasError)
                {
                    // Written only when every row saved; after a partial failure the step repeats,
                    // but rows already saved no longer match the filter and are not changed again.
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());

                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller continues and the unset flag makes
                // this step retry next time.
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Resends detail records from this context's database; the flag is saved right after the
        /// awaited call with no result check, so only an exception keeps the step pending.
        /// </summary>
        private async Task ResendTafsilToServerAsync(string contextGuid)
        {
            var key = "ResendTafsilToServer";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;

                await AccountingDal.Web.CLSRSendData.ReSendTafsilAsync(contextGuid.GetSqlConnectionString());
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Seeds the default customer role list for the context with one range save rather than
        /// saving per item.
        /// </summary>
        private async Task InsertCustomerRolesAsync(string contextGuid)
        {
            var key = "InsertCustomerRoles";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                var customerRoles = DefaultCustomerRoles.ListDefaultData(contextGuid);
                // The flag depends on the single result of the range save, so any failure in it
                // leaves the whole step to run again.
                if (!(await CustomerRoleBusiness.SaveRangeAsync(EnSystem.Khazane, default, customerRoles)).HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }

        /// <summary>
        /// Recalculates regular prices once per context.
        /// </summary>
        private async Task UpdateRegularPriceAsync(string contextGuid,CancellationToken token)
        {
            var key = "UpdateRegularPrice";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                // When the context has no settings record, the step is marked done without
                // recalculating anything, so it will not run even if settings appear later.
                if ((await LocalSettingBusiness.GetSettingAsync(contextGuid)) == null)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    return;
                }
                // Recomputes prices of the Regular type through clsAdvanced; the flag is set only
                // when that call reports no error.
                var ret = await clsAdvanced.UpdateRegularPriceAsync(contextGuid, EnPriceType.Regular);
                if (!ret.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Raises every Acc_Tafsil row with a Version of zero or below to 1, then resends detail
        /// records; for example, rows at 0 or -3 become 1 while a row at 2 keeps 2.
        /// </summary>
        private async Task UpdateAndResendTafsilToServerAsync(string contextGuid)
        {
            var key = "UpdateAndResendTafsilToServer";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;

                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("update Acc_Tafsil set Version=1 where Version<=0", cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    // The connection is closed before the resend, which is given the connection
                    // string rather than this connection.
                    cn.Close();
                    await AccountingDal.Web.CLSRSendData.ReSendTafsilAsync(contextGuid.GetSqlConnectionString());
                    // If the UPDATE succeeded but the resend throws, the flag stays unset and the
                    // UPDATE reruns next time; it is harmless then because rows already at 1 no
                    // longer match.
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), true);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Copies tax unit Guids fetched through TaxUnitSetting onto local product units whose Name
        /// matches exactly.
        /// </summary>
        private async Task GetAllTaxUnitsFromServerAsync(string contextGuid)
        {
            // The flag is keyed by this exact string, so changing it makes the step run again on
            // databases where a different key was already set.
            var key = "GetAllTaxUnitsFromServer1";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                var data = await TaxUnitSetting.GetAllAsync(contextGuid);
                // A null or empty result returns without writing the flag, so the step keeps
                // retrying until data is available.
                if (!(data?.Any()).GetValueOrDefault())
                {
                    return;
                }
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                var prdVaheds = await PrdVahedBusiness.GetAllAsync(contextGuid, true);
                if (prdVaheds != null && prdVaheds.Any())
                {
                    foreach (var item in prdVaheds)
                    {
                        // Uses exact string equality and takes the first entry with that name;
                        // units with no match are neither changed nor saved.
                        var webValue = data.FirstOrDefault(q => q.Name == item.Name);
                        if (webValue != null)
                        {
                            item.TaxUnitGuid = webValue.Guid;
                            res.AddReturnedValue(await item.SaveAsync(default));
                        }
                    }
                }
                if (!res.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }

        /// <summary>
        /// Runs the UpdateWages SQL resource, then makes sure two fixed-name wage rows exist for
        /// the pas master type: a Percent row covering 0 to 6000000 with value 1200, and a
        /// Perthousand row starting at 6000000 with MaxTransaction 0 and value 0.0002.
        /// </summary>
        private async Task UpdateWage2Async(string contextGuid)
        {
            // Because the flag key is this literal, editing it makes the step rerun on every
            // database, including re-executing the SQL resource.
            var key = "UpdateWage4";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateWages, cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();

                    if (ret.HasError) return;
                    // Loaded after the SQL script has run, so the existence checks below see any
                    // rows the script inserted or changed.
                    var receptionWages = await WageBusiness.GetAllAsync(contextGuid, new WageFilter() { MasterType = EnKhazaneMaster.pas });
                    // A row counts as present only when all four fields match exactly; a similar
                    // row that differs in any field does not prevent a new row from being added
                    // beside it.
                    if (receptionWages?.FirstOrDefault(q => q.MinTransaction == 0
                     && q.MaxTransaction == 6000000 && q.PriceOrPercent == 1200 && q.CalculationMethod == EnWageCalculationMethod.Percent) == null)
                    {
                        WageBusiness wage = new WageBusiness(contextGuid)
                        {
                            CalculationMethod = EnWageCalculationMethod.Percent,
                            Guid = Guid.NewGuid(),
                            MasterType = EnKhazaneMaster.pas,
                            MaxTransaction = 6000000,
                            MinTransaction = 0,
                            Modified = DateTime.Now,
                            Name = "کارتخوان",
                            PriceOrPercent = 1200,
                            Status = true,
                            Type = EnWageType.Other
                        };
                        // Each inserted row gets a fresh Guid, and the save result joins ret so
                        // that the flag reflects both inserts.
                        ret.AddReturnedValue(await wage.SaveAsync(EnSystem.Khazane, default, false));
                    }
                    if (receptionWages?.FirstOrDefault(q => q.MinTransaction == 6000000
                        && q.MaxTransaction == 0 && q.PriceOrPercent == 0.0002m && q.CalculationMethod == EnWageCalculationMethod.Perthousand) == null)
                    {
                        WageBusiness wage = new WageBusiness(contextGuid)
                        {
                            CalculationMethod = EnWageCalculationMethod.Perthousand,
                            Guid = Guid.NewGuid(),
                            MasterType = EnKhazaneMaster.pas,
                            MaxTransaction = 0,
                            MinTransaction = 6000000,
                            Modified = DateTime.Now,
                            Name = "کارتخوان",
                            PriceOrPercent = 0.0002m,
                            Status = true,
                            Type = EnWageType.Other
                        };
                        ret.AddReturnedValue(await wage.SaveAsync(EnSystem.Khazane, default, false));
                    }

                    // If either insert fails, the flag stays unset; on the rerun the SQL script
                    // executes again and only the row still missing is inserted.
                    if (!ret.HasError)
                    {
                        await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Inserts default accounting data from the InitialData source, with only the Hesabs part
        /// of the transfer switched on.
        /// </summary>
        private async Task InsertDefultsAsync(string contextGuid)
        {
            try
            {
                string key = "InsertDefults";
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                if (!(await AddDefaults.InsertDefaultDataAsync(EnSystem.Accounting, ENSource.InitialData, contextGuid,
                    new TransferDefault(false) { Hesabs = true })).HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Gives the first product unit found under one of three fixed names a fixed tax unit Guid
        /// when it has none yet.
        /// </summary>
        private async Task UpdateTaxUnit2Async(string contextGuid)
        {
            try
            {
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                string key = "UpdateTaxUnit2";

                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                // Each later lookup runs only when the earlier names found nothing, so the first
                // name takes priority.
                var webValue = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلو گرم");
                if (webValue == null)
                {
                    webValue = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلوگرم");
                }
                if (webValue == null)
                {
                    webValue = await PrdVahedBusiness.GetByNameAsync(contextGuid, "کیلو");
                }
                if (webValue != null)
                {
                    // Both a null and an empty TaxUnitGuid count as unset; an existing value is
                    // never overwritten.
                    if ((webValue.TaxUnitGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        webValue.TaxUnitGuid = Guid.Parse("41217637-936C-4986-BCD6-46A565CFA408");
                        res.AddReturnedValue(await webValue.SaveAsync(default));
                    }
                }
                // When no unit matched, or the unit already had a tax unit, res holds nothing, so
                // the flag is still written.
                if (!res.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }


        /// <summary>
        /// Resends ledger records the same way the detail resend does; the flag is saved
        /// unconditionally once the awaited call returns without throwing.
        /// </summary>
        private async Task ResendMoeinsToServerAsync(string contextGuid)
        {
            var key = "ResendMoeinsToServer";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;

                await AccountingDal.Web.CLSRSendData.ReSendMoeinAsync(contextGuid.GetSqlConnectionString());
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Wires three statuses of the SanadRecive document, found by fixed names, into transitions
        /// stored as Id lists in NextNodes: the first status points to the other two, and each of
        /// those points back to the first.
        /// </summary>
        private async Task UpdateResidStatusAsync(string contextGuid)
        {
            var key = "UpdateResidStatus";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                var statuss = await SanadStatusReportBusiness.GetAllAsync(contextGuid, Document.SanadRecive, true);
                if (statuss != null && statuss.Any())
                {
                    // The null-conditional operators are redundant here because the enclosing
                    // check already rules out null, and FirstOrDefault leaves any status it does
                    // not find as null.
                    var inProcess = statuss?.FirstOrDefault(q => q.Name == "در جریان");
                    var deleted = statuss?.FirstOrDefault(q => q.Name == "باطل شده");
                    var completed = statuss?.FirstOrDefault(q => q.Name == "تکمیل شده");
                    if (inProcess != null)
                    {
                        // Missing MetaData or NextNodes objects are created first so that the Add
                        // calls below cannot hit null.
                        if (inProcess.MetaData == null)
                        {
                            inProcess.MetaData = new SanadStatusReportMetaData();
                        }
                        if (inProcess.MetaData.NextNodes == null)
                        {
                            inProcess.MetaData.NextNodes = new List<int>();
                        }
                        // The first status is changed and saved only when both target statuses
                        // exist; with one missing, its list is left without the new links.
                        if (deleted != null && completed != null)
                        {
                            // Ids are appended without checking for existing entries; the flag is
                            // what stops a later run from appending the same Ids again.
                            inProcess.MetaData.NextNodes.Add(deleted.Id);
                            inProcess.MetaData.NextNodes.Add(completed.Id);
                            res.AddReturnedValue(await inProcess.SaveAsync(EnSystem.Accounting));
                        }
                    }
                    if (deleted != null)
                    {
                        if (deleted.MetaData == null)
                        {
                            deleted.MetaData = new SanadStatusReportMetaData();
                        }
                        if (deleted.MetaData.NextNodes == null)
                        {
                            deleted.MetaData.NextNodes = new List<int>();
                        }
                        // The back-link is added and saved only when the first status exists, so a
                        // lone status found without it gets empty metadata created in memory that
                        // is never saved.
                        if (inProcess != null)
                        {
                            deleted.MetaData.NextNodes.Add(inProcess.Id);
                            res.AddReturnedValue(await deleted.SaveAsync(EnSystem.Accounting));
                        }
                    }
                    if (completed != null)
                    {
                        if (completed.MetaData == null)
                        {
                            completed.MetaData = new SanadStatusReportMetaData();
                        }
                        if (completed.MetaData.NextNodes == null)
                        {
                            completed.MetaData.NextNodes = new List<int>();
                        }
                        if (inProcess != null)
                        {
                            completed.MetaData.NextNodes.Add(inProcess.Id);
                            res.AddReturnedValue(await completed.SaveAsync(EnSystem.Accounting));
                        }
                    }
                }

                // Statuses not found are skipped, yet the flag is still written, so a status added
                // under one of these names later is not wired by this step.
                if (!res.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
        /// <summary>
        /// Delegates to OrderBusiness.UpdateSanadAffectiveAsync with true and writes the flag only
        /// when that call reports no error.
        /// </summary>
        private async Task UpdateOrderSanadAffectiveAsync(string contextGuid)
        {
            string key = "UpdateOrderSanadAffective";
            try
            {
                var val = await LocalSettingBusiness.GetAsync(contextGuid, key);
                if ((val?.ParseToBoolean(false)).GetValueOrDefault()) return;
                if (!(await OrderBusiness.UpdateSanadAffectiveAsync(contextGuid, true)).HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex);
            }
        }
    }
}
