/*
 * Saves a reception and its accounting entries inside one database transaction, guarded by a
 * database semaphore. SaveAsync validates the entity and fixes its id, then writes it through the
 * cached repository and updates check status. Next it creates a sanad and either saves it alone or
 * joins it into a caller-supplied one. It also saves check attachments and reloads the saved row
 * into _oldReception. The finally block commits or rolls back a transaction this call opened,
 * hands successful saves to SaveTransactionDistinity and starts background buffer and server-send
 * work.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using EntityCache.WebService.Repository;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using static PacketParser.Utilities;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Business.Report;
using EntityCache.Core;
using EntityCache.Interfaces;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception
    {
        #region Operator

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal,
            bool awaitOnSemaphore = true,
            string CustomerUserName = "", string CustomerPassword = "",
            int timeout = 60000, bool await4send = false, short tryCount = 10, string tranName = "",
            CancellationToken token = default, SanadBusiness orderSanad = null, PacketParser.BusinessLayer.Interfaces.IMessageSender messageSender = null)
        {
            using var jaegermonitor = new JaegerMonitor("SaveAsync");

            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction and names it with a new Guid;
            // a supplied name means the caller's transaction is joined and this call never commits
            // or rolls it back.
            var isTransactionOwner = string.IsNullOrEmpty(tranName);
            if (isTransactionOwner)
            {
                var g = Guid.NewGuid();
                tranName = g.ToString();
            }

            // Stays false until the transaction has been begun, so an early cancel return or an
            // exception before that point keeps the finally block from calling TransactionDestiny.
            var result = false;
            var tranAction = ENAction.None;
            var res = new TaskCompletionSource<bool>();
            try
            {
                try
                {
                    // Before a non-temp save, server status is reset to IsNew and the host
                    // reference is cleared.
                    if (!_isTemp)
                    {
                        ServerStatus = ServerStatusForClient.IsNew;
                        HostRefrenced = null;
                    }

                    // All database work, up to the reload of _oldReception, runs inside this guard
                    // on _databaseSemaphore; awaitOnSemaphore, a 60000 timeout and the token are
                    // passed through.
                    using (var utl = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore,
                        awaitOnSemaphore,
                        "RecptionBusiness/SaveAsync",
                        60000,
                        token))
                    {
                        // On cancellation an error result is returned; result is still false, so
                        // no transaction is ended.
                        if (utl.Token.IsCancellationRequested)
                        {
                            return returnedValue.AddErrorTokenIsCancelled();
                        }

                        // With an Out source, sending to the server is turned off, and temp
                        // entities throw; the catch below records that throw as an error.
                        if (ClsCache.GetCache(this.ContextGuid).Source == ENSource.Out)
                        {
                            sendToServer = false;
                            if (IsTemp)
                            {
                                throw new System.NotImplementedException("IsTemp is NotImplemented in Accounting");
                            }
                        }

                        Modified = DateTime.Now;

                        if (isTransactionOwner)
                        {
                            // Only the owner begins the transaction; any error it reports is
                            // merged into returnedValue.
                            returnedValue.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager
                                .BeginTransactionAsync(tranName, memberName: "SaveAsync"), memberName: "SaveAsync");
                        }

                        result = true;

                        // An unset change status is treated as New.
                        if (ChangeStatus == EntityChangeSt.None)
                            ChangeStatus = EntityChangeSt.New;

                        // For a new entity, the current Id2 is checked for a clash: if an entity
                        // already exists under the Guid mapped from, say, id 15, a fresh id is
                        // taken from NextId2Async for StatusId and set.
                        if (ChangeStatus == EntityChangeSt.New)
                        {
                            int id = await this.GetId2Async(token, tranName);
                            if (await GetAsync(this.ContextGuid, await Id2ToGuidAsync(this.ContextGuid, id, token, tranName), system,
                                    token: token, tranName: tranName) != null)
                            {
                                id = await NextId2Async(this.ContextGuid, StatusId, token, tranName);
                                SetId2(id, token);
                            }
                        }

                        // The master order, if any, is passed to validation as its document type
                        // and Guid.
                        Tuple<Document, Guid> masterOrder = null;
                        if (_masterOrder != null)
                        {
                            masterOrder =
                                new Tuple<Document, Guid>(_masterOrder.FactorType, _masterOrder.Guid);
                        }

                        returnedValue.AddReturnedValue(
                            await this.CheckValidationAsync(system, false, tranName, masterOrder, token),
                            memberName: "SaveAsync");

                        // Outside FiscalPeriod, validation errors throw and are caught below. For
                        // FiscalPeriod, they fall through to the HasError check and come back as a
                        // plain result.
                        if (system != EnSystem.FiscalPeriod)
                        {
                            returnedValue.throwExceptionIfError();
                        }

                        // Returning here still runs the finally block, where an owner calls
                        // TransactionDestiny with HasError true.
                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }

                        await this.UpdateBeforeAccountAsync(system, token, tranName);
                        // MetaData is created if missing, and a Client system value is replaced by
                        // the system this save runs under.
                        if (MetaData ==null)
                            MetaData = new ReceptionMetaData();

                        if (MetaData.System == EnSystem.Client)
                        {
                            MetaData.System = system;
                        }
                        // FiscalPeriod saves pass that system directly; all others pass
                        // MetaData.System.
                        await SanadStatusReportBusiness.ApplySanadStatusIdAsync(ContextGuid, this,
                            system == EnSystem.FiscalPeriod ? system : MetaData.System, token: token,
                            tranName: tranName);

                        // The entity row is written through the reception repository, with
                        // tryCount passed through.
                        returnedValue.AddReturnedValue(
                            await ((IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>) ClsCache.GetCache(this.ContextGuid).CacheRepository.IReception)
                                .SaveAsync(this, tryCount, token, tranName),
                            memberName: "SaveAsync");

                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }

                        returnedValue.AddReturnedValue(
                            await this.UpdateCheckStatusAsync(system, tranName, false,
                                token: token), memberName: "SaveAsync");
                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }


                        int sanadId;
                        // Temp entities skip sanad work completely.
                        if (IsTemp == false)
                        {
                            var data = await GenerateSanadAsync(system, token, tranName);
                            // Without orderSanad, the generated sanad is validated (except under
                            // Order2Sanad and Client), numbered and saved with its cover details.
                            // With one, the new sanad is joined into it instead of being saved
                            // here.
                            if (orderSanad == null)
                            {
                                if (system != EnSystem.Order2Sanad && system != EnSystem.Client)
                                {
                                    await data.CheckValidationAsync(
                                            system, true, tranName, false,
                                            token, new Tuple<Document, Guid>(Document.Reception, this.Guid));
                                }

                                // Example: with SanadNo 0 and an Out source, a new number is taken
                                // from SanadBusiness.NextIdAsync and also written to the stored
                                // reception row before the sanad gets it.
                                if (this.SanadNo <= 0 && ClsCache.GetCache(this.ContextGuid).Source == ENSource.Out)
                                {
                                    sanadId = await SanadBusiness.NextIdAsync(this.ContextGuid, token: token, tranName: tranName);
                                    this.SanadNo = sanadId;

                                    returnedValue.AddReturnedValue(
                                        await ((IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>) ClsCache.GetCache(this.ContextGuid).CacheRepository.IReception)
                                            .SetSanadNoAsync(this.Guid,
                                                this.SanadNo, token, tranName), memberName: "SaveAsync");
                                }

                                data.SanadNo = SanadNo;
                                var listSanadDetails = await this.GetSanadCoverListAsync(system, tranName);
                                returnedValue.AddReturnedValue(
                                    await data.SaveAsync(system, token, true, tranName,
                                        listSanadDetails, true,
                                        new[] { new Tuple<Document, Guid>(Document.Reception, this.Guid) }));
                            }
                            else
                            {
                                returnedValue.AddReturnedValue(await orderSanad.JoinAsync(data,
                                        system,
                                        token),
                                    memberName: "SaveAsync");
                            }
                        }
                        
                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }

                        // Each check with added or removed files has them saved as attachments;
                        // checks with neither are skipped.
                        if (ListCheck?.Any() == true)
                        {
                            foreach (var item in ListCheck)
                            {
                                if (item?.AddedFiles?.Any() == true || item?.RemovedFiles?.Any() == true)
                                    returnedValue.AddReturnedValue(
                                        await BaseFileAttachmentBusiness.SaveAsync(this.ContextGuid, item.AddedFiles,
                                            item.RemovedFiles, token, ""), memberName: "SaveAsync");
                            }
                        }

                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }

                        // The date update runs for every system except Order2Sanad.
                        if (system != EnSystem.Order2Sanad)
                        {
                            returnedValue.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.UpdateDateMoaserAsync(this.Guid,
                                token, tranName));
                        }

                        if (returnedValue.HasError)
                        {
                            return returnedValue; // be tori baashe ke transaction rebck bzane 
                        }
                        //manage بخاطر اینکه بعد از سیو تاریخ ادیت تغییر می کند و به سرور ارسال نمی شود
                        _oldReception = await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.GetFromDbAsync(Guid, _masterOrder, system, token, tranName);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and turned into errors, so callers get a result
                    // instead of an exception.
                    Log.Error(ex, "");
                    returnedValue.AddReturnedValue(ex, "", memberName: "SaveAsync");
                }
            }
            finally
            {
                // The transaction is looked up here, before an owner ends it; the value is later
                // passed to SaveTransactionDistinity.
                var trans = await ClsCache.ObserveTransactionDistinity(this.ContextGuid,
                    tranName);
                // Only an owner that got as far as beginning the transaction ends it; HasError
                // chooses between rolling back and committing.
                if (isTransactionOwner && result)
                {
                    returnedValue.AddReturnedValue(
                        await ClsCache.TransactionDestiny(this.ContextGuid,
                            tranName,
                            returnedValue.HasError, true, "SaveAsync"), memberName: "SaveAsync");
                }

                // Follow-up work runs only on success. tranAction is still None when passed on,
                // and isTransactionOwner is passed along with the send settings.
                if (returnedValue.HasError == false)
                {
                    SaveTransactionDistinity(trans, system,
                        sendToServer,
                        tranAction,
                        await4send,
                        token,
                        priority,
                        messageSender,
                        CustomerUserName,
                        CustomerPassword,
                        timeout,
                        isTransactionOwner);

                    // With buffering enabled and an Out source, the order sanad buffer is
                    // recalculated on a background task, except for Order2Sanad saves; nothing
                    // awaits that task.
                    if (ClsCache.GetCache(this.ContextGuid).BufferEnable &&
                        ClsCache.GetCache(this.ContextGuid).Source == ENSource.Out)
                    {
                        if (system != EnSystem.Order2Sanad)
                        {
                            var _ = Task.Run(() => ClsCache.GetCache(this.ContextGuid).CacheRepository.OrderSanad.CalculateBufAsync());
                        }
                    }
                }

                // A failed save with an Out source starts a recalculation of the wait-transaction
                // buffer on a background task, likewise not awaited.
                if (returnedValue.HasError == true && ClsCache.GetCache(this.ContextGuid).Source == ENSource.Out)
                {
                    var _ = Task.Run(() => ClsCache.GetCache(this.ContextGuid).CacheRepository.WaitTransaction
                        .CalculateBufAsync());
                }

                {
                    // Whatever the outcome, when a reception web service exists,
                    // ForceToSendDataToServer runs on a newly started dedicated thread.
                    var rwss = ClsCache.GetCache(this.ContextGuid)?.WebService?.Reception;
                    if (rwss != null)
                    {
                        new System.Threading.Thread(new System.Threading.ThreadStart(rwss.ForceToSendDataToServer))
                            .Start();
                    }
                }


                res?.TrySetResult(true);
            }

            // The result gathers every merged error, including ones from the transaction end and
            // any caught exception.
            return returnedValue;
        }

        #endregion Operator
    }
}
