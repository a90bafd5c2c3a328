/*
 * Runs the startup sequence that prepares an accounting database for use. It installs two bazsazi
 * factories as static instances, then validates and cleans the version-5 database, initializes the
 * cache, and brings the schema and columns up to date. When the transfer check fails, it migrates
 * data from version 5, and it then applies a series of default-data and resend steps. Each step's
 * result is merged into one ReturnedSaveFuncInfo, and the method returns as soon as that result
 * reports an error. Several later steps are started with Task.Run and not awaited, so they can
 * still be running after the method returns.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces.Sync;
using AccountingDal.Fendador;
using AccountingDal.Interfaces;
using AccountingDal.Settings;
using AccountingDal.Settings.Refresh;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Persistence.Repositories;
using AccountingUi.Bazsazi;

using Microsoft.Data.SqlClient;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using Serilog;
using System;
using System.Threading.Tasks;
using EntityCache.Business.LkService;
using PacketParser;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {

        /// <summary>
        /// Failures are reported through the returned object rather than thrown: exceptions caught
        /// below are added to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InitAsync(InitAccountingFilter filter, IToken token)
        {
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            // lineNumber is a progress marker, not a source line: it is set to 1 through 14 at
            // checkpoints, so the error log names the last checkpoint reached, and every step
            // after 14 shares that value.
            int lineNumber = 0;

            try
            {
                lineNumber = 1;

                var contextGuid = filter.ContextGuid;
                var connectionString = filter.ConnectionString;

                var bazsaziFactory = new BazsaziFactory();
                // The same factory instance kept in bazsaziFactory is reused through Get for every
                // step below, as well as being stored in the static property.
                AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory = bazsaziFactory;
                lineNumber = 2;
                AccountingDal.Settings.BazsaziData.Bazsazi.BajeBazsaziInstanceFactory = new Bazsazi.BazsaziDataBaje.BazsaziFactoryBaje();


                var strTransferDataFromV5ToV6 = await LocalSettingPersistenceRepository.GetValueAsync(contextGuid, connectionString, "transferDataFromV5ToV6Key");
                // A missing setting (null) counts as false, so a database that never recorded the
                // flag is treated as not yet transferred.
                var isTransferToV6 = strTransferDataFromV5ToV6 != null && Utilities.ParseToBoolean(strTransferDataFromV5ToV6);

                returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                        .Get(contextGuid, token)
                        .CheckVersion5VersionIsValidAsync(connectionString));

                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;

                // The stored database version is read here, before the cache and schema steps, and
                // is compared with filter.ExeVersion further down.
                var versionModel = await CLSRefresh.DbRefreshVerAsync(connectionString);
                lineNumber = 6;


                // The old table is removed only while the transfer flag is not set; once a
                // transfer has recorded "True", this step is skipped on later runs.
                if (!isTransferToV6)
                {
                    returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                        .Get(contextGuid, token)
                        .RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(connectionString));

                    if (returnedSaveFuncInfo.HasError)
                        return returnedSaveFuncInfo;
                }


                lineNumber = 7;
                // The result of this call is not added to returnedSaveFuncInfo, so its outcome
                // cannot stop the sequence.
                await bazsaziFactory
                    .Get(contextGuid, token)
                    .RemoveSanadKharjShodeAsync(connectionString);

                //اجرای امین گذاری های اولیه پیش از لود کش : به تفکیک بازسازی های نسخه های مختلف

                returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                        .Get(contextGuid, token)
                        .FendadorBeforeCacheInitAsync(connectionString, true));

                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;


                // getData is false, so the cache is initialized here without the data flag, for
                // the owner given in the filter.
                var initCacheResult = await bazsaziFactory
                        .Get(contextGuid, token)
                        .InitCacheAsync(contextGuid: contextGuid, connectionString: connectionString, getData: false,
                            owner: filter.Owner
                        );

                returnedSaveFuncInfo.AddReturnedValue(initCacheResult);

                lineNumber = 8;

                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;


                // Versions are compared as numbers through VersionStringToLong. If the exe version
                // equals the stored version, the schema update is skipped entirely.
                if (Utilities.VersionStringToLong(filter.ExeVersion) != Utilities.VersionStringToLong(versionModel.Version))
                {
                    returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                            .Get(contextGuid, token)
                            .UpdateDatabaseSchemaAsync(
                                isRemoveObviousShortagesBeforeCheckSync: false,
                                doTransactionStructureItems: false,
                                onlyForGetCommantoInfo: false,
                                enSystem: EnSystem.BazsaziDataBase,
                                forceUpdateTest: true
                            ));
                }

                // This check sits outside the version branch; when the update was skipped, only
                // earlier results are present and they already passed.
                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;


                lineNumber = 9;
                returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                        .Get(contextGuid, token)
                        .UpdateDatabaseColumnsAsync(forceRemoveOutItems: true));


                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;

                lineNumber = 10;
                // The same aggregator both decides whether a transfer is needed and is handed to
                // the transfer itself.
                var iTransferData = new TransferSqquestAggregator(contextGuid, new SqlServerTableInformation(contextGuid));

                // The migration block runs only when CheckTransferAsync returns false, in this
                // order: transfer data, update constraints, drop V5, then save the flag. An error
                // in any step returns before the flag is written, so the flag marks a completed
                // migration.
                if (!await iTransferData.CheckTransferAsync())
                {
                    returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                            .Get(contextGuid, token)
                            .TransferDataFromV5ToV6Async(filter.ContextGuidVersion5, filter.Owner, iTransferData));

                    if (returnedSaveFuncInfo.HasError)
                        return returnedSaveFuncInfo;


                    lineNumber = 11;
                    returnedSaveFuncInfo.AddReturnedValue(await bazsaziFactory
                            .Get(contextGuid, token)
                            .UpdateDatabaseConstraintsAsync(forceRemoveOutItems: true));


                    if (returnedSaveFuncInfo.HasError)
                        return returnedSaveFuncInfo;


                    lineNumber = 12;
                    returnedSaveFuncInfo.AddReturnedValue(await clsData.DropV5Async(contextGuid, connectionString));

                    if (returnedSaveFuncInfo.HasError)
                        return returnedSaveFuncInfo;

                    lineNumber = 13;


                    // This writes the same key read at the start of the method, so the next run
                    // treats the database as transferred.
                    await LocalSettingBusiness.SaveAsync(contextGuid,
                        clsName: "transferDataFromV5ToV6Key",
                        value: "True",
                        clientAgentType: (short)Entity.EnClientAgentType.MainApplication,
                        cancellationToken: default,
                        streamId: "");

                }




                // No HasError check follows directly; an error here is caught by the check after
                // TransferNotesAsync.
                returnedSaveFuncInfo.AddReturnedValue(await CheckPrdGroupSlugAsync(contextGuid));


                lineNumber = 14;

                // The two resend calls are awaited one after the other, and their outcomes are not
                // collected.
                await ResendTafsilGroupToServerAsync(contextGuid);
                await ResendCustomerToServerAsync(contextGuid);
                returnedSaveFuncInfo.AddReturnedValue(await clsData.TransferNotesAsync(contextGuid, contextGuid.GetSqlConnectionString()));

                if (returnedSaveFuncInfo.HasError)
                    return returnedSaveFuncInfo;


                // These seven steps run concurrently on the thread pool and are all awaited. An
                // exception from any of them surfaces through WhenAll into the catch block, but
                // their return values are not added to the result.
                await Task.WhenAll(
                    Task.Run(async () => await SetDefaultPricePeriodComputationsListAsync(contextGuid)),
                    Task.Run(async () => await InsertDefaultBankAccountTypesAsync(contextGuid)),
                    Task.Run(async () => await UpdateDefaultBankAccountTypesAsync(contextGuid)),
                    Task.Run(async () => await CheckAndUpdateAssetInfoAsync(contextGuid)),
                    Task.Run(async () => await CheckAndPatchSequenceNoAsync(contextGuid)),
                    Task.Run(async () => await CheckConvertHesabToCustomerAndSupplerTableAsync(contextGuid)),
                    Task.Run(async () => await CheckConvertHesabToSanadByEstfarAndCheckAsync(contextGuid))
                );

                // This starts only after the whole concurrent group above has finished.
                await ResendChequeAndQestToServerAsync(contextGuid);

                await Task.WhenAll(
                    Task.Run(async () => await UpdatePrdPicCountAsync(contextGuid)),
                    Task.Run(async () => await UpdateTafsilPicCountAsync(contextGuid))
                );


                // Each call replaces these completion sources with fresh, uncompleted ones, so
                // anything awaiting their Task properties waits on this run's signals.
                _attachmentTask = new TaskCompletionSource<bool>();
                _insertRoleTask = new TaskCompletionSource<bool>();
                _updateRoleTask = new TaskCompletionSource<bool>();
                _sanadStatusReportTask = new TaskCompletionSource<bool>();
                _sanadStatusReportFinalTask = new TaskCompletionSource<bool>();
                _visitorAreaTask = new TaskCompletionSource<bool>();
                _taxOrderLogTask = new TaskCompletionSource<bool>();
                _fileInfoTask = new TaskCompletionSource<bool>();
                _noteTax = new TaskCompletionSource<bool>();


                //Create default task 
                Task.Run(async () => await InsertPrdMaliCloseDefaultAsync(contextGuid));
                // These tasks are started without being awaited. Their exceptions never reach the
                // catch block, and they may still be running after the method and its finally
                // block complete.
                Task.Run(async () => await InsertReportLogoAndImageAsync(contextGuid));
                Task.Run(async () => await InsertSanadStatusReportDefaultAsync(contextGuid));
                Task.Run(async () => await InsertViewSanadDetailBottomReportColumnsAsync(contextGuid));
                Task.Run(async () => await InsertViewAccfileInfoBottomReportColumnsAsync(contextGuid));
                Task.Run(async () => await InsertViewSanadNoteTopReportColumnsAsync(contextGuid));
                Task.Run(async () => await InsertReportOptionAsync(contextGuid));
                Task.Run(async () => await UpdateReportOptionAsync(contextGuid));

                // Unlike its neighbours, this insert is awaited and receives the token.
                await InsertViewSanadDetailCoverAsync(contextGuid, token);

                Task.Run(async () => await SyncMaliYearsNewItemAsync(contextGuid));
                Task.Run(async () => await CountUserAsync(contextGuid));
                Task.Run(async () => await UpdateActivatorsAsync(contextGuid));
                
                // Accounts are inserted before the method continues, unlike the fire-and-forget
                // tasks around it.
                await InsertAccountsAsync(contextGuid);


                // Hotel defaults are added only when the fiscal year's application type is Hotel.
                if (filter.MaliYear.TypeApp == ENSource.Hotel)
                    await InsertHotelDefaultsAsync(contextGuid);



                var lkSerialResult = await LkActivatorBaseBusiness.GetLkSerialAsync(contextGuid);
                var lkSerial = lkSerialResult.value;

                var prdSnifts = new ProductSniftBusiness(contextGuid);
                var cusSnifts = new CustomerSniftBusiness(contextGuid);


                // Both reporting calls are fire-and-forget, like the default tasks above.
                Task.Run(async () => await SendToTelegramForWindowsVersionInfoDataAsync());
                Task.Run(async () => await SendActiveWindowsClientsInfoAsync());
            }
            catch (Exception ex)
            {
                // The log records the last checkpoint reached, which narrows down which step
                // threw.
                Log.Error(ex, $"The Line iS error IS Line : {lineNumber}");
                // The exception is added to the result, so the caller sees the failure as an error
                // instead of an exception.
                returnedSaveFuncInfo.AddReturnedValue(ex, "", "InitAsync");
            }
            finally
            {
                // The finally block disposes the cache of ContextGuidVersion5, not contextGuid,
                // and also runs on every early return; the null-conditional call skips disposal
                // when no cache exists.
                EntityCache.ClsCache.GetCache(filter.ContextGuidVersion5)?.Dispose();
            }

            // This line is reached after a completed try or after the catch; early returns inside
            // the try leave from there, but the finally block still runs first.
            return returnedSaveFuncInfo;


        }



    }
}
