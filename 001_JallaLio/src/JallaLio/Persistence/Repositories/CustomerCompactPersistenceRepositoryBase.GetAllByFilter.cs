using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using EntityCache.Filters;
using CustomerCompactFilter = EntityCache.Filters.CustomerCompactFilter;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Core;
using EntityCache.Business;
using PacketParser.Filters.Customer;

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>
        , ICustomerCompactRepository
    {
        #region Methods

        public virtual CusCompactBusiness Get(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
        {
            using var log = new JaegerMonitor($"Get");

            Acc_ModelContext context = (Acc_ModelContext)dbContext.GetContext(tranName, 60000, $"Get");

            try
            {
                if (lstMoeinGuids == null)
                    lstMoeinGuids = new List<Guid>();

                return context.Set<Customer>()
                .Include(p => p.Tafsil)
                .Select(p =>
                    new CusCompactBusinessWithEmptyConstructor()
                    {
                        ContextGuid = this.ContextGuid,
                        Account = lstMoeinGuids.Any() ?
                            p.Tafsil.Accounts.Where(q => lstMoeinGuids.Contains(q.MoeinGuid)).Sum(w => w.Account) :
                           p.Tafsil.Accounts.Sum(w => w.Account),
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
                    }).SingleOrDefault(p => p.Guid == guid);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    context.Dispose($"Get");
            }
        }

#if false // another version: its filter has Fields/Parameters/VisitorGuid and a Function<T> runner that exist nowhere; GetAllAsync(filter) is in CustomerCompactPersistenceRepositoryBase.Calls
        public virtual async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(CustomerCompactFilter filter, CancellationToken token, string tranName)
        {
            using var log = new JaegerMonitor($"GetAllAsync");


            Acc_ModelContext context = (Acc_ModelContext)dbContext.GetContext(tranName, 60000, $"GetAllAsync");

            try
            {
                if (!string.IsNullOrEmpty(filter.Fields))//اگر فیلد تعیین شده باشد
                {
                    return await new Function<CusCompactBusiness>()
                        .RunSelectFunctionAsync(context, ContextGuid, $"[dbo].[CustomerCompactGetAllAsyncFunction]({ filter.Parameters })", filter.Fields, token);
                }
                else
                {//اگر فیلد تعیین نشده باشد
                    return await context.Set<Customer>()
                        .Where(p =>
                                   (filter.VisitorGuid == null || p.VisitorGuid == filter.VisitorGuid))
                        .Select(p =>
                        new CusCompactBusinessWithEmptyConstructor()
                        {
                            ContextGuid = this.ContextGuid,
                            Guid = p.Guid,
                            Code = p.Tafsil.Code,
                            Description = p.Description,
                            Family = p.Family,
                            GroupGuid = p.GroupGuid,
                            GroupName = p.CusGroup.Name,
                            IsEtebari = p.IsEtebari,
                            Modified = p.Modified,
                            Name = p.Name,
                            Special = p.Tafsil.IsSpecial
                        })
                        .ToListAsync(token);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    context.Dispose($"GetAllAsync");
            }
        }
#endif

        public async Task<IEnumerable<CusCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token, string tranName)
        {
            using var log = new JaegerMonitor($"GetAllForSendToServerSniftsAsync");


            Acc_ModelContext context = (Acc_ModelContext)dbContext.GetContext(tranName, 60000, $"GetAllForSendToServerSniftsAsync");

            try
            {
                return await context.Set<Customer>()
                    .Where(p =>
                    p.ServerStatus != ServerStatusForClient.Deleted)
                    .Select(p =>
                    new CusCompactBusinessWithEmptyConstructor()
                    {
                        ContextGuid = this.ContextGuid,
                        Guid = p.Guid,
                        Code = p.Tafsil.Code,
                        Description = p.Description,
                        Family = p.Family,
                        GroupGuid = p.GroupGuid,
                        GroupName = p.CusGroup.Name,
                        IsEtebari = p.IsEtebari,
                        Modified = p.Modified,
                        Name = p.Name,
                        Special = p.Tafsil.IsSpecial
                    })
                    .ToListAsync(token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    context.Dispose($"GetAllForSendToServerSniftsAsync");
            }
        }
        #endregion
    }
}
