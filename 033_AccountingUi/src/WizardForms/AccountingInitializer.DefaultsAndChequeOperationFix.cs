/*
 * One-time setup steps run against the database chosen by contextGuid. Most methods read a
 * LocalSettingBusiness flag under their own key and return at once if it is true. Otherwise they
 * seed default rows, run an SQL script from resources, or resend cheque data, and then store
 * "True" under that key. The top-level steps catch and log every exception, so a failed step
 * leaves its flag unset and is tried again on the next run. FixChequeOperationAsync uses no flag:
 * it waits for a current cashier and then runs the cheque fix-ups.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Web;
using AccountingUi.Advanced;
using AccountingUi.Billing;
using AccountingUi.Properties;
using JallaLio;
using JallaLio.AssistanceClasses;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Global;
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.ExtensionTools;
using SharedAccEntityFramworkPersistence.Fendador;
using CashierBusiness = EntityCache.Business.Accounting.CashierBusiness;
using PardakhtBusiness = EntityCache.Business.PardakhtBusiness;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : AccountingDal.Interfaces.IMaliYear
    {
        /// <summary>
        /// Makes sure each of four file parts (product, product group, customer signature, customer
        /// face) has a "no image" placeholder. The flag is saved only when all four checks and
        /// saves finish without an exception. Each part is checked on its own, so a retry after a
        /// partial failure saves only the placeholders that are still missing.
        /// </summary>
        private async Task SetDefultImagesAsync(string contextGuid)
        {
            try
            {
                var key = "SetDefultImages";
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                // A missing setting gives null, which the null-coalescing operator turns into
                // false, so the step runs.
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                // Product and product group are stored from the same Resources.NoImagePrd image,
                // under different file names.
                if (null== await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.PrdFile))
                    await this.SaveFileInfoAsync(contextGuid, "NoImagePrd.png", Resources.NoImagePrd, FileManagement_Parts.PrdFile);
                if (null== await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.PrdGrp))
                    await this.SaveFileInfoAsync(contextGuid, "NoImagePrdGrp.png", Resources.NoImagePrd, FileManagement_Parts.PrdGrp);
                if (null== await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.Cus_Sign))
                    await this.SaveFileInfoAsync(contextGuid, "NoImageCusSign.png", Resources.NoImageCusSign, FileManagement_Parts.Cus_Sign);
                if (null== await FileInfoBusiness.GetNoImageAsync(contextGuid, FileManagement_Parts.Cus_Face))
                    await this.SaveFileInfoAsync(contextGuid, "NoImageCusFace.png", Resources.NoImageCusFace, FileManagement_Parts.Cus_Face);
                await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, so the caller's setup sequence goes on, but
                // the flag stays unset.
                Serilog.Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Re-encodes any given Image as PNG bytes through an in-memory stream, whatever format it
        /// was loaded from.
        /// </summary>
        private byte[] ImageToByte(Image img)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Rethrown after logging so that SaveFileInfoAsync, and through it
                // SetDefultImagesAsync, sees the failure and skips saving its flag.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Stores one image as a new uncompressed FileInfoBusiness record with a fresh Guid, Status
        /// true, the given part and EntityGuid set to Guid.Empty. Failures are logged and rethrown
        /// to the caller.
        /// </summary>
        private async Task SaveFileInfoAsync(string contextGuid, string fileName, Image image,
            FileManagement_Parts part)
        {
            try
            {
                FileInfoBusiness fileInfo = new FileInfoBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    FileName = fileName,
                    CompressMode = ENCompressedMode.None,
                    FileContent = ImageToByte(image),
                    Status = true,
                    EntityGuid = Guid.Empty,
                    Part = part
                };
                // Marks the record as New before SaveAsync is called.
                fileInfo.ChangeStatus = EntityChangeSt.New;
                await fileInfo.SaveAsync();
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Ensures that two SanadAccounting status-report rows exist, with fixed ids 10 and 11 and
        /// the names and descriptions shown. Each id is looked up and inserted on its own, so if
        /// only one is missing, only that one is created. Save results build up in ret. An error is
        /// turned into an exception, which the catch logs, so the flag is not saved.
        /// </summary>
        private async Task InsertSanadStatusReportAsync(string contextGuid)
        {
            var key = "InsertSanadStatusReport";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                // Ids 10 and 11 are fixed values. A row that already has one of these ids is kept
                // as it is, even if its other fields differ.
                if (null == await SanadStatusReportBusiness.GetAsync(contextGuid, 10))
                {
                    var state = new SanadStatusReportBusiness(contextGuid);
                    state.Guid = Guid.NewGuid();
                    state.Name = "تایید نشده";
                    state.Status = true;
                    state.Modified = DateTime.Now;
                    state.Description = "پیش فرض سیستم";
                    state.Id = 10;
                    state.AsType = Document.SanadAccounting;
                    state.MetaData = new SanadStatusReportMetaData();
                    ret.AddReturnedValue(await state.SaveAsync(), ReturnedState.Save, nameof(InsertSanadStatusReportAsync));
                    if(ret.HasError)
                        ret.throwExceptionIfError();
                }

                if (null == await SanadStatusReportBusiness.GetAsync(contextGuid, 11))
                {
                    var state = new SanadStatusReportBusiness(contextGuid);
                    state.Guid = Guid.NewGuid();
                    state.Name = "تایید شده";
                    state.Status = true;
                    state.Modified = DateTime.Now;
                    state.Description = "پیش فرض سیستم";
                    state.Id = 11;
                    state.AsType = Document.SanadAccounting;
                    state.MetaData = new SanadStatusReportMetaData();
                    ret.AddReturnedValue(await state.SaveAsync(), ReturnedState.Save, nameof(InsertSanadStatusReportAsync));
                    if(ret.HasError)
                        ret.throwExceptionIfError();
                }

                if (!ret.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Seeds the default introduction methods only when GetAllAsync returns null or an empty
        /// list. If any rows already exist, nothing is inserted, but the flag is still saved,
        /// because ret then holds no error.
        /// </summary>
        private async Task InsertIntroductionMethodAsync(string contextGuid)
        {
            var key = "InsertIntroductionMethod";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                if (!((await IntroductionMethodBusiness.GetAllAsync(contextGuid,true))?.Any()??false))
                {
                    // DefualtIntroductionMethod.ListAllDefault builds the whole list, and
                    // SaveRangeAsync saves it in one call. Its result is added to ret, and that
                    // decides whether the flag is written.
                    ret.AddReturnedValue(await IntroductionMethodBusiness.SaveRangeAsync( EnSystem.My_Global, default, DefualtIntroductionMethod.ListAllDefault(contextGuid)));
                }

                if (!ret.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
                    
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Seeds visitor-area data in three ordered batches: states, then cities, then areas. All
        /// of this happens only when no visitor areas exist yet. After each batch the method
        /// returns at once on error, which leaves the flag unset.
        /// </summary>
        private async Task InsertVisitorAreaAsync(string contextGuid)
        {
            var key = "InsertVisitorArea";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                if (!((await VisitorAreaBusiness.GetAllAsync(contextGuid, true))?.Any() ?? false))
                {
                    ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.ACC_VisitorArea, default, DefaultStates.ListDefaultData(contextGuid)));
                    
                    // An early return keeps the batches that were already saved. On the next run
                    // GetAllAsync finds those rows, so the whole seeding block is skipped and the
                    // flag is then saved.
                    if (ret.HasError)
                        return;
                    
                    ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.ACC_VisitorArea, default, DefaultCities.ListDefaultData(contextGuid)));
                    
                    if (ret.HasError)
                        return;
                    
                    ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.ACC_VisitorArea, default, DefaultAreas.AddDefaultList(contextGuid)));
                    
                    if (ret.HasError)
                        return;
                }

                if (!ret.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
                    
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        
        /// <summary>
        /// Runs the "acc_dataintable" SQL script, taken from AccountingDal resources, through
        /// RunScript against this context's connection string. The last argument is 30. The flag is
        /// saved only when the returned result reports no error.
        /// </summary>
        private async Task InsertChequeStatesAsync(string contextGuid)
        {
            var key = "InsertChequeStates2";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var retVal = await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(contextGuid),"acc_dataintable",false,ENSource.Resources,
                    AccountingDal.Properties.Resources.dataintable,contextGuid.GetSqlConnectionString(),30);

                if (!retVal.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The cancellation token is passed only to the flag read. FillViewSanadDetailCoverAsync is
        /// called without it, and the flag is saved only when that call reports no error.
        /// </summary>
        private async Task InsertViewSanadDetailCoverAsync(string contextGuid,CancellationToken token)
        {
            var key = "InsertViewSanadDetailCovers11";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key,true,token);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                if (!(await clsAdvanced.FillViewSanadDetailCoverAsync(contextGuid, ENSource.Resources)).HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Resends four data sets in a fixed order: ChequeSh, ChequeM, AghsatM, AghsatSh. Their
        /// results are not checked. The flag is saved once all four awaits finish without throwing.
        /// An exception part way through leaves the flag unset, so the next run starts again from
        /// ChequeSh.
        /// </summary>
        private async Task ResendCheque2ToServerAsync(string contextGuid)
        {
            var key = "ResendCheque2ToServer";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                await CLSRSendData.ReSendChequeShAsync(contextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendChequeMAsync(contextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendAghsatMAsync(contextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendAghsatShAsync(contextGuid.GetSqlConnectionString());
                await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Replaces the whole Global_Wage table with DefaultWages. The delete runs and its
        /// connection closes before SaveRangeAsync is called.
        /// </summary>
        private async Task InsertWagesAsync(string contextGuid)
        {
            var key = "InsertDefaultWages";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                // The delete and the insert are separate operations, not one transaction. If the
                // save fails, the table stays empty and the flag stays unset. A retry deletes
                // again before saving, so the rows are not duplicated.
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("Delete From Global_Wage", cn);
                
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
                var defaulWages = DefaultWages.ListDefaultData(contextGuid);
                ret.AddReturnedValue(await WageBusiness.SaveRangeAsync(EnSystem.ACC_VisitorArea, default, defaulWages, false));

                if(!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Brings the CheckState table to a known set of rows for ids 8, 9, 105 and 106. All five
        /// commands run in order on one open connection. ret never receives a value here, so the
        /// flag depends only on the commands finishing without an exception.
        /// </summary>
        private async Task InsertChequeState2Async(string contextGuid)
        {
            var key = "InsertChequeState3";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                // Row 8 is deleted first, so the guarded insert that follows always writes it
                // again with the name given here. Ids 9, 105 and 106 are inserted only if they are
                // missing, and existing rows keep their names.
                using var cmd1 = new SqlCommand("Delete From [CheckState] Where Id=8", cn);
                using var cmd = new SqlCommand("if (not exists(select * from [CheckState] where ID=8)) INSERT INTO [CheckState]([ID],[Name])VALUES(8,N'انتظامی موجود')", cn);
                using var cmd2 = new SqlCommand("if (not exists(select * from [CheckState] where ID=9)) INSERT INTO [CheckState]([ID],[Name])VALUES(9,N'انتظامی عودت شده')", cn);
                using var cmd3 = new SqlCommand("if (not exists(select * from [CheckState] where ID=105)) INSERT INTO [CheckState]([ID],[Name])VALUES(105,N'انتظامی پرداختنی')", cn);
                using var cmd4 = new SqlCommand("if (not exists(select * from [CheckState] where ID=106)) INSERT INTO [CheckState]([ID],[Name])VALUES(106,N'انتظامی عودت شده')", cn);
                await cn.OpenAsync();
                await cmd1.ExecuteNonQueryAsync();
                await cmd.ExecuteNonQueryAsync();
                await cmd2.ExecuteNonQueryAsync();
                await cmd3.ExecuteNonQueryAsync();
                await cmd4.ExecuteNonQueryAsync();
                cn.Close();
                if(!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Runs the FillAccountTable script from AccountingDal resources as one command. The flag
        /// is saved when the command does not throw.
        /// </summary>
        private async Task InsertAccountsAsync(string contextGuid)
        {
            var key = "InsertAccounts";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                // CommandTimeout is set in seconds, so 600 allows this script up to ten minutes
                // before SqlClient aborts it. The default would be 30 seconds.
                using var cmd = new SqlCommand(AccountingDal.Properties.Resources.FillAccountTable, cn) { CommandTimeout =600 };
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
                if(!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs the UpdateSpecialTafsil resource script the same way as InsertAccountsAsync, with
        /// the same 600-second command timeout. The flag is saved when the command does not throw.
        /// </summary>
        private async Task UpdateSpecialTafsilsAsync(string contextGuid)
        {
            var key = "UpdateSpecialTafsils";
            try
            {
                var status = await LocalSettingBusiness.GetAsync(contextGuid,key);
                if (status?.ParseToBoolean(false) ?? false)
                {
                    return;
                }

                var ret = new BusinessLayer.ReturnedSaveFuncInfo();
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand(AccountingDal.Properties.Resources.UpdateSpecialTafsil, cn) { CommandTimeout =600 };
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
                if(!ret.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key,true.ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Waits for CashierBusiness to report a current cashier, and then runs the cheque
        /// operation fix-ups. No LocalSettingBusiness flag is used, so this work is attempted every
        /// time the method is called. Exceptions from the awaited work are logged and swallowed.
        /// </summary>
        private async Task FixChequeOperationAsync(string contextGuid,CancellationToken internalToken)
        {
          
            try
            {
                // The linked token is cancelled when the caller's token is cancelled or when the
                // timer ends. The timer is 3*60*1000 = 180000 ms, so the wait and the fix-ups get
                // at most three minutes.
                var token = CancellationTokenSource.CreateLinkedTokenSource(internalToken,new CancellationTokenSource(3*60*1000).Token).Token;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                
                // Polls every 500 ms. If the token is cancelled while a delay is running, the
                // method returns without running any fix-up.
                while (cashier == null && !token.IsCancellationRequested)
                {
                    await Task.Delay(500);
                    if (token.IsCancellationRequested) return;
                    cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                }
                
                // The ChequeSh and ChequeM fix-ups run at the same time on the thread pool, and
                // both are awaited, so either one's exception reaches the catch. The Pardakht
                // fix-up that follows is started and not awaited. Its exceptions never reach this
                // catch, and the method can return before that fix-up ends.
                await Task.WhenAll(new List<Task>()
                {
                    Task.Run(()=>ChequeShOperationBusiness.FixDataAsync(contextGuid,EnSystem.My,token)),
                    Task.Run(()=>ChequeMOperationBusiness.FixDataAsync(contextGuid,EnSystem.My,token))
                });
                
                // ReSharper disable once UnusedVariable
                var  fixPardakhtTask = Task.Run(()=>PardakhtBusiness.FixDataAsync(contextGuid,EnSystem.My_Global,token));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
