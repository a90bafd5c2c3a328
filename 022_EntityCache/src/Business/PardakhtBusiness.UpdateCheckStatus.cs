/*
 * Brings the stored status of the cheques on this payment in line with its current cheque lists,
 * both when it is saved normally and when isEbtal is true. CheckM lists received cheques and
 * CheckSh lists the payment's own cheques. _oldPardakht supplies the previously saved state, so
 * removed and newly added cheques can be told apart. Every save and removal result is added to one
 * ReturnedSaveFuncInfo, and any exception is caught and recorded there rather than rethrown.
 */
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using PacketParser;
using static EntityCache.Business.Core.BaseSanadBusiness<EntityCache.Business.PardakhtBusiness>;
using Entities = PacketParser.Entities;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {
        /// <summary>
        /// tranName is passed to every load, save and remove call, so all of them can share the
        /// caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateCheckStatusAsync(EnSystem system, bool isEbtal, CancellationToken token,string tranName= null)
        {
            var returnInfo = new ReturnedSaveFuncInfo();
            try
            {
                //چک های تکراری در لیست

                var source = ClsCache.GetCache(ContextGuid).Source;
                // Groups CheckM by GuidCheck and keeps only the groups with more than one entry.
                // For example, the entries A, A and B give the single pair (A, 2). A null CheckM
                // gives null, so no check is made.
                var duplicateChecks = CheckM?.GroupBy(p => p.GuidCheck)
                    .Select(p => new Tuple<Guid, int>(p.Key, p.Count()))
                    .Where(p => p.Item2 > 1);
                // Throwing here jumps to the catch block before any cheque is changed, so the
                // duplicate message ends up in returnInfo.
                if (duplicateChecks != null && duplicateChecks.Any())
                    throw new Exception("اسناد دریافتنی ذیل بیش از یکبار در برگه پرداخت درج شده اند\r\n" +
                                        string.Join(",", duplicateChecks.Select(p => p.Item1)));
                if (!isEbtal)
                {
                    //حذف اسنادی که از پرداخت حذف می شوند و تغییری نکرده اند
                    foreach (var item in _oldPardakht?.CheckM ?? new List<PardakhtCheckMBusiness>())
                    {

                        // Skips received cheques that are still on the payment. Only the ones
                        // dropped since the last save are reverted to vagozarshode.
                        if (CheckM?.Any(p => p.GuidCheck == item.GuidCheck) == true) continue;

                        var def = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck,token, tranName);
                        def.Status = ENUMCheck.vagozarshode;

                        // source is read once above, so every status change in this method uses
                        // the same client or server check.
                        if (source == ENSource.Client)
                            def.ServerStatus = ServerStatusForClient.تایید_شده;
                        returnInfo .AddReturnedValue( await def.SaveAsync(system, 10, token,tranName));

                        // Finds the operations recorded by this payment (AsGuid is its Guid, with
                        // type حواله_خزانه) for the dropped cheque.
                        var increase = new ChequeMOperationFilter
                        {
                            AsGuid = Guid, 
                            ChequeGuid = item.GuidCheck,
                            AsType = Document.حواله_خزانه
                           
                        };
                        
                        // Only removes the vagozarshode to تبدیل_به_سند transition. A null
                        // OldState counts as None, so such an operation is kept.
                        var drl = (await ChequeMOperationBusiness.GetAllAsync(ContextGuid, increase, token, tranName))
                            ?.Where(q => q.OldState.GetValueOrDefault(ENUMCheck.None) == ENUMCheck.vagozarshode &&
                                         q.NewState == ENUMCheck.تبدیل_به_سند);
                        if (drl is not null && drl.Any())
                            foreach (var old in drl)

                                returnInfo .AddReturnedValue(await old.RemoveAsync(system, false, 1, token, tranName));
                    }
                }


                //سند های جدید لیست
                if (!isEbtal)
                    foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                    {
                        // Cheques already on the old payment were handled on an earlier save and
                        // are skipped. When system is Import, the whole loop does nothing.
                        if (_oldPardakht?.CheckM?.Any(p => p.GuidCheck == item.GuidCheck) == true ||
                        system==EnSystem.Import)
                            continue;

                        var def = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck,token, tranName);
                        // A cheque that cannot be loaded is skipped without adding an error.
                        if (def == null)
                            continue;

                        def.Status = ENUMCheck.تبدیل_به_سند;
                        if (source == ENSource.Client)
                            def.ServerStatus = ServerStatusForClient.تایید_شده;
                        returnInfo .AddReturnedValue(await def.SaveAsync(system, 10, token,tranName));
                    }


                // When isEbtal is true, every cheque in the current CheckM is set to vagozarshode,
                // with no comparison against _oldPardakht.
                if (isEbtal)
                    //سند های جدید لیست برای سند ابطالی
                    foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                    {
                        var def = await ReceptionCheckBusiness.GetAsync(ContextGuid, item.GuidCheck,token, tranName);
                        def.Status = ENUMCheck.vagozarshode;
                        if (source == ENSource.Client)
                            def.ServerStatus = ServerStatusForClient.تایید_شده;
                        returnInfo .AddReturnedValue(await def.SaveAsync(system, 10, token, tranName));
                    }

                if (isEbtal)
                {
                    // Loads every CheckSh row stored under this payment's Guid. Each row is then
                    // reloaded on its own by its Guid before its status is read.
                    var chOld = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, Guid ,token, tranName);
                    foreach (var item in chOld ?? new List<PardakhtCheckShBusiness>())
                    {
                        var chSh = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid,token, tranName);
                        // For a paid cheque, only the operation with the highest Ordinal is
                        // removed. For example, with ordinals 1, 2 and 3, only the operation with
                        // ordinal 3 is removed.
                        if (chSh.Status == ENCheckSHStatus.Pardakht_Shode)
                        {
                            var filter= new ChequeShOperationFilter
                            {
                                ChequeGuid = chSh.Guid
                            };
                            var list= (await ChequeShOperationBusiness.GetAllAsync(ContextGuid, filter, token, 
                                tranName))?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (list is not null)
                            returnInfo .AddReturnedValue(await list.RemoveAsync(10, token,tranName));
                        }
                        else if (chSh.Status == ENCheckSHStatus.تایید_شده)
                        {
                            chSh.Status = ENCheckSHStatus.Pardakht_Shode;
                            if (source == ENSource.Client)
                                chSh.ServerStatus = ServerStatusForClient.تایید_شده;
                            returnInfo .AddReturnedValue(await chSh.SaveAsync(system, 10, token,tranName));
                        }
                        else
                        
                            returnInfo .AddError($"ChequeSh \r\n Status:{chSh.Status.GetDisplay()} \r\n MasterGuid: {Guid}","","UpdateCheckStatusAsync");
                    }
                }
                else
                {
                    //حذف اسنادی که از سند به بعد حذف می شوند
                    var oldCheckSh = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, Guid, token, tranName);
                    // Keeps only the stored rows whose Guid is missing from the current CheckSh.
                    // If CheckSh is null, the Contains test yields null, which is not true, so
                    // every stored row is processed.
                    foreach (var item in oldCheckSh?
                                 .Where(q => CheckSh?.Select(u => u.Guid).Contains(q.Guid) != true)
                                 .ToList() ?? new List<PardakhtCheckShBusiness>())
                    {
                        var chSh = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid,token, tranName);
                        if (chSh.Status == ENCheckSHStatus.Pardakht_Shode)
                        {
                            var filter= new ChequeShOperationFilter
                            {
                                ChequeGuid = chSh.Guid
                            };
                            var list= (await ChequeShOperationBusiness.GetAllAsync(ContextGuid, filter, token, 
                                tranName))?.OrderByDescending(q => q.Ordinal).FirstOrDefault();
                            if (list is not null)
                            returnInfo .AddReturnedValue(await list.RemoveAsync(10, token,tranName));
                        }
                        else if (chSh.Status == ENCheckSHStatus.تایید_شده)
                        {
                            chSh.Status = ENCheckSHStatus.Pardakht_Shode;
                            if (source == ENSource.Client)
                                chSh.ServerStatus = ServerStatusForClient.تایید_شده;
                            returnInfo .AddReturnedValue(await chSh.SaveAsync(system, 10, token,tranName));
                        }
                        else
                            throw new ArgumentException($"ChequeSh \r\n Status:{chSh.Status.GetDisplay()} \r\n MasterGuid: {Guid}");

                    }
                }
            }
            catch (Exception ex)
            {
                // Callers must inspect returnInfo for failures, because the exception is logged
                // and stored but never propagated.
                returnInfo.AddReturnedValue(ex, "", "UpdateCheckStatusAsync");
                Log.Error(ex, "");
            }
            return returnInfo;
        }
    }
}
