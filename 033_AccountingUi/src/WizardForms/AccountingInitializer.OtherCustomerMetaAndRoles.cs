/*
 * Runs two one-time data updates for one context, each guarded by a boolean local setting read at
 * the start and written only after success. UpdateCustomerMetaAsync collects up to four separate
 * HesabBankNumber meta entries per customer into one CustomerBankInfoJson list entry and saves
 * each changed customer. UpdateCustomerRolesAsync reads the distinct DefPrice values straight from
 * Acc_Customer and passes the non-default ones to CustomerRoleBusiness.FixDataAsync. Both catch
 * and log every exception, so a failed step leaves its flag unset and runs again on the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Json;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Settings.Accounting;
using EntityCache.Business.Settings.Global;
using EntityCache.Business.LocalDbService;
using AccountingDal.Interfaces;
using AccountingDal.Entities.Acc.Sanad;
using AccountingDal.Entities.Global;
using AccountingUi.Accounting;
using JallaLio;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using AccountingDal.Settings;
using Serilog;
using Microsoft.Extensions.DependencyInjection;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {
        /// <summary>
        /// Converts each listed customer's separate bank number entries into a single JSON list
        /// entry, skipping the work once the flag for this context is true.
        /// </summary>
        private async Task UpdateCustomerMetaAsync(string contextGuid)
        {
            const string localSettingKey = "UpdateCustomerMeta";
            try
            {
                // A missing setting yields null and so counts as not done, which makes the first
                // call do the work.
                var isDone = (await LocalSettingBusiness.GetAsync(contextGuid, localSettingKey))?.ParseToBoolean() ?? false;
                if (isDone)
                    return;
                // Gathers the result of every customer save. A single failed save keeps the flag
                // unset, so the whole step repeats next time.
                var res = new ReturnedSaveFuncInfo();
                List<Guid>? guidList = await MetaDataBusiness.GetGuidListForFixAsync(contextGuid);
                if (guidList != null && guidList.Any())
                {
                    foreach (var guid in guidList)
                    {
                        // A customer that cannot be loaded gives null and is skipped without
                        // error.
                        var fixableCus = await CusBusiness.GetAsync(contextGuid, EnSystem.Acc, guid);
                        var metaDataBusinessList = fixableCus == null ? null : await fixableCus.GetMetaDataListAsync();
                        if (metaDataBusinessList != null && metaDataBusinessList.Any())
                        {
                            // FirstOrDefault takes the first entry if a customer holds two
                            // entries under the same key, so such a customer does not stop the step.
                            var hesabBankMetaData = metaDataBusinessList.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabBankNumber1);
                            var hesabBankMetaData2 = metaDataBusinessList.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabBankNumber2);
                            var hesabBankMetaData3 = metaDataBusinessList.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabBankNumber3);
                            var hesabBankMetaData4 = metaDataBusinessList.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabBankNumber4);
                            // Numbers keep the order 1 to 4, and empty or missing values are
                            // dropped. For example, values "A", "", "C" and no fourth entry give a
                            // two-item list, A then C.
                            var customerBankInfoList = new List<CustomerBankInfo>();
                            if (!string.IsNullOrEmpty(hesabBankMetaData?.Value))
                            {
                                customerBankInfoList.Add(new CustomerBankInfo()
                                {
                                    HesabNumber = hesabBankMetaData.Value
                                });
                            }
                            if (!string.IsNullOrEmpty(hesabBankMetaData2?.Value))
                            {
                                customerBankInfoList.Add(new CustomerBankInfo()
                                {
                                    HesabNumber = hesabBankMetaData2.Value
                                });
                            }
                            if (!string.IsNullOrEmpty(hesabBankMetaData3?.Value))
                            {
                                customerBankInfoList.Add(new CustomerBankInfo()
                                {
                                    HesabNumber = hesabBankMetaData3.Value
                                });
                            }
                            if (!string.IsNullOrEmpty(hesabBankMetaData4?.Value))
                            {
                                customerBankInfoList.Add(new CustomerBankInfo()
                                {
                                    HesabNumber = hesabBankMetaData4.Value
                                });
                            }

                            // A customer whose four entries are all empty keeps them unchanged and
                            // is not saved.
                            if (customerBankInfoList != null && customerBankInfoList.Any())
                            {
                                fixableCus.AddDet(CustomerMetaKey.CustomerBankInfoJson, customerBankInfoList.ToStringJson(), EnDataType.List);
                                fixableCus.RemoveDet(CustomerMetaKey.HesabBankNumber1);
                                fixableCus.RemoveDet(CustomerMetaKey.HesabBankNumber2);
                                fixableCus.RemoveDet(CustomerMetaKey.HesabBankNumber3);
                                fixableCus.RemoveDet(CustomerMetaKey.HesabBankNumber4);
                                // Set before SaveAsync so the saved record carries the Dirty
                                // status.
                                fixableCus.ServerStatus = ServerStatusForClient.Dirty;
                                res.AddReturnedValue(await fixableCus.SaveAsync(), ReturnedState.SaveFunc, "UpdateCustomerMetaAsync");
                            }
                        }
                    }
                }
                // When no customer needed changes, res holds no results and the flag is still
                // saved.
                if (!res.HasError)
                {
                    // Mark as done using LocalSetting
                    await LocalSettingBusiness.SaveAsync(contextGuid, localSettingKey,
                        true.ToString());

                }
            }
            catch (Exception ex)
            {
                // The flag is not written here, so the step is tried again on the next call.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Fixes customer roles from the set of default price types actually used by customers,
        /// once per context.
        /// </summary>
        private async Task UpdateCustomerRolesAsync(string contextGuid)
        {
            const string localSettingKey = "UpdateCustomerRoles";
            try
            {
                var isDone = (await LocalSettingBusiness.GetAsync(contextGuid, localSettingKey))?.ParseToBoolean() ?? false;
                if (isDone)
                    return;
                List<EnPriceType> priceTypeList = new();

                // Execute DISTINCT query
                using var connection = new SqlConnection(contextGuid.GetSqlConnectionString());
                // Reads the table directly through ADO.NET on a connection built from the context
                // GUID.
                using var command = new SqlCommand("select distinct DefPrice from Acc_Customer", connection);
                await connection.OpenAsync();

                var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // The column value is unboxed as short before the enum cast, so a NULL or a
                    // non-smallint column throws and lands in the catch below.
                    priceTypeList.Add((EnPriceType)(short)reader[0]);
                }

                connection.Close();
                // Removes the enum's zero value. For example, read values 0, 1 and 3 become 1 and
                // 3.
                priceTypeList = priceTypeList?.Where(q => q != default).ToList();
                // The flag is saved only when FixDataAsync reports no error, so the step otherwise
                // repeats on the next call.
                if (!(await CustomerRoleBusiness.FixDataAsync(contextGuid, priceTypeList)).HasError)
                {
                    // Mark as done using LocalSetting
                    await LocalSettingBusiness.SaveAsync(contextGuid, localSettingKey,
                        true.ToString());
                }
            }
            catch (Exception ex)
            {
                // As in the meta update, the error is only logged and the step reruns next time.
                Log.Error(ex, "");
            }
        }
    }
}
