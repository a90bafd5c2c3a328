/*
 * Transfers product unit rows from the SQL Server table Products_vahed into the accounting store,
 * and provides lookup, save and delete for single units. SaveOnAccountingV5 reads every row
 * through list_Server_PrdVahedAsync, maps the rows and saves them as a batch. It reports progress
 * and the outcome to the shared transfer aggregator. Each row read by LoadData, and each unit
 * written by Save, goes into a static dictionary keyed by Id. Every Get overload checks that
 * dictionary before it queries the database, and Delete removes the entry. The dictionary is
 * process-wide, so it is shared across all connection strings.
 */
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix;

public class clsPrdVahed
{
    /// <summary>
    /// Process-wide cache keyed by unit Id, where each write replaces the whole entry rather than
    /// merging into it. The Guid and name lookups scan its values one by one.
    /// </summary>
    static ConcurrentDictionary<short, WebPrdVahed> _dic = new ConcurrentDictionary<short, WebPrdVahed>();


    public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system,
        string connectionString, EntityCache.TransferSqquestAggregator transferwaiter,
        PacketParser.Settings.Accounting.TransferSettings sett)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            using (new JaegerMonitor("SaveOnAccountingV5"))
            {
                // When the settings flag is already set, the transfer is skipped: the waiter is
                // completed with success and an empty result is returned. The finally block still
                // runs on this path, so the flag stays true and the result is completed and
                // recorded there again.
                if (sett.PrdVahed)
                {
                    transferwaiter.PrdVahed.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddProductInformation("شروع عملیات انتقال واحد های کالا");
                // A default token means this read cannot be cancelled. A null list comes back if
                // the table is absent.
                List<WebPrdVahed> d = await list_Server_PrdVahedAsync(default, connectionString);
                List<EntityCache.Business.PrdVahedBusiness> prdBusiness = await EntityCache.Mapping.BusinessMappers
                    .PrdVahedMapper.Instance.MapListAsync(contextGuid, d);
                // Errors reported by SaveRangeAsync are merged into ret, so the HasError check
                // below sees them without an exception being thrown.
                ret.AddReturnedValue(await EntityCache.Business.PrdVahedBusiness.SaveRangeAsync(system, prdBusiness, 10, true));
                if (ret.HasError)
                {
                    transferwaiter.AddProductError("خطا در ذخیره واحدهای کالا " + ret.GetErrorMessage());
                    return ret;
                }

                // If the mapper returned null, the null-conditional Count leaves the count empty
                // in the message.
                transferwaiter.AddProductSuccess(string.Format("پایان عملیات انتقال واحد های کالا با انتقال {0} واحد",
                    prdBusiness?.Count));
            }
        }
        catch (Exception e)
        {
            ret.AddReturnedValue(e);
            Log.Error(e, "");
            transferwaiter.AddProductError("خطا در عملیات انتقال واحد های کالا " + e.Message);
        }
        finally
        {
            // Runs on every exit, including the early returns. The flag records success so that a
            // later run skips the transfer. The waiter's task completes with the same success
            // value, so anything awaiting PrdVahed.TaskStatus is released even after an exception.
            sett.PrdVahed = !ret.HasError;
            transferwaiter.PrdVahed.TaskStatus.TrySetResult(!ret.HasError);
            transferwaiter.ReturnedResult.AddReturnedValue(ret);
        }


        return ret;
    }
    /// <summary>
    /// Converts the current reader row to a unit and refreshes the cache entry for its Id. The
    /// direct casts require id to be smallint, statuse to be bit and Guid to be uniqueidentifier,
    /// so a NULL or a differently typed column throws.
    /// </summary>
    static WebPrdVahed LoadData(SqlDataReader dr)
    {
        WebPrdVahed prd = new WebPrdVahed();
        // A row that fails to convert is logged and the exception is rethrown to the caller,
        // so no partially filled object is returned.
        try
        {
            prd.Id = (short)dr["id"];
            prd.Name = dr["name"].ToString() ?? "";
            prd.Status = (bool)dr["statuse"];
            prd.Description = dr["description"].ToString() ?? "";
            prd.Guid = (Guid)dr["Guid"];
            // Removing and then adding replaces any older object that has the same Id with this
            // freshly read one.
            _dic.TryRemove(prd.Id, out WebPrdVahed b);
            _dic.TryAdd(prd.Id, prd);

        }
        catch (Exception exception)
        {
            Log.Error(exception,"");
            throw;
        }

        return prd;
    }
    /// <summary>
    /// Reads all rows only after SqlServerTableInformation confirms that Products_vahed exists, and
    /// returns null otherwise. Cancellation is checked once per row, so a cancelled token stops the
    /// read partway with OperationCanceledException, which is rethrown.
    /// </summary>
    public static async Task<List<WebPrdVahed>> list_Server_PrdVahedAsync(CancellationToken token,
        string connectionString)
    {
        using var monitor = new JaegerMonitor("list_Server_PrdVahedAsync");

        try
        {
            var serverTableInformations = await SqlServerTableInformation.GetAllAsync(connectionString, new[]
            {
                "Products_vahed"
            })!;
            if (serverTableInformations?.Any() != true) return null;
            List<WebPrdVahed> list = new List<WebPrdVahed>();
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("Select * From Products_vahed", sqlConnection);

            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                token.ThrowIfCancellationRequested();
                list.Add(LoadData(dr));
            }

            sqlConnection.Close();

            return list;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (ThreadAbortException)
        {
            // A thread abort yields null instead of a partial list.
            return null;
        }
        catch (Exception exception)
        {
            Log.Error(exception,"");
            // Other failures are logged and rethrown, unlike the null returned for a missing table or
            // a thread abort.
            throw;
        }
    }
    /// <summary>
    /// Checks the cache by Guid first, then calls the stored procedure. Any failure is logged and
    /// null is returned, so callers cannot tell a missing unit from a database error.
    /// </summary>
    public static WebPrdVahed Get(Guid guid, string connectionString)
    {
        WebPrdVahed prd = null;
        try
        {
            prd = _dic.Values.FirstOrDefault(p => p.Guid == guid);
            if (prd != null) return prd;
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("sp_Productsvahed_SelectRowByGuid", sqlConnection);
            cmd.Parameters.AddWithValue("@guid", guid);
            cmd.CommandType = CommandType.StoredProcedure;
            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                prd = LoadData(dr);
            }

            sqlConnection.Close();
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }

        return prd;
    }
    /// <summary>
    /// The cache is indexed by Id, so this overload finds cached units directly. A database hit
    /// also fills the cache through LoadData.
    /// </summary>
    public static WebPrdVahed Get(short id, string connectionString)
    {
        WebPrdVahed prd = null;
        try
        {
            if (_dic.TryGetValue(id, out prd) && prd != null) return prd;

            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("sp_Productsvahed_SelectRowByID", sqlConnection);
            cmd.Parameters.AddWithValue("@id", id);
            cmd.CommandType = CommandType.StoredProcedure;
            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                prd = LoadData(dr);
            }

            sqlConnection.Close();
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }

        return prd;
    }
    public static WebPrdVahed Get(string name, string connectionString)
    {
        WebPrdVahed prd = null;
        try
        {
            // The name is normalized with FixString before both the cache comparison and the
            // query. A null or empty name returns null without touching the database. Cached names
            // are compared as stored, so a cache match depends on the stored name already
            // equalling the normalized form.
            name = (name == null ? null : PacketParser.Text.FixString(name)) ?? "";
            if (string.IsNullOrEmpty(name)) return prd;
            prd = _dic.Values.FirstOrDefault(p => p.Name == name);
            if (prd != null) return prd;
            using SqlConnection sqlConnection = new SqlConnection(connectionString);
            SqlCommand cmd = new SqlCommand("sp_Productsvahed_SelectRowByName", sqlConnection);
            cmd.Parameters.AddWithValue("@name", name);
            cmd.CommandType = CommandType.StoredProcedure;
            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                prd = LoadData(dr);
            }

            sqlConnection.Close();
        }
        catch (Exception e)
        {
            Log.Error(e,"");
        }

        return prd;
    }
    /// <summary>
    /// Writes through sp_Products_vahed_Save, sending a null description or name as an empty
    /// string. The unit's Guid is not passed as a parameter.
    /// </summary>
    public static ReturnedSaveFuncInfo Save(WebPrdVahed prd, string connectionString)
    {
        ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
        try
        {
            using (SqlConnection sqlConnection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("sp_Products_vahed_Save", sqlConnection)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                cmd.Parameters.AddWithValue("@Statuse", prd.Status);
                cmd.Parameters.AddWithValue("@id", prd.Id);
                cmd.Parameters.AddWithValue("@Description", prd.Description ?? "");
                cmd.Parameters.AddWithValue("@Name", prd.Name ?? "");
                sqlConnection.Open();
                cmd.ExecuteNonQuery();
                sqlConnection.Close();
            }

            // The cache is updated only after the procedure succeeds, and it holds the caller's
            // own object. Later changes to that object are therefore visible through Get without a
            // save.
            _dic.TryRemove(prd.Id, out WebPrdVahed b);
            _dic.TryAdd(prd.Id, prd);
        }
        catch (Exception e)
        {
            Log.Error(e,"");
            returned.AddReturnedValue(e);
        }

        return returned;
    }
    public static ReturnedSaveFuncInfo Delete(WebPrdVahed prd, bool status, string connectionString)
    {
        ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
        try
        {
            using (SqlConnection sqlConnection = new SqlConnection(connectionString))
            {
                sqlConnection.Open();
                SqlCommand cmd = new SqlCommand("[sp_ProductsVahed_DeleteRow]", sqlConnection)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                // The short Id is widened to an Int parameter here, whereas Save and the Id lookup
                // pass it through AddWithValue.
                cmd.Parameters.Add("@ID", SqlDbType.Int).Value = prd.Id;
                cmd.Parameters.Add("@st", SqlDbType.Bit).Value = status;
                cmd.ExecuteNonQuery();
                sqlConnection.Close();
            }

            _dic.TryRemove(prd.Id, out WebPrdVahed b);
        }
        catch (Exception e)
        {
            returned.AddReturnedValue(e);
            Log.Error(e,"");
        }

        return returned;
    }
}
