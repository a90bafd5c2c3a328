/*
 * Loads one customer by guid as a compact business object, projecting fields from the customer,
 * its Tafsil and its group. The Account value is the sum over the Tafsil's accounts, limited to
 * the given Moein guids when any are passed. The context comes from dbContext keyed by the
 * transaction name and is disposed here only when no name is given. Cancellation-like errors
 * surface as OperationCanceledException; other errors are logged and rethrown.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Business;
using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;

#nullable disable

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>, ICustomerCompactRepository
    {
        public async System.Threading.Tasks.Task<CusCompactBusiness> GetAsync(List<Guid> lstMoeinGuids, Guid guid, string tranName = "", CancellationToken token = default)
        {
            // Declared with using var, so it is disposed when the method exits, after the finally
            // block has run.
            using var jaegerMonitor = new JaegerMonitor();

            // With a non-empty tranName the context is left open for the caller's transaction,
            // which is why disposal in the finally block is conditional.
            var contextWebDto = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, JaegerMonitor.TimeOutOfMethod).ConfigureAwait(false);

            CusCompactBusiness res = null;
            try
            {
                try
                {
                    // An empty list makes the Any() check below pick the unfiltered sum, so null
                    // means all accounts.
                    if (lstMoeinGuids == null)
                    {
                        lstMoeinGuids = new List<Guid>();
                    }

                    // The guid filter runs on the projected Guid; no match yields null, and more
                    // than one match throws, which is logged and rethrown below.
                    res = await (
                        from p in contextWebDto.Set<Customer>().Include(p => p.Tafsil)
                        select new CusCompactBusinessWithEmptyConstructor()
                        {
                            // With accounts of 100 under Moein A and 50 under Moein B, a list of
                            // [A] gives 100, while an empty list gives 150.
                            ContextGuid = this.ContextGuid,
                            Account = (lstMoeinGuids.Any() ? p.Tafsil.Accounts.Where(q => lstMoeinGuids.Contains(q.MoeinGuid)).Sum(w => w.Account) : p.Tafsil.Accounts.Sum(w => w.Account)),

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
                        }).SingleOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Rethrown unchanged so cancellations are not written to the error log.
                    throw;
                }
                catch (System.Exception e)
                {
                    // Errors whose message carries this cancellation text are turned into
                    // OperationCanceledException, with the original message prefixed, and skip the
                    // log.
                    if (e.Message.Contains("Operation cancelled by user"))
                    {
                        throw new OperationCanceledException("sqlexception=>" + e.Message);
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(e);
                        // A bare throw keeps the original stack trace after logging.
                        throw;
                    }
                }

                return res;
            }
            finally
            {
                // Only contexts opened without a transaction name are disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await contextWebDto.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
    }
}
