/*
 * One-time data repairs and server re-syncs for a single context database. Each routine reads a
 * boolean local setting under its own key and returns at once if it is already true. Otherwise it
 * does its work and then stores true, so a successful run is not repeated. Exceptions are logged
 * and swallowed, which leaves the flag unset so the routine runs again on a later start. Two
 * routines wait on task sources: FixNotes2Async waits for the result that FixNotesAsync posts to
 * _noteTax, and the sanad status resend waits for _sanadStatusReportFinalTask to complete.
 */
using AccountingDal;
using AccountingDal.Interfaces;
using AccountingDal.Web;
using AccountingUi.Advanced.Tax;
using AccountingUi.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Global;
using EntityCache.Business.Report;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Softgroup.NetCalculator;
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;

namespace AccountingUi.WizardForms;

public partial class AccountingInitializer : IMaliYear
{
    private async Task FixBankAndSandouqAsync(string contextGuid)
    {
        const string key = "FixBankAndSandouq";
        try
        {
            // A missing setting yields null, which falls back to false, so the repair runs on a
            // database that has never recorded this key.
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
            var res = new ReturnedSaveFuncInfo();
            var b = await BankBusiness.GetAllAsync(contextGuid);
            if (b is not null && b.Any())
                foreach (var bank in b)
                {
                    bank.ServerStatus = ServerStatusForClient.New;
                    // NegativeAmount is rebuilt from the Manfi boolean: true maps to
                    // ReturnedState.Manfi and false maps to ReturnedState.Va.
                    bank.NegativeAmount = bank.Manfi ? ReturnedState.Manfi : ReturnedState.Va;
                    res.AddReturnedValue(await bank.SaveAsync());
                    // Stopping on the first failed save skips the flag, so on the next run every
                    // bank is saved again, including those already saved.
                    if (res.HasError) return;
                }

            // Cash boxes are handled exactly like banks and share the same res, so an error from
            // either loop keeps the flag unset.
            var s = await SandoghBusiness.GetAllAsync(contextGuid);
            if (s is not null && s.Any())
                foreach (var sandogh in s)
                {
                    sandogh.ServerStatus = ServerStatusForClient.New;
                    sandogh.NegativeAmount = sandogh.Manfi ? ReturnedState.Manfi : ReturnedState.Va;
                    res.AddReturnedValue(await sandogh.SaveAsync());
                    if (res.HasError) return;
                }

            if (!res.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }


    #region FixNote 

    private async Task FixNotesAsync(string contextGuid)
    {
        var key = "FixNotes";
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;

            // Runs the UpdateNotes resource script as one raw command against the context's SQL
            // connection.
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateNotes, cn);
            await cn.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
            cn.Close();
            // The save result is added to res, so failing to store the flag also reports failure
            // to _noteTax.
            res.AddReturnedValue(await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString()));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }
        finally
        {
            // The finally block completes _noteTax on every path, including the early return when
            // the flag is already set; that path has no error and posts true. TrySetResult ignores
            // any later attempt to set a result.
            _noteTax?.TrySetResult(!res.HasError);
        }
    }


    async Task FixNotes2Async(string contextGuid)
    {
        const string key = "FixNotes2";
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
            // If FixNotesAsync posted false, this step stops without storing its flag and is
            // retried on a later run.
            if (!await _noteTax.Task) return;
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            // Moves every note with DisplayState 1 to DisplayState 7, so it is only run after the
            // earlier note update has succeeded.
            using var cmd = new SqlCommand("update Acc_Note set DisplayState=7 where DisplayState=1", cn);
            await cn.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
            cn.Close();
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion


    #region GetAllChequeQrFromServerAsync
    async Task GetAllChequeQrFromServerAsync(string contextGuid)
    {
        const string key = "GetAllChequeQrFromServer_1";
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
            var _=await BankServiceSetting.UpdateChequeQrFromServerAsync(contextGuid);

            // The flag is stored only when the server returned at least one entry; a null or empty
            // result leaves the key unset so the fetch is tried again.
            if (_?.Any()!=true) return;
                
          
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion

    #region GetAllShabaNumberFromServerAsync
    async Task GetAllShabaNumberFromServerAsync(string contextGuid)
    {
        const string key = "GetAllShabaNumberFromServer";
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
           var _= await BankServiceSetting.UpdateShabaFromServerAsync(contextGuid);
           
           // Uses the same rule as the cheque QR fetch: store the flag only after a non-empty
           // result.
           if (_?.Any()!=true) return;
          
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion
 
    #region ReSendProductGroupToServerAsync
    async Task ReSendProductGroupToServerAsync(string contextGuid)
    {
        const string key = "ReSendProductGroupToServer";
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
            // Uses the context's connection string rather than the context guid.
            await CLSRSendData.ReSendProductGroupAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    #endregion
 
    #region FixProductAttributeValuSlugAsync
    async Task FixProductAttributeValuSlugAsync(string contextGuid)
    {
        // The key is the method's own name, so renaming the method resets the flag and makes the
        // repair run again.
        const string key = nameof(FixProductAttributeValuSlugAsync);
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key)).ParseToBoolean();
            if (result) return;
            var attribs=await ProductAttributeValueBusiness.GetAllAsync(contextGuid);
            // Only attributes with a null or empty Slug are touched; each gets a slug built from
            // its Value, and its ServerStatus is set to New.
            if (attribs?.Any(q=>string.IsNullOrEmpty(q.Slug))==true)
                foreach (var attrib in attribs.Where(q=>string.IsNullOrEmpty(q.Slug)))
                {
                    attrib.ServerStatus=ServerStatusForClient.New;
                    attrib.Slug=attrib.Value.ToSlug2();
                    await attrib.SaveAsync();
                }
           // The flag is stored even when no attribute needed a slug, and the results of the
           // individual saves are not checked.
           await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    #region ResendSanadStatusReportToServerAsync

    async Task ResendSanadStatusReportToServerAsync(string contextGuid)
    {
        const string key = "ResendSanadStatusReport";
        try
        {
            var result = (await LocalSettingBusiness.GetAsync(contextGuid, key))?.ParseToBoolean() ?? false;
            if (result) return;
            // Waits until _sanadStatusReportFinalTask completes before the report is resent.
            await _sanadStatusReportFinalTask.Task;
            await CLSRSendData.ReSendSanadStatusReportAsync(contextGuid.GetSqlConnectionString());
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

}
