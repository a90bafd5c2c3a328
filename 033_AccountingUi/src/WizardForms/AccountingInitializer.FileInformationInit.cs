/*
 * Prepares an accounting company file for use and upgrades older databases to the current layout.
 * The public InitAsync rejects a null file, hands the file's fields to an overload, retries on an
 * "ExistDataBase" error and then records the file in OfflineSettingInfo. The private InitAsync
 * runs ordered stages: it installs the Bazsazi factories, checks the database version, cleans up,
 * initializes the cache, applies fiscal-year bounds, updates schema and columns, and transfers V5
 * data once. It then starts many copy jobs, some awaited in batches and others left running. Each
 * stage adds its result to one ReturnedSaveFuncInfo, and the method returns as soon as HasError is
 * set.
 */
#region << << ::/ usings \:: >> >>

using AccountingDal.SqlServerMaliYearClass;
using AccountingDal;
using AccountingDal.Bazsazi;
using AccountingDal.BazsaziBaje;
using AccountingDal.Contracts.BaseInfo;
using AccountingDal.Fendador;
using AccountingDal.Interface;
using AccountingDal.Interfaces;
using AccountingDal.Settings.BazsaziData;
using AccountingDal.Settings.Refresh;
using AccountingUi.Helpers;
using JallaLio.AssistanceClasses;
using ADOLib.Sql;
using clsCheque;
using CompanyInfoService;
using CompanyInfoServices;
using DataGuard;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces.Sync;
using EntityCache.Sync;
using Payamak_Hesabdari;
using PayamakUi;
using PayamakUi.Payamak.Forms;
using PsApi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using static AccountingDal.Versions.Versions;
using AccountingUi.Extensions;
using AccountingUi.Bazsazi;
using AccountingUi.Bazsazi.BazsaziDataBaje;

using AccountingDal.Settings;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using PacketParser.Entities.Settings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.StaticForms;
using AccountingUi.Settings.Helpers;

#endregion << << ::/ usings \:: >> >>

namespace AccountingUi.WizardForms;

public partial class AccountingInitializer : IMaliYear
{
   private string RabbitMqPassword;

   private string RabbitMqUser;
   public List<ISqlSetting> ListAccSetting = new();
   public EntityCache.Interfaces.IFrmUpdateSqlAndVersions updateDatabaseSchema { get; set; }
   /// <summary>
   /// On a null file it shows a notice and returns a failed result whose Exception and Description
   /// carry that same text, so callers must check HasError rather than expect an exception.
   /// </summary>
   public async Task<ReturnedSaveFuncInfo> InitAsync(AccFileInformation file)
   {
      if (file == null)
      {
         await MessageBox.Show("برای تنظیم برنامه اجرا بدون کد لاتین(رایانه)/ تبلیغاتی باید کانکشن شرکت ( فایل) برای شرکت مورد نظر تنظیم گردد و مجددا برنامه را اجرا نمائید", "توجه فرمائید");
         var frmSetup = new FrmSetup();
         return new ReturnedSaveFuncInfo { Exception = new Exception("برای تنظیم برنامه اجرا بدون کد لاتین(رایانه)/ تبلیغاتی باید کانکشن شرکت ( فایل) برای شرکت مورد نظر تنظیم گردد و مجددا برنامه را اجرا نمائید"), Description = "برای تنظیم برنامه اجرا بدون کد لاتین(رایانه)/ تبلیغاتی باید کانکشن شرکت ( فایل) برای شرکت مورد نظر تنظیم گردد و مجددا برنامه را اجرا نمائید" };
      }
      // file.MaliYear is dereferenced here, so a file without a MaliYear fails with
      // NullReferenceException rather than the notice above.
      var retVal = await InitAsync(file.ConnectionString, file.ContextGuid, file.MaliYear.TypeApp, file.MaliYear.YearId, file.Owner, file.ExeVersion);
      if (retVal.HasError && retVal.Exception.Message == "ExistDataBase")
         return await InitAsync(file);
      // The file is stored even when retVal carries an error other than "ExistDataBase".
      OfflineSettingInfo.AccFileInformation = file;
      return retVal;
   }

