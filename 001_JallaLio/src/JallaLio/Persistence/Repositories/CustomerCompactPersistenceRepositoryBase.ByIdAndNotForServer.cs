using System;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using PacketParser.Filters.Customer;
using JallaLio.Model;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories;


public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>, ICustomerCompactRepository
{
    public async Task<CusCompactBusiness> GetByIdAsync(string tranName, long code, CancellationToken token)
    {

        // Disposed at method exit, so the span covers the whole call including context cleanup in
        // finally.
        using var monitoring = new JaegerMonitor();

        // Checked before a context is taken so a disposed repository never opens a connection.
        if (this.IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

        CusCompactBusiness? result = null;

     

        using var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

        try
        {

            // Code lives on the related Tafsil row, so this filter joins to it. If several
            // customers share a code, FirstOrDefaultAsync returns one of them with no defined
            // order; no match yields null.
            result = await dbContext.Customers
                                    .Where(x => x.Tafsil.Code == code)
                                    .Select(c=> new CusCompactBusinessWithEmptyConstructor()
                                    {
                                        ContextGuid = this.ContextGuid,
                                        Guid = c.Guid,
                                        Address1 = c.Address1,
                                        Address2 = c.Address2,
                                        Code = c.Tafsil.Code,
                                        Description = c.Description,
                                        Modified = c.Modified,
                                        Name = c.Name,
                                        PicFace = c.PicFace,
                                        PicSign = c.PicSign,
                                        Special = c.Tafsil.IsSpecial,
                                        Status = c.Status,
                                        ServerStatus = c.ServerStatus,
                                        TitleGuid = c.TitleGuid,

                                    })
                                    .FirstOrDefaultAsync(cancellationToken: token)
                                    .ConfigureAwait(false);


            return result;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // These driver messages appear when a query is cut off by cancellation or a closed
            // connection. Matching on message text means a change in wording or language turns
            // them back into ordinary errors.
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            string msgErr = $"{ex.Message}";

            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "GetByIdAsync");
            // The rethrown exception keeps only the message; the original type, stack trace and
            // inner exception are dropped, so callers cannot catch specific database exceptions.
            throw new Exception(msgErr);
        }
        finally
        {
            // The context is disposed here only when no transaction name was given. With a
            // tranName the context belongs to that transaction and must stay open for later calls
            // in it.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbContext.DisposeAsync("GetByIdAsync").ConfigureAwait(false);
            }
        }
    }

#if false // another version: GetQueryByFilter and the filter's From/Count exist nowhere; nothing calls it
    public async Task<IEnumerable<CusCompactBusiness>> GetListNotForServerAsync(string tranName, string? searchStr, CustomerCompactFilter filter, CancellationToken token)
    {

        using var monitoring = new JaegerMonitor();

        if (this.IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

        IEnumerable<CusCompactBusiness>? lstResult = null;

        using var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

        try
        {
            IQueryable<Customer>? entity = this.GetQueryByFilter(dbContext, filter);

            // Any() costs an extra round trip before the paged query. A null filter query or no
            // customers at all returns null, not an empty sequence, so callers must handle null
            // even though the signature is non-nullable.
            if (entity is null || entity.Any() == false)
            {
                return null;
            }

            // Ordering by Name is what makes Skip/Take paging stable across calls.
            // Skip(filter.From) and Take(filter.Count) are applied after excluding ForServer rows,
            // so From counts only non-server customers.
            lstResult = await entity.Where(c => c.ServerStatus != ServerStatusForClient.ForServer)
                                 .OrderBy(x => x.Name)
                                 .Skip(filter.From)
                                 .Take(filter.Count)
                                 .Select(c => new CusCompactBusinessWithEmptyConstructor()
                                 {
                                     ContextGuid = this.ContextGuid,
                                     Guid = c.Guid,
                                     Address1 = c.Address1,
                                     Address2 = c.Address2,
                                     Code = c.Tafsil.Code,
                                     Description = c.Description,
                                     Modified = c.Modified,
                                     Name = c.Name,
                                     PicFace = c.PicFace,
                                     PicSign = c.PicSign,
                                     Special = c.Tafsil.IsSpecial,
                                     Status = c.Status,
                                     ServerStatus = c.ServerStatus,
                                     TitleGuid = c.TitleGuid
                                 })
                                 .ToListAsync(cancellationToken: token)
                                 .ConfigureAwait(false);

            return lstResult;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            string msgErr = $"{ex.Message}";

            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "GetListNotForServerAsync");
            throw new Exception(msgErr);
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await dbContext.DisposeAsync("GetListNotForServerAsync").ConfigureAwait(false);
            }
        }
    }
#endif

    public async Task<IEnumerable<CusCompactBusiness>?> GetAllForSendToServerSniftsAsync(string tranName, CancellationToken token)
    {

        using var monitoring = new JaegerMonitor();

        if (this.IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

        IEnumerable<CusCompactBusiness>? result = null;


        using var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

        try
        {
            // Picks up to 50 random customers never uploaded (null SendToServerDate) or edited
            // after their last upload (SendToServerDate earlier than Modified). Ordering by
            // Guid.NewGuid() is translated to a per-row random sort in SQL, so repeated calls
            // spread across the backlog instead of returning the same first 50.
            var query = dbContext.Customers?.Where(q => q.SendToServerDate == null || q.SendToServerDate < q.Modified)
                ?.OrderBy(q => Guid.NewGuid())
                ?.Take(50);

            // Any() runs a separate query, and with a random order the 50 rows it sees need not be
            // the ones the following select returns. When nothing qualifies, result stays null
            // rather than an empty list.
            if (query is not null && query.Any())
            {
                result = await query.Select(p => new CusCompactBusinessWithEmptyConstructor()
                {
                    ContextGuid = this.ContextGuid,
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
                    Zip = p.Zip,
                    TafsilGroupGuid = p.Tafsil.TafsilGroupGuid,
                    SumAghsat = p.Tafsil.SumAghsat,
                    RoleGuid = p.RoleGuid,

                }).ToListAsync(token).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "", "GetAllForSendToServerSniftsAsync");
            // Unlike the other methods, this rethrows the original exception with its stack and
            // type intact.
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
            {
                await dbContext.DisposeAsync("GetAllForSendToServerSniftsAsync").ConfigureAwait(false);
            }
        }

        return result;
    }
}
