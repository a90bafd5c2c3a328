/*
 * Looks up one customer by its Tafsil code and projects it into a compact business object, with
 * the account balance optionally limited to a set of Moein GUIDs. Without a transaction name the
 * context is disposed after the query. Cancellations come back to the caller as
 * OperationCanceledException; other errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>, ICustomerCompactRepository
    {
        /// <summary>
        /// Returns null when no customer matches the code; SingleOrDefaultAsync throws if several
        /// match.
        /// </summary>
        public async Task<CusCompactBusiness> GetAsync(string tranName, long? code, List<Guid> lstMoeinGuids = null,
            CancellationToken token = default)
        {
            using var jm = new JaegerMonitor(60000);
            Acc_ModelContext Db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            CusCompactBusiness ret = null;

            try
            {
                // A null list becomes empty so the Any() check inside the query can be evaluated.
                if (lstMoeinGuids == null)
                    lstMoeinGuids = new List<Guid>();
                // With GUIDs given, Account sums only accounts whose MoeinGuid is listed,
                // otherwise all accounts: balances 100 (Moein A) and -40 (Moein B) give 100 for
                // [A] and 60 for an empty list. The code filter runs on the projected Code, which
                // is Tafsil.Code.
                ret = await Db.Set<Customer>().Include(p => p.Tafsil).Select(p =>
                        new CusCompactBusinessWithEmptyConstructor()
                        {
                            ContextGuid = ContextGuid,
                            Account = lstMoeinGuids.Any() ? p.Tafsil.Accounts.Where(q => lstMoeinGuids.Contains(q.MoeinGuid)).Sum(w => w.Account) : p.Tafsil.Accounts.Sum(w => w.Account),
                            Guid = p.Guid,
                            Address1 = p.Address1,
                            Address2 = p.Address2,
                            Code = p.Tafsil.Code,
                            Description = p.Description,
                            Family = p.Family,
                            GroupGuid = p.GroupGuid,
                            GroupName = p.CusGroup.Name,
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
                            TafsilGroupGuid = p.Tafsil.TafsilGroupGuid,
                            SumAghsat = p.Tafsil.SumAghsat,
                            RoleGuid = p.RoleGuid,
                            Zip = p.Zip
                        })
                    .SingleOrDefaultAsync(p => p.Code == code, cancellationToken: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A cancellation reported only through the exception message is turned into
                // OperationCanceledException, so callers handle it like a token cancellation.
                if (ex.Message.Contains("Operation cancelled by user"))
                    throw new OperationCanceledException($"sqlexception=>{ex.Message}");
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            finally
            {
                // A context tied to a named transaction stays open for later calls in that
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                    await Db.DisposeAsync().ConfigureAwait(false);
            }

            return ret;
        }
    }
}
