/*
 * Loads customers as compact business records, each with its filters applied, an account balance
 * and a phone number list. A database context is obtained for the transaction name, and optional
 * filters on status, name, family, code and guid narrow the query. ApplyTafsilGroupAccess then
 * runs on the results. Every exception is held until the context has been released, then rethrown.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using Customer = JallaLio.Entities.Customer;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>
                                                                                        , ICustomerCompactRepository
    {
        public async Task<List<CusCompactBusiness>> GetAllAsync(string tranName,
                                                                bool? status,
                                                                 string name,
                                                                 string family,
                                                                     long code,
                                                          Guid? guid, List<Guid> lstMoeinGuids, List<Guid> lstTafsilGroupGuids, CancellationToken token = default(CancellationToken))
        {
            using JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(GetAllAsync));

            // When tranName is empty, the method owns this context and disposes it once the work
            // is done. Otherwise the context stays open for the surrounding transaction.
            Acc_ModelContext db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, memberName: nameof(GetAllAsync)).ConfigureAwait(false);

            Stopwatch sw = Stopwatch.StartNew();
            Exception? tempException = null;
            // This stays 0 unless the query and post-processing both finish, and the final return
            // depends on it.
            int pageNumberRead = 0;

            List<CusCompactBusiness>? returnValue = null;

            #region Sum Column

            // A null list is replaced with an empty one so that the Any and Contains calls in the
            // projection have a list to work on. An empty list means all accounts are summed.
            if (lstMoeinGuids == null)
                lstMoeinGuids = new List<Guid>();

            #endregion

            try
            {
                try
                {
                    var q1N = db.Set<Customer>().Include(p => p.Tafsil).AsQueryable();
                    #region Contitions
                    // A null status, an empty name or family, a code of zero or less, or a null
                    // guid each leave that filter off.
                    if (status != null)
                        q1N = q1N.Where(w => w.Status == status);
                    if (!string.IsNullOrEmpty(name))
                        q1N = q1N.Where(w => w.Name == name);
                    if (!string.IsNullOrEmpty(family))
                        q1N = q1N.Where(w => w.Family == family);
                    if (code > 0)
                        q1N = q1N.Where(w => w.Tafsil.Code == code);
                    if (guid != null)
                        q1N = q1N.Where(w => w.Guid == guid);

                    #endregion

                    // Account is a sum of the Tafsil's account amounts. For example, with accounts
                    // 100 under Moein A and 50 under Moein B, a list of [A] gives 100 and an empty
                    // list gives 150. Address, description and group name are set to empty
                    // strings, and SumAghsat is set to zero.
                    var query = q1N.Select<Customer, CusCompactBusiness>(p => new CusCompactBusinessWithEmptyConstructor()
                    {
                        ContextGuid = this.ContextGuid,
                        Account = lstMoeinGuids.Any()
                           ? p.Tafsil.Accounts.Where(w => lstMoeinGuids.Contains(w.MoeinGuid)).Sum(w => w.Account)
                           : p.Tafsil.Accounts.Sum(w => w.Account),
                        Guid = p.Guid,
                        Address1 = "",
                        Address2 = "",
                        Code = p.Tafsil.Code,
                        Description = "",
                        Family = p.Family,
                        GroupGuid = p.GroupGuid,
                        GroupName = "",
                        IsBazaryab = p.IsBazaryab,
                        IsSupervisor = p.IsSupervisor,
                        IsEtebari = p.IsEtebari,
                        Modified = p.Modified,
                        Name = p.Name,
                        PicFace = p.PicFace,
                        PicSign = p.PicSign,
                        Special = p.Tafsil.IsSpecial,
                        Status = p.Status,
                        ServerStatus = p.ServerStatus,
                        TitleGuid = p.TitleGuid,
                        VisitorGuid = p.VisitorGuid,
                        Zip = p.Zip,
                        TafsilGroupGuid = p.Tafsil.TafsilGroupGuid,
                        SumAghsat = 0,
                        RoleGuid = p.RoleGuid,
                        PhoneNumbers = string.Join(",", p.Tafsil.TafsilNumber.Select(q => q.CalcedNumber)),
                    }).ToListAsync(token);

                    var returnResult = await query.ConfigureAwait(false);

                    // This receives the loaded list and the context before the list is copied into
                    // returnValue.
                    ApplyTafsilGroupAccess(db, lstTafsilGroupGuids, returnResult);

                    returnValue = returnResult == null ? null : returnResult.ToList();
                }
                catch (OperationCanceledException)
                {
                    // A cancellation is rethrown without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // A failure whose message, or inner message, contains the cancellation text is
                    // turned into an OperationCanceledException so callers see it as a
                    // cancellation. Other failures are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user") ||
                        (ex.InnerException != null && ex.InnerException.Message.Contains("Operation cancelled by user")))
                        throw new OperationCanceledException("sqlexception=>" + ex.Message); ;
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                pageNumberRead = 1;
            }
            catch (Exception ex)
            {
                // Each exception is held here, including cancellations, so the context below can
                // still be disposed before anything propagates.
                tempException = ex;
            }

            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync(methodName: nameof(GetAllAsync)).ConfigureAwait(false);

            if (tempException != null)
            {
                // Capture and Throw rethrow the held exception with its original stack trace.
                ExceptionDispatchInfo.Capture(tempException).Throw();
            }

            // This is reached only when no exception was held, so the result comes from the
            // completed query.
            if (pageNumberRead == 1)
                return returnValue;
            return null;
        }
    }
}