   /// <summary>
   /// Static, so one instance is shared by all AccountingInitializer objects; each private
   /// InitAsync run replaces it when it reaches the attachment stage.
   /// </summary>
   private static TaskCompletionSource<bool> _attachmentTask;

   /// <summary>
   /// Returns at once if no run has created the attachment task yet; otherwise it waits on the
   /// current instance's Task.
   /// </summary>
   public static async Task WaitForAttachAllAsync()
   {
      if (_attachmentTask != null) 
         await _attachmentTask.Task;
   }
   /// <summary>
   /// Runs the upgrade stages in a fixed order, because later stages read the cache, schema and
   /// columns that earlier ones set up. Failures are collected in mainReturn rather than thrown.
   /// </summary>
   private async Task<ReturnedSaveFuncInfo> InitAsync(AccFileInformation filter, CancellationToken token)
   {
      var mainReturn = new ReturnedSaveFuncInfo() { };
      // Updated as stages pass so the catch block can log how far the run got; the values jump
      // from 2 to 6, so 3 to 5 never appear in the log.
      int jobId = 0;
      try
      {
         jobId = 1;
         string contextGuid = filter.ContextGuid;
         string connectionString = filter.ConnectionString;
         var bazsaziFactoriesAccounting = new BazsaziFactory();
         // These static factory properties are replaced on every run, so later Bazsazi lookups use
         // the instances created here.
         AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory = bazsaziFactoriesAccounting;
         jobId = 2;
         AccountingDal.Settings.BazsaziData.Bazsazi.BajeBazsaziInstanceFactory =  new BazsaziFactoryBaje();

         var tra2Task = JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.GetValueAsync(contextGuid, connectionString, "transferDataFromV5ToV6Key");
         var tra2 = await tra2Task;
         // A missing key or a null value counts as "not yet transferred".
         var istransfer = tra2 != null ? tra2.ParseToBoolean(false) : false;
         VersionModel ver;
         // ver is assigned only when this version check succeeds; the comparison further down
         // relies on it.
         mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).CheckVersion5VersionIsValidAsync(connectionString), methodName:"InitAsync");
         if (mainReturn.HasError)
         {
            return mainReturn;
         }
         else
         {
            ver = await AccountingDal.Settings.Refresh.CLSRefresh.DbRefreshVerAsync(connectionString);
           
         }
         jobId = 6;


