/*
 * Reads every row linked to one master Guid through the stored procedure
 * sp_Tolid_Hazine_SelectRowsByOrderID and maps each row to a TolidHazineBusiness. GetAllAsync gets
 * a context from the shared ContextHolder, opens a reader and passes each row to LoadData. The
 * context Guid captured in the constructor is handed to every item it creates. When no transaction
 * name is given, the context is disposed after the read; otherwise it is left open.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid;
internal class TolidHazineVersion5PersistenceRepository : ITolidHazineRepository, IPersistenceMasterRepository<TolidHazineBusiness>
{
    public ContextHolder DatabaseContext { get; private set; }
    private string ContextGuid;
    public TolidHazineVersion5PersistenceRepository(ContextHolder dbContext)
    {
        DatabaseContext = dbContext;
        // Null-conditional, so a null holder or a null Context yields a null ContextGuid rather
        // than an exception; that null then goes into each item's constructor.
        ContextGuid = dbContext?.Context?.Guid;
    }

    public void Dispose()
    {

    }
    public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<TolidHazineBusiness> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    public async Task<List<TolidHazineBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
    {
        List<TolidHazineBusiness> items = new List<TolidHazineBusiness>();
        // The context is looked up by tranName, which is why the finally block disposes it only
        // when tranName is null or empty.
        BaseModelContext context = await DatabaseContext.GetContextAsync(tranName);
        try
        {
            var parameteres = new List<SqlParameter>() { new SqlParameter("@MasterGuid", masterGuid) };

            using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Tolid_Hazine_SelectRowsByOrderID", parameteres, tranName, token))
            {
                // A master with no rows returns an empty list, never null.
                while ((await dr.ReadAsync()))
                {
                    items.Add(LoadData(dr));
                }
                dr.Close();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // A bare throw rethrows after logging and keeps the original stack trace for the
            // caller.
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync();
        }
        return items;
    }
    /// <summary>
    /// Columns holding DBNull are skipped, so the item keeps that property's default value. The
    /// direct casts expect the column types to match (Guid, decimal, int); a mismatch throws
    /// InvalidCastException, which is logged and rethrown. Any int is accepted for Type, even one
    /// with no named HazineType member.
    /// </summary>
    private TolidHazineBusiness LoadData(DbDataReader dr)
    {
        TolidHazineBusiness item = new TolidHazineBusiness(ContextGuid);
        try
        {
            if (dr["GUID"] != DBNull.Value)
                item.Guid = (Guid)dr["GUID"];
            if (dr["Price"] != DBNull.Value)
                item.Price = (decimal)dr["Price"];
            if (dr["Description"] != DBNull.Value)
                item.Description = dr["Description"].ToString();
            if (dr["Type"] != DBNull.Value)
                item.Type = (HazineType)((int)dr["Type"]);
            if (dr["TafsilGuid"] != DBNull.Value)
                item.TafsilGuid = (Guid?)dr["TafsilGuid"];
            // Unlike TafsilGuid, MoeinGuid is cast to a non-nullable Guid, so it stays at its
            // default when the column is null.
            if (dr["MoeinGuid"] != DBNull.Value)
                item.MoeinGuid = (Guid)dr["MoeinGuid"];

            return item;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
}
