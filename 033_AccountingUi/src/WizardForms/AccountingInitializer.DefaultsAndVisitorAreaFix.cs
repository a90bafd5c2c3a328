/*
 * Runs one-time setup steps against the database picked by contextGuid. Each step reads a boolean
 * flag from local settings under its own key, skips its work when the flag parses as true, and
 * writes "True" under that key once the work reports no error. Each step catches and logs its own
 * exceptions, so a step that fails leaves its flag unset and runs again on the next call.
 * InsertVisitorAreaAsync and FixVisitorAreaAsync share _visitorAreaTask: the fix waits for the
 * insert to report success, so the insert must run for the fix to finish.
 */
using AccountingDal.Interfaces;
using AccountingDal.Web;
using AccountingUi.Advanced;
using AccountingUi.Properties;
using JallaLio;
using JallaLio.AssistanceClasses;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Global;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using SharedAccEntityFramworkPersistence.Fendador;
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Forms = System.Windows.Forms;
using Utilities = PacketParser.Utilities;

// ReSharper disable once CheckNamespace
namespace AccountingUi.WizardForms;

public partial class AccountingInitializer : IMaliYear
{
    /// <summary>
    /// Seeds the placeholder images for four file parts, adding each one only when that part has no
    /// placeholder yet. For example, if only the CustomerFace placeholder is missing, only
    /// NoImageCusFace.png is saved. Any save error keeps the flag unset, so the missing
    /// placeholders are checked again on the next run.
    /// </summary>
    private async Task SetDefultImagesAsync(string contextGuid)
    {
        try
        {
            const string key = "SetDefultImages";
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            var res = new ReturnedSaveFuncInfo();
            if (
                await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.ArticleDetail) == null
            )
                res.AddReturnedValue(await SaveFileInfoAsync(contextGuid, "NoImagePrd.png", Resources.NoImagePrd, null
                    , FileManagement_Parts.ArticleDetail));
            // The article group placeholder reuses the NoImagePrd resource under its own file
            // name.
            if (
                await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.ArticleGroup) == null
            )
                res.AddReturnedValue(await SaveFileInfoAsync(contextGuid, "NoImagePrdGrp.png", Resources.NoImagePrd,
                    null
                    , FileManagement_Parts.ArticleGroup));
            if (await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.CustomerSign) == null)
                res.AddReturnedValue(await SaveFileInfoAsync(contextGuid, "NoImageCusSign.png",
                    Resources.NoImageCusSign, null
                    , FileManagement_Parts.CustomerSign));
            if (await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.CustomerFace) == null)
                res.AddReturnedValue(await SaveFileInfoAsync(contextGuid, "NoImageCusFace.png",
                    Resources.NoImageCusFace, null
                    , FileManagement_Parts.CustomerFace));

            // Errors from SaveFileInfoAsync are collected into res rather than thrown, so this
            // check is what keeps the flag unset after a failed save.
            if (!res.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Encodes the image as PNG bytes in memory. A failure is logged and rethrown, and
    /// SaveFileInfoAsync then records it as a save error.
    /// </summary>
    private byte[] ImageToByte(Image img)
    {
        try
        {
            using var stream = new MemoryStream();
            img.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Builds a file record for the given part with a new Guid and an empty EntityGuid, then saves
    /// it in one call. The content comes from exactly one source: image is encoded when imgBytes is
    /// null, and imgBytes is used as is when image is null. If both or neither are supplied,
    /// FileContent is left unset. Exceptions are logged and returned inside the result instead of
    /// being thrown.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> SaveFileInfoAsync(string contextGuid, string fileName, Image image,
        byte[] imgBytes, FileManagement_Parts part)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var entity = new FileInfoBusiness(contextGuid)
            {
                Guid = Guid.NewGuid(),
                FileName = fileName,
                CompressMode = ENCompressedMode.Normal,
                Status = true,
                EntityGuid = Guid.Empty,
                Part = part,
                ChangeStatus = EntityChangeSt.InsertAndFinalySave
            };
            if (image != null && imgBytes == null)
                entity.FileContent = ImageToByte(image);
            else if (image == null && imgBytes != null)
                entity.FileContent = imgBytes;
            res.AddReturnedValue(await entity.SaveAsync());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    ///     این تابع وضبعیت های پیش فرض گزارش گردش جریان سند را ایجاد می کند
    /// </summary>
    private async Task InsertSanadStatusReportAsync(string contextGuid)
    {
        // Changing this key string makes the step run again on databases that already stored the
        // old flag.
        const string key = "InsertSanadStatusReport";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;

            var ret = new ReturnedSaveFuncInfo();
            // Ids 10 and 11 are checked one at a time, so a database that already has 10 but not
            // 11 gets only 11.
            if (await SanadStatusReportBusiness.GetAsync(contextGuid, 10) == null)
            {
                var sanadStatus = new SanadStatusReportBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Name = "تایید نشده",
                    Status = true,
                    Modified = DateTime.Now,
                    Description = "پیش فرض سیستم",
                    Id = 10,
                    AsType = Document.ViewSanad,
                    MetaData = new SanadStatusReportMetaData()
                };

                ret.AddReturnedValue(await sanadStatus.SaveAsync());
                // Throwing here jumps to the catch block, so a failed save of Id 10 skips Id 11
                // and leaves the flag unset.
                if (ret.HasError) ret.throwExceptionIfError();
            }

            if (await SanadStatusReportBusiness.GetAsync(contextGuid, 11) == null)
            {
                var sanadStatus = new SanadStatusReportBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Name = "تایید شده",
                    Status = true,
                    Modified = DateTime.Now,
                    Description = "پیش فرض سیستم",
                    Id = 11,
                    AsType = Document.ViewSanad,
                    MetaData = new SanadStatusReportMetaData()
                };

                ret.AddReturnedValue(await sanadStatus.SaveAsync());
                if (ret.HasError) ret.throwExceptionIfError();
            }

            if (!ret.HasError) await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    ///     این تابع روش های شناساییی تامین کنندگان را ایجاد می کند
    /// </summary>
    private async Task InsertIntroductionMethodAsync(string contextGuid)
    {
        const string key = "InsertIntroductionMethod";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // Defaults are seeded only into an empty table; if any introduction method already
            // exists, nothing is added, but the flag is still set.
            var list = await IntroductionMethodBusiness.GetAllAsync(contextGuid);
            var ret = new ReturnedSaveFuncInfo();
            if (list == null || !list.Any())
                ret.AddReturnedValue(await IntroductionMethodBusiness.SaveRangeAsync(EnSystem.PurchaseManagment,
                    CancellationToken.None,
                    DefualtIntroductionMethod.ListAllDefault(contextGuid)));
            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    ///     این تابع استان ها و شهر ها و نواحی پیش فرض را ایجاد می کند
    /// </summary>
    private async Task InsertVisitorAreaAsync(string contextGuid)
    {
        // ret is declared outside the try so the finally block can report the outcome even after
        // an exception.
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            const string key = "InsertVisitorArea";

            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            // An early return still reaches the finally block with no error in ret, so
            // FixVisitorAreaAsync is released with true.
            if (isVariable)
                return;
            var list = await VisitorAreaBusiness.GetAllAsync(contextGuid);


            // Seeding happens only when no visitor area exists at all; otherwise the step just
            // sets its flag.
            if (list == null || !list.Any())
            {
                // Provinces, cities and areas are saved in that order. The first failing batch
                // returns immediately, so the later batches are not saved and the flag is not set.
                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.PureGoods, CancellationToken.None
                    ,
                    DefaultStates.ListDefaultData(contextGuid)));
                if (ret.HasError) return;
                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.PureGoods, CancellationToken.None
                    ,
                    DefaultCities.ListDefaultData(contextGuid)));
                if (ret.HasError) return;

                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.PureGoods, CancellationToken.None
                    , DefaultAreas.AddDefaultList(contextGuid)));
                if (ret.HasError) return;
            }

            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            // Completes the shared task with true on success and false on any error or exception.
            // TrySetResult makes a second completion attempt harmless, and the null check skips
            // signalling when no task was created.
            _visitorAreaTask?.TrySetResult(!ret.HasError);
        }
    }

    /// <summary>
    /// Calls VisitorAreaBusiness.FixAsync once, after the visitor area insert has finished.
    /// </summary>
    private async Task FixVisitorAreaAsync(string contextGuid)
    {
        try
        {
            const string key = "FixVisitorArea";
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // Waits until InsertVisitorAreaAsync completes _visitorAreaTask. The value is true
            // only when that step ended without error, so a false value returns without setting
            // this flag. If the field is null, the resulting exception is caught and logged.
            var inValid = await _visitorAreaTask.Task;
            if (!inValid)
                return;
            // The fix runs under EnSystem.SetupAcc, while the insert step saves under
            // EnSystem.PureGoods.
            var result = await VisitorAreaBusiness.FixAsync(contextGuid, EnSystem.SetupAcc);
            if (!result.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private async Task InsertChequeStatesAsync(string contextGuid)
    {
        // The number at the end of the key means a new key name makes the step run again even
        // where an earlier key was already stored.
        const string key = "InsertChequeStates2";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // Runs the embedded dataintable SQL script through RunScript with a 30-second timeout,
            // using this context's connection string and backup settings. Only a result without
            // errors sets the flag.
            var ret = await RunScript.Instance.RunAsync(
                BackupSettingsRepo.GetInstance(contextGuid), "acc_dataintable", false,
                ENSource.Resource, AccountingDal.Properties.Resources.dataintable,
                contextGuid.GetSqlConnectionString(), 30);
            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Only this step passes the caller's token, and only to the flag lookup; the fill call and the
    /// flag save do not observe it.
    /// </summary>
    private async Task InsertViewSanadDetailCoverAsync(string contextGuid, CancellationToken token)
    {
        const string key = "InsertViewSanadDetailCovers14";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key, true, token);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // Fills the document detail cover data from embedded resources and sets the flag only
            // when the fill reports no error.
            var result = await clsAdvanced.FillViewSanadDetailCoverAsync(contextGuid, ENSource.Resource);
            if (!result.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Resends the four cheque and instalment data sets, one after another, over the context's SQL
    /// connection.
    /// </summary>
    private async Task ResendCheque2ToServerAsync(string contextGuid)
    {
        const string key = "ResendCheque2ToServer";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            await CLSRSendData.ReSendChequeShAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendChequeMAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendAghsatMAsync(contextGuid.GetSqlConnectionString());
            await CLSRSendData.ReSendAghsatShAsync(contextGuid.GetSqlConnectionString());
            // The flag is written with no result check, so the step is rerun only if one of the
            // four resend calls throws.
            await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Replaces every row of Global_Wage with the default wage list.
    /// </summary>
    private async Task InsertWagesAsync(string contextGuid)
    {
        const string key = "InsertDefaultWages";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            var ret = new ReturnedSaveFuncInfo();
            using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new("Delete From Global_Wage", cn);


            await cn.OpenAsync();
            // The delete commits before the defaults are saved. If the save then fails, the table
            // stays empty until the next run repeats both steps.
            await cmd.ExecuteNonQueryAsync();
            cn.Close();

            // The defaults are saved under EnSystem.PureGoods, the same value the visitor area
            // insert uses.
            var listWages = DefaultWages.ListDefaultData(contextGuid);

            ret.AddReturnedValue(await WageBusiness.SaveRangeAsync(EnSystem.PureGoods, CancellationToken.None
                , listWages));
            if (!ret.HasError) await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

#pragma warning disable CA1822 // Mark members as static
    /// <summary>
    /// Sets the default rows of the CheckState table.
    /// </summary>
    private async Task InsertChequeState2Async(string contextGuid)
#pragma warning restore CA1822 // Mark members as static
    {
        const string key = "InsertChequeState3";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // ret is never given a value, so the flag depends only on the SQL commands finishing
            // without an exception.
            var ret = new ReturnedSaveFuncInfo();
            using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd =
                new("Delete From [CheckState] Where Id=8", cn);
            using SqlCommand cmd1 =
                new(
                    "if (not exists(select * from [CheckState] where ID=8)) INSERT INTO [CheckState]([ID],[Name])VALUES(8,N'انتظامی موجود')",
                    cn);
            using SqlCommand cmd2 =
                new(
                    "if (not exists(select * from [CheckState] where ID=9)) INSERT INTO [CheckState]([ID],[Name])VALUES(9,N'انتظامی عودت شده')",
                    cn);
            using SqlCommand cmd3 =
                new(
                    "if (not exists(select * from [CheckState] where ID=105)) INSERT INTO [CheckState]([ID],[Name])VALUES(105,N'انتظامی پرداختنی')",
                    cn);
            using SqlCommand cmd4 =
                new(
                    "if (not exists(select * from [CheckState] where ID=106)) INSERT INTO [CheckState]([ID],[Name])VALUES(106,N'انتظامی عودت شده')",
                    cn);
            await cn.OpenAsync();
            // Row 8 is deleted first, so the guarded insert that follows always writes it again
            // with its current name. Rows 9, 105 and 106 are inserted only when missing, and an
            // existing row keeps its name.
            await cmd.ExecuteNonQueryAsync();
            await cmd1.ExecuteNonQueryAsync();
            await cmd2.ExecuteNonQueryAsync();
            await cmd3.ExecuteNonQueryAsync();
            await cmd4.ExecuteNonQueryAsync();
            cn.Close();
            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs the embedded FillAccountTable SQL script as one command.
    /// </summary>
    private async Task InsertAccountsAsync(string contextGuid)
    {
        const string key = "InsertAccounts";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // ret is never filled, so the flag is set whenever the script runs without throwing.
            var ret = new ReturnedSaveFuncInfo();


            using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new(AccountingDal.Properties.Resources.FillAccountTable, cn)
                { CommandTimeout = 600 };

            // The script is allowed up to 600 seconds, twenty times the timeout used for the
            // dataintable script.
            await cn.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
            cn.Close();

            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs the embedded UpdateSpecialTafsil SQL script once, with the same 600-second timeout as
    /// the account fill.
    /// </summary>
    private async Task UpdateSpecialTafsilsAsync(string contextGuid)
    {
        const string key = "UpdateSpecialTafsils1";
        try
        {
            var localValue = await LocalSettingBusiness.GetAsync(contextGuid, key);
            var isVariable = localValue != null && Utilities.ParseToBoolean(localValue, false);
            if (isVariable)
                return;
            // As in InsertAccountsAsync, ret stays empty, so only an exception from the script
            // keeps the flag unset.
            var ret = new ReturnedSaveFuncInfo();


            using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
            using SqlCommand cmd = new(AccountingDal.Properties.Resources.UpdateSpecialTafsil, cn)
                { CommandTimeout = 600 };

            await cn.OpenAsync();
            await cmd.ExecuteNonQueryAsync();
            cn.Close();

            if (!ret.HasError)
                await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
