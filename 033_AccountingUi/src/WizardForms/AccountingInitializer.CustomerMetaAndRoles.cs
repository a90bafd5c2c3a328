/*
 * Runs two one-time data migrations for an accounting context, each guarded by a boolean local
 * setting that is written only after a run with no errors. The meta migration gathers four
 * account-number metadata values per customer into one JSON list entry and removes the old keys.
 * The role migration reads the distinct default price types used by customers and passes the
 * nonzero ones to the role business layer. It waits on _insertRoleTask before working and
 * completes _updateRoleTask, if set, with its outcome on every path.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {
        /// <summary>
        /// Moves each listed customer's four separate account-number metadata values into a single
        /// Hesabdari_Information entry holding a JSON list of CustomerBankInfo.
        /// </summary>
        public static async Task UpdateCustomerMetaAsync(string contextGuid)
        {
            try
            {
                string registered = await LocalSettingBusiness.GetAsync(contextGuid,
                    "UpdateCustomerMeta");
                // A missing setting, or a value that does not parse as true (the parse defaults to
                // false), means the migration still has to run.
                if (registered == null || !Utilities.ParseToBoolean(registered, false))
                {
                    ReturnedSaveFuncInfo returnedInfo = new();
                    // A null or empty list skips the loop, and the flag is still saved below
                    // because nothing has recorded an error.
                    List<Guid> cusIdList = await MetaDataBusiness.GetGuidListForFixAsync(contextGuid);
                    if (cusIdList != null && cusIdList.Any())
                    {
                        foreach (Guid cusId in cusIdList)
                        {
                            CusBusiness customer = await CusBusiness.GetAsync(contextGuid, EnSystem.Hesabdari, cusId);
                            // Customers that cannot be loaded are skipped without recording
                            // anything.
                            if (customer != null)
                            {
                                IEnumerable<CustomerMetaDataBusiness> meta = await customer.GetMetaDataListAsync();
                                if (meta != null && meta.Any())
                                {
                                    // FirstOrDefault takes the first entry if a customer has the same key twice.
                                    // Such a customer does not stop the loop.
                                    CustomerMetaDataBusiness met1 = meta.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabeArzeshEzafhPasAnaz);
                                    CustomerMetaDataBusiness met2 = meta.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabeArzeshEzafeForoush);
                                    CustomerMetaDataBusiness met3 = meta.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabeArzeshEzhafePasKhrid);
                                    CustomerMetaDataBusiness met4 = meta.FirstOrDefault(q => q.MetaKey == CustomerMetaKey.HesabeMaliyatKhordFoorosh);
                                    List<CustomerBankInfo> listBank = new();
                                    // Only non-empty values become entries, kept in met1..met4
                                    // order; for example, if only met2 and met4 have values, the
                                    // list holds two entries with those two numbers.
                                    if (!string.IsNullOrEmpty(met1?.Value))
                                    {
                                        listBank.Add(new CustomerBankInfo()
                                        {
                                            HesabNumber = met1.Value,
                                        });
                                    }
                                    if (!string.IsNullOrEmpty(met2?.Value))
                                    {
                                        listBank.Add(new CustomerBankInfo()
                                        {
                                            HesabNumber = met2.Value,
                                        });
                                    }
                                    if (!string.IsNullOrEmpty(met3?.Value))
                                    {
                                        listBank.Add(new CustomerBankInfo()
                                        {
                                            HesabNumber = met3.Value,
                                        });
                                    }
                                    if (!string.IsNullOrEmpty(met4?.Value))
                                    {
                                        listBank.Add(new CustomerBankInfo()
                                        {
                                            HesabNumber = met4.Value,
                                        });
                                    }
                                    // The list is never null here; a customer with none of the
                                    // four values is left unchanged and not saved, so a customer
                                    // whose old keys are already gone is not written again on a
                                    // rerun.
                                    if (listBank != null && listBank.Any())
                                    {
                                        // The new entry and the four removals are made on the
                                        // in-memory customer and take effect together through the
                                        // single SaveAsync below.
                                        customer.AddDet(CustomerMetaKey.Hesabdari_Information, listBank.ToStringJson(),
                                            EnDataType.List_BankCustomerInfo);
                                        customer.RemoveDet(CustomerMetaKey.HesabeArzeshEzafhPasAnaz);
                                        customer.RemoveDet(CustomerMetaKey.HesabeArzeshEzafeForoush);
                                        customer.RemoveDet(CustomerMetaKey.HesabeArzeshEzhafePasKhrid);
                                        customer.RemoveDet(CustomerMetaKey.HesabeMaliyatKhordFoorosh);

                                        customer.ServerStatus = ServerStatusForClient.Deactive;
                                        ReturnedSaveFuncInfo returned = await customer.SaveAsync(EnSystem.Hesabdari,
                                            true, false, 0, true, Priority.BackgroundMinus, true, "", "",
                                            60000, false, null, 10, "");
                                        // Each save result is merged at Warning level; any error
                                        // it carries blocks the flag below, so the next call runs
                                        // the whole migration again.
                                        returnedInfo.AddReturnedValue(returned, ReturnedState.Warning);
                                    }
                                }
                            }
                        }
                    }
                    if (!returnedInfo.HasError)
                        await LocalSettingBusiness.SaveAsync(contextGuid,
                            "UpdateCustomerMeta", true.ToString());
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and because the flag was not saved the
                // migration is retried on the next call.
                Log.Error(ex, "");
            }
        }

        #region CusRole

        /// <summary>
        /// Re-encodes customer roles for every nonzero default price type found in Acc_Customer,
        /// once per context, after the role insert step has reported its result.
        /// </summary>
        public static async Task UpdateCustomerRolesAsync(string contextGuid)
        {
            // Created outside the try so the finally block can report the outcome even after an
            // exception.
            ReturnedSaveFuncInfo returnedInfo = new();
            try
            {
                string registered = await LocalSettingBusiness.GetAsync(contextGuid,
                    "UpdateCustomerRoles");
                if (registered == null || !Utilities.ParseToBoolean(registered, false))
                {
                    // Blocks until _insertRoleTask completes; only a true result lets the
                    // migration continue.
                    bool error = await _insertRoleTask.Task;
                    if (!error)
                    {
                        // Recording this error keeps the flag unset and makes the finally block
                        // report false.
                        returnedInfo.AddErrorTokenIsCancelled("", $"ابتدا {nameof(InsertCustomerRoles)} اجرا شود.");
                    }
                    else
                    {
                        List<EnPriceType> rolesToSetNewEncoding = new();

                        using (SqlConnection connection = new(contextGuid.GetSqlConnectionString()))
                        {
                            await connection.OpenAsync();
                            using (SqlCommand command = new("select distinct DefPrice from Acc_Customer", connection))
                            {
                                SqlDataReader reader = await command.ExecuteReaderAsync();
                                while (await reader.ReadAsync())
                                {
                                    // Each distinct DefPrice value is read as a short and cast to
                                    // EnPriceType.
                                    rolesToSetNewEncoding.Add((EnPriceType)(short)reader[0]);
                                }
                                connection.Close();
                            }
                        }
                        // Zero price types are dropped; for example, distinct values {0, 2, 5}
                        // leave {2, 5}.
                        rolesToSetNewEncoding = rolesToSetNewEncoding?.Where(q => (int)q != 0)?.ToList();

                        ReturnedSaveFuncInfo returned = await CustomerRoleBusiness.FixDataAsync(contextGuid, rolesToSetNewEncoding,
                                EnSystem.Hesabdari);
                        returnedInfo.AddReturnedValue(returned, ReturnedState.Warning);

                        if (!returnedInfo.HasError)
                        {
                            await LocalSettingBusiness.SaveAsync(contextGuid,
                                "UpdateCustomerRoles", true.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is also recorded so that the finally block reports failure.
                returnedInfo.AddReturnedValue(ex, "");
            }
            finally
            {
                // When the setting already shows the migration as done, returnedInfo has no error,
                // so waiters receive true.
                _updateRoleTask?.TrySetResult(!returnedInfo.HasError);
            }
        }

        #endregion
    }
}
