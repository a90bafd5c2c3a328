/*
 * Reads tafsil accounts in two ways. GetAccountsAsync queries the Tafsil set through the model
 * context and returns a map from each Guid to its Account value. GetAllAccountsAsync gets filtered
 * rows from AccountSpHandler and wraps them as TafsilBusiness objects. Both methods get a context
 * from eot by transaction name and wrap their work in a JaegerMonitor scope. Both log exceptions
 * through the shared error logger instead of throwing, and dispose the context only when no
 * transaction name was given.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using LogicalParticle.DataTransferObject;
using LogicalParticle.Interfaaces;
using LogicalParticle.LogInfo;
using EntityCache.ViewModel.Accounting;
using LogicalParticle.Acc;
using LogicalParticle.ACC;
using JallaLio.Model;
using LogicalParticle.Connections;
using WebErrorLogNF;
using LogicalParticle.WebErrorLogNF;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Utility;
using AccQueryHandler.AccCore.Query.Tafsil.GetHesabItmsListByPageOptimized;
using AccQueryHandler.AccCore.Query.Tafsil;
using AccQueryHandler.Sp.AccPresentation.Sample;
using GacParticle.Actions.Archive.Sample.GetAccountsAndCount;
using GacParticle.Actions.Archive.Sample.GetTafsilsBalance;
using GacParticle.Actions.Archive.Sample.GetTafsilsBalanceMobile;
using GacParticle.Actions.Archive.Sample.GetTafsilsDebitCredit;
using GacParticle.Actions.Archive.Sample.GetTafsilsTreeList;
using GacParticle.Actions.GeneralDataAcc.Sample.ChangeState;
using GacParticle.Actions.GeneralDataAcc.Sample.CheckIfExists;
using GacParticle.Actions.GeneralDataAcc.Sample.CreateOrUpdate;
using GacParticle.Actions.GeneralDataAcc.Sample.FilddingChild;
using GacParticle.Actions.GeneralDataAcc.Sample.FilddingNephew;
using GacParticle.Actions.GeneralDataAcc.Sample.GetHesabItms;
using GacParticle.Actions.GeneralDataAcc.Sample.GetHesabItmsListByPage;
using GacParticle.Actions.GeneralDataAcc.Sample.InsertIncomplete;
using GacParticle.Actions.GeneralDataAcc.Sample.InsertNoCheck;
using LogicalParticle.Entities.Acc.Sanad;
using LogicalParticle.FormNames;
using static LogicalParticle.DataTransferObject.ListOfDataTransferObject;
using Microsoft.Data.SqlClient;
using System.Data;
using JallaLio.Utility.Db;
using JallaLio.Entities.Accounting.Tafsil;
using AccQueryHandler.AccCore.Query.Tafsil.GetTafsilGdID;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Entities.Accounting.Tafsil>, ITafsilRepository
    {


        /// <summary>
        /// Builds a Guid-to-Account map over every row of the Tafsil set, using the context tied to
        /// tranName when one is given.
        /// </summary>
        public async Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(string tranName = null)
        {
            // Created before the try so that on failure the caller gets the entries added so far
            // rather than null; it is empty if the failure comes before enumeration starts.
            var result = new ConcurrentDictionary<Guid, decimal>();
            // The cast needs eot to return an Acc_ModelContext; any other type throws here,
            // outside the try, so the exception is not logged and nothing is disposed.
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using (JaegerMonitor jj = new JaegerMonitor("GetAccountsAsync"))
            {
                try
                {

                    // This projection is only a query and nothing runs yet; Any() and the foreach
                    // below each execute it against the database. Of the projected fields, only
                    // Guid and Account reach the result.
                    var accounts = context.Tafsil.Select(u => new TafsilBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = PacketParser.Entities.EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid


                    });

                    if (accounts != null && accounts.Any())
                    {
                        foreach (var account in accounts)
                        {
                            // TryAdd keeps the first value seen for a Guid, so rows (G, 10) then
                            // (G, 25) leave G mapped to 10.
                            result.TryAdd(account.Guid, account.Account);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The exception is logged and swallowed, and the method still returns the
                    // result as it stands.
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
                }
                finally
                {
                    // A null or empty tranName means the context is disposed here; with a name the
                    // context is left open.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }

                return result;
            }
        }
        #region ee
        /// <summary>
        /// Returns tafsil accounts filtered by level Guids, type and status as TafsilBusiness
        /// objects, or null if anything fails.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllAccountsAsync(IEnumerable<Guid> tafsilLevelGuids, HesabType? type,
               bool? status, string tranName, string search, System.Threading.CancellationToken token)
        {
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using (JaegerMonitor jj = new JaegerMonitor("GetAllTafsilAccountsAsync"))
            {
                try
                {
                    search = search ?? "";

                    // Level Guids are joined with commas, so two Guids give "g1,g2". A null list
                    // passes null and an empty list passes an empty string.
                    var desGuids = tafsilLevelGuids == null ? null : string.Join(",", tafsilLevelGuids);
                    // type and status are passed on unchanged, nulls included.
                    var tafsil = await AccountSpHandler.Instance.GetAccountsWithSearchAsync(desGuids, type, status);
                    // Select is deferred, so the wrapping runs each time the caller enumerates the
                    // result, after the finally block. Each enumeration creates new objects
                    // stamped with this repository's ContextGuid.
                    return tafsil.Select(u => new TafsilBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = PacketParser.Entities.EntityChangeSt.None,
                        ContextGuid = ContextGuid,

                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid

                    });

                }
                catch (Exception exception)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception);
                    // Callers must check for null, because a failure here yields null, not an
                    // empty sequence.
                    return null;
                }
                finally
                {
                    // The disposal rule is the same as in GetAccountsAsync: dispose only when no
                    // transaction name was given.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }

        #endregion
    }
}
