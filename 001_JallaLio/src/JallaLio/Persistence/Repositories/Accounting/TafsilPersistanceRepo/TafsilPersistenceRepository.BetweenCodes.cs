/*
 * Reads Tafsil rows as TafsilBusiness objects whose Code falls within optional inclusive bounds,
 * copying each row field by field and marking it unchanged. The context comes from the named
 * transaction. It is disposed here only when the transaction name is null or empty. Database
 * errors other than cancellation are logged and give a null result instead of an exception.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using JallaLio.Entities.Persistance;
using Microsoft.EntityFrameworkCore;
using PacketParser.Classes;
using PacketParser.Entities.Help;
using JallaLio.Entities.Acc;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>,
        ITafsilRepository
    {
        public async Task<IEnumerable<TafsilBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, string tranName)
        {
            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using (var jm = new JaegerMonitor("GetAllBetweenCodesAsync"))
            {
                IEnumerable<TafsilBusiness> data = null;
                try
                {
                    // The projection is built into the query, so any field not listed here keeps
                    // its default value. ContextGuid comes from this repository, not from a
                    // column.
                    IQueryable<TafsilBusinessWithEmptyConstructor> qeury = context.Tafsil
                        .Select(u => new TafsilBusinessWithEmptyConstructor
                        {
                            ChangeStatus = EntityChangeSt.None,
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
                            TafsilGroupGuid = u.TafsilGroupGuid,
                        });

                    // A null bound leaves that side open. With code1 = 100 and code2 = null, every
                    // row with Code of 100 or more is returned. If code1 is greater than code2, no
                    // row matches.
                    if (code1 != null)
                        qeury = qeury.Where(p => p.Code >= code1);

                    if (code2 != null)
                        qeury = qeury.Where(p => p.Code <= code2);

                    try
                    {
                        data = await qeury.ToListAsync();
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation reaches the caller unchanged instead of being logged as an
                        // error.
                        throw;
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        // Callers must tell this null apart from an empty list, which means the
                        // query ran and no row matched.
                        data = null;
                    }
                }
                finally
                {
                    // A non-empty tranName means the context belongs to an ongoing transaction, so
                    // it stays open for the caller.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync();
                }

                return data;
            }
        }
    }
}