         // The old V5 table is removed only while the transfer flag read above is still unset.
         if (!istransfer)
         {
            mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(connectionString));
            if (mainReturn.HasError)
            {
               return mainReturn;
            }
         }
         jobId = 7;
         // The result of this cleanup is not added to mainReturn, so only an exception from it
         // stops the run.
         await bazsaziFactoriesAccounting.Get(contextGuid, token).RemoveSanadKharjShodeAsync(connectionString);
         mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).FendadorBeforeCacheInitAsync(connectionString,true));
         if (mainReturn.HasError)
         {
            return mainReturn;
         }
         

         // The cache is built only after FendadorBeforeCacheInitAsync succeeded, and it is built
         // with the file's Owner.
         var task3 = bazsaziFactoriesAccounting.Get(contextGuid, token).InitCacheAsync(contextGuid, connectionString, false, filter.Owner);
         var cache = await task3;
         mainReturn.AddReturnedValue(cache);
         jobId = 8;
         if (mainReturn.HasError)
            return mainReturn;
         // If only one bound is given, the other defaults to the current Shamsi year. For year Y,
         // the start becomes Y/01/01 and the end becomes Y/12/29, and each is converted back to
         // Miladi.
         if (filter.MaliYear.StartDateSanad != null || filter.MaliYear.EndDateSanad != null)
         {
            var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
            var today = Calendar.MiladiToShamsi(DateTime.Now);
            var startYearShDate = $"{Calendar.GetYearOfDateSh(today)}/01/01";
            var endYearShDate = $"{Calendar.GetYearOfDateSh(today)}/12/29";
            if (filter.MaliYear.StartDateSanad != null)
               setting.MaliYearSettings.MaliyearStart = filter.MaliYear.StartDateSanad.Value;
            else
               setting.MaliYearSettings.MaliyearStart = Calendar.ShamsiToMiladi(startYearShDate);
            if (filter.MaliYear.EndDateSanad != null)
               setting.MaliYearSettings.MaliyearEnd = filter.MaliYear.EndDateSanad.Value;
            else
               setting.MaliYearSettings.MaliyearEnd = Calendar.ShamsiToMiladi(endYearShDate);

            // The bounds on the file are cleared and the year list is written out only after a
            // successful save. This keeps them from being applied again on the next run.
            mainReturn.AddReturnedValue(await setting.SaveAsync(contextGuid));
            if (!mainReturn.HasError)
            {
               filter.MaliYear.StartDateSanad = null;
               filter.MaliYear.EndDateSanad = null;
               SqlListMaliYears.ListMaliYearsInstance.SaveTOfile();
            }
         }

         // Both version strings are compared as long values from VersionStringToLong. The schema
         // is updated only when the exe version and the database version differ.
         if (filter.ExeVersion.VersionStringToLong() != ver.Version.VersionStringToLong())
            {
            mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).UpdateDatabaseSchemaAsync());
         }

         if (mainReturn.HasError) return mainReturn;

         jobId = 9;
         // Columns are updated on every run, whether or not the schema was updated.
         mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).UpdateDatabaseColumnsAsync(true));
         if (mainReturn.HasError) return mainReturn;

         jobId = 10;
         var transferAggregator = new TransferSqquestAggregator(contextGuid, new SqlServerTableInformation(contextGuid));
         // The V5-to-V6 block runs only while CheckTransferAsync reports no completed transfer.
         // Its steps are transfer, constraints, dropping the V5 data, and finally setting the key;
         // any failure returns before the key is saved.
         if (!await transferAggregator.CheckTransferAsync())
         {
            mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).TransferDataFromV5ToV6Async(filter.ContextGuidVersion5, filter.Owner, transferAggregator));
            if (mainReturn.HasError) return mainReturn;

            jobId = 11;
            mainReturn.AddReturnedValue(await bazsaziFactoriesAccounting.Get(contextGuid, token).UpdateDatabaseConstraintsAsync(true));
            if (mainReturn.HasError) return mainReturn;

            jobId = 12;
            mainReturn.AddReturnedValue(await clsData.DropV5Async(contextGuid, connectionString));
            if (mainReturn.HasError) return mainReturn;

            jobId = 13;
            await LocalSettingBusiness.SaveAsync(contextGuid, "transferDataFromV5ToV6Key", true.ToString());
         }
         // This result is not checked until after the two resend calls, and those calls' own
         // results are not collected.
         mainReturn.AddReturnedValue(await CheckPrdGroupSlugAsync(contextGuid));
         jobId = 14;


         await ResendTafsilGroupToServerAsync(contextGuid);
         await ResendCustomerToServerAsync(contextGuid);

         // The connection string comes from contextGuid.GetSqlConnectionString() here, not from
         // the filter's connectionString.
         mainReturn.AddReturnedValue(await clsData.TransferNotesAsync(contextGuid,contextGuid.GetSqlConnectionString()));

         if (mainReturn.HasError) return mainReturn;
         // Waits until all seven copies finish; an exception from any of them surfaces at this
         // await and reaches the catch block.
         await Task.WhenAll(new List<Task>
            {
               Task.Run(() => clsData.CardRFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.ArticleInformationFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.CardTransactionFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.HesabDariBankFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.HesabDariShobeFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.HesabDariHesabFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.selectionLineNameFromDatabase(contextGuid,connectionString)),

            }
         );

         // Runs only after the first batch has completed.
         await ResendChequeAndQestToServerAsync(contextGuid);

         await Task.WhenAll(new List<Task>
            {
               Task.Run(() => clsData.InternalTransferAmountFromDatabase(contextGuid,connectionString)),
               Task.Run(() => clsData.InternalTransferTafsiliValueFromDatabase(contextGuid,connectionString)),
            }
         );
         // A new instance is created for each run, so WaitForAttachAllAsync callers wait on this
         // run's attachment stage.
         _attachmentTask = new TaskCompletionSource<bool>();

         // From here, calls wrapped in a bare Task.Run are not awaited. The method can return
         // before they finish, and their exceptions never reach the catch block or mainReturn.
         Task.Run(() => clsData.InternalTransferAttachmentFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.InsertViewSanadAccountV5ToViewSanadAccountV6(contextGuid,connectionString));
         Task.Run(() => clsData.InsertViewSanadTafsilV5ToViewSanadTagV6(contextGuid,connectionString));
         Task.Run(() => clsData.InsertViewSanadTagV5ToViewSanadTagV6(contextGuid,connectionString));
         Task.Run(() => clsData.InsertViewSanadTagV5ToViewSanadTagV6(contextGuid, connectionString));

         Task.Run(() => clsData.TransferViewSanadDetailCoverAccToView2(contextGuid,connectionString));

         // Awaited, so the Task.Run calls below start only after it completes.
         await InsertViewSanadDetailCoverAsync(contextGuid, token);

         Task.Run(() => clsData.TransferSanadFormMakerGroupFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferSanadTypeDefaultValue3FromDatabase(contextGuid,connectionString));

         // Awaited before the next group of copies is started.
         await InsertAccountsAsync(contextGuid);

         Task.Run(() => clsData.TransferNotesToClassificationAsync(contextGuid,connectionString));

         Task.Run(() => clsData.ViewSanadDetailCheqTechFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.ViewSanadDetailTechFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferChequeTemplateFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferChequeStemplateFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferChequedastgahchaplistV5Fromdatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferAutomaticEntryItemFromDatabase(contextGuid,connectionString));

         Task.Run(() => clsData.TransferDayContractSalaryFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.transfersalaryForceFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferChequeBookFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferDirectDebitFromDatabase(contextGuid,connectionString));

         Task.Run(() => clsData.TransferViewSanadDetailFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferViewSanadMasterFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferAccReportDescrptionFromDatabase(contextGuid,connectionString));


         Task.Run(() => clsData.TransferCustomerRestrictionFromDatabase(contextGuid,connectionString));

         Task.Run(() => clsData.TransferSanadTypeGug1FromdatabaseAsync(contextGuid,connectionString));
         Task.Run(() => clsData.TransferSanadTypeGug2FromdatabaseAsync(contextGuid,connectionString));
         Task.Run(() => clsData.UpdateCheqBargash(contextGuid,connectionString));
        
         Task.Run(() => clsData.TransferSearchProFormMakerFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferSearchCusFormMakerFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.TransferCheqState3FromDatabase(contextGuid, connectionString));
         Task.Run(() => clsData.TransferChequeBook2FromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.checkShobeNegativeFromDatabase(contextGuid,connectionString));
         Task.Run(() => clsData.checkCheqBetweenDateFromDatabase(contextGuid,connectionString));
         
         Task.Run(() => UpdateMigratedEntityTableAsync(contextGuid));

         // Hotel defaults are inserted only when the file's TypeApp is FacilityManagement.
         if (filter.MaliYear.TypeApp == ENSource.FacilityManagement)
         {
            await InsertHotelDefaultsAsync(contextGuid);
         }

         // Both businesses are created for this contextGuid, and their inserts run without being
         // awaited.
         var prdSnifts = new ProductSniftBusiness(contextGuid);
         var cusSnifts = new CustomerSniftBusiness(contextGuid);
         
         Task.Run(() => prdSnifts.InsertProducts());
         Task.Run(() => cusSnifts.InsertCustomers());


         bazsaziFactoriesAccounting = null;
         ver = null;
         transferAggregator = null;
      }
      catch (Exception e)
      {
         // Logs the last jobId reached and adds the exception to mainReturn, so the caller sees
         // HasError instead of a throw.
         Log.Error(e, $"The Line iS error IS Line : {jobId}");
         mainReturn.AddReturnedValue(e);
      }
      finally
      {
          // Runs on every exit, including the early returns. It disposes the cache for the V5
          // context guid when one exists; the null-conditional call skips this when there is none.
          EntityCache.ClsCache.GetCache(filter.ContextGuidVersion5)?.Dispose();
      }

      return mainReturn;
   }

 
}
