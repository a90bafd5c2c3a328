/*
 * Stores and reads a department's web products through SQL Server stored procedures. Each product
 * is kept as its serialized form plus the key columns the procedures filter on. Reads go through
 * ReadAsync, which maps each row with LoadData, and writes go through ExecuteAsync. Both log
 * failures and report them as null or false instead of throwing, though ReadAsync lets
 * cancellation through. The public lookups differ only in the procedure and parameters they pass,
 * and single-product lookups take the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using Server.Core;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    /// <summary>
    /// The products of a department over SQL Server (Initializer.Dal.Product), written from its callers as the
    /// sibling classes (ClsPrdGroup, CLSPrdVahed, CLSProductAttribute) keep theirs: each row is saved with its
    /// serialized data and read back from it, through stored procedures named as theirs are.
    /// </summary>
    public class ClsProducts : IDalProduct
    {
        /// <summary>
        /// The product comes whole from the SerializedData column. The row's ID only fills in an Id
        /// of zero or less, so a serialized Id above zero wins over the column. A row that cannot
        /// be read is logged and gives null.
        /// </summary>
        private static WebProduct LoadData(SqlDataReader dr)
        {
            try
            {
                var ret = Serializable<WebProduct>.FromString(dr["SerializedData"].ToString());
                if (ret != null && dr["ID"] != DBNull.Value && ret.Id <= 0)
                    ret.Id = Convert.ToInt32(dr["ID"]);
                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>Runs one of the product procedures and maps its rows; null when it fails (logged).</summary>
        private static async Task<List<WebProduct>> ReadAsync(string procedure, CancellationToken token, params (string Name, object Value)[] parameters)
        {
            using var mon = new JaegerMonitor(procedure);
            try
            {
                var list = new List<WebProduct>();
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                using SqlCommand cmd = new SqlCommand($"[{procedure}]", cn) { CommandType = CommandType.StoredProcedure };
                // A null value is sent as DBNull, since a parameter whose value is null would
                // count as not supplied.
                foreach (var p in parameters)
                    cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                await cn.OpenAsync(token);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                while (await dr.ReadAsync(token))
                {
                    // Rows that LoadData cannot map are skipped, so the list may be shorter than
                    // the result set.
                    var row = LoadData(dr);
                    if (row != null)
                        list.Add(row);
                }
                return list;
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes to the caller. Any other failure is logged with the
                // procedure's name and gives null, which the lookups below pass on, or turn into 0
                // or into no product.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, procedure);
                return null;
            }
        }

        /// <summary>
        /// Takes no token, so a write runs to the end once started. Returns true only when the
        /// procedure ran without an exception.
        /// </summary>
        private static async Task<bool> ExecuteAsync(string procedure, params (string Name, object Value)[] parameters)
        {
            using var mon = new JaegerMonitor(procedure);
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                using SqlCommand cmd = new SqlCommand($"[{procedure}]", cn) { CommandType = CommandType.StoredProcedure };
                foreach (var p in parameters)
                    cmd.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, procedure);
                return false;
            }
        }

        public async Task<List<SaveResponse>> SaveAsync(short depId, long hashId, IEnumerable<WebProduct> lst, ENSource source, CancellationToken token)
        {
            var ret = new List<SaveResponse>();
            foreach (var item in lst ?? Enumerable.Empty<WebProduct>())
            {
                // Cancellation is checked between items. Items saved before it stay saved, but the
                // exception means no responses are returned for them.
                token.ThrowIfCancellationRequested();
                // As the group's save: a website edit is merged by the clients, another source's is fetched.
                item.ServerStatus = source == ENSource.WebSite ? ServerStatusForClient.Merge : ServerStatusForClient.FetchData;
                // ServerStatus is set before the save, so it is stored inside SerializedData along
                // with the rest of the item.
                bool saved = await ExecuteAsync("sp_Web_Products_SaveSerializedData", ("ID", item.Id), ("DepID", depId), ("hashId", hashId),
                    ("GUID", item.Guid), ("MasterGuid", item.MasterGuid), ("Name", item.Name), ("Code", item.IdProduct), ("Sku", item.Sku),
                    ("GuidGroup", item.GuidGroup), ("SerializedData", item.ToString(false)));
                // Each item gets a response even when its save fails, and a failure does not stop
                // the loop. For three items whose second fails, three responses come back; the
                // middle one is false, has no HostRefrenced, and names the procedure in its
                // message.
                ret.Add(new SaveResponse
                {
                    Guid = item.Guid,
                    Date = DateTime.Now,
                    SaveResultStatus = saved,
                    HostRefrenced = saved ? ClsConnection.HostPrefix + item.Guid : null,
                    Message = saved ? null : "sp_Web_Products_SaveSerializedData failed",
                });
            }
            return ret;
        }

        public Task<List<WebProduct>> GetAllAsync(int depId, CancellationToken cancellationToken = default)
            => ReadAsync("sp_Web_Products_SelectByDepartment", cancellationToken, ("DepID", depId));

        public Task<List<WebProduct>> GetAllAsync(int depId, Guid masterProductGuid, CancellationToken cancellationToken)
            => ReadAsync("sp_Web_Products_SelectByMasterGuid", cancellationToken, ("DepID", depId), ("MasterGuid", masterProductGuid));

        /// <summary>
        /// Counts by reading every product of the department; a failed read counts as 0.
        /// </summary>
        public async Task<int> Count(short depId, CancellationToken cancellationToken)
            => (await GetAllAsync(depId, cancellationToken))?.Count ?? 0;

        public Task<List<WebProduct>> GetAllAsync(short depId, long hashId, int partition, CancellationToken cancellationToken)
            => ReadAsync("sp_Web_Products_SelectByPartition", cancellationToken, ("DepId", depId), ("hashId", hashId), ("PartitionId", partition));

        public async Task<List<int>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken)
        {
            using var mon = new JaegerMonitor("GetPartitionsAsync");
            try
            {
                var ret = new List<int>();
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                using SqlCommand cmd = new SqlCommand("[sp_Web_Products_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };
                // Reads the first column of each row as an int partition number. Like ReadAsync,
                // it returns null on failure and rethrows cancellation.
                cmd.Parameters.AddWithValue("@DepID", depId);
                cmd.Parameters.AddWithValue("@hashId", hashId);
                await cn.OpenAsync(cancellationToken);
                using SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken);
                while (await dr.ReadAsync(cancellationToken))
                    ret.Add(Convert.ToInt32(dr[0]));
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// A client's read request: the products it names by guid, else those changed since its date; its groups
        /// narrow either list.
        /// </summary>
        public async Task<List<WebProduct>> GetAllAsync(ProductReadEventArgs request, short? depId, Guid? token)
        {
            List<WebProduct> ret;
            // Each guid is a separate query, with a missing department taken as 0, and guids that
            // find nothing are skipped. For example, guids A and B with B not found give [A].
            if (request?.ProductGuids?.Count > 0)
            {
                ret = new List<WebProduct>();
                foreach (var guid in request.ProductGuids)
                    if (await GetAsync(depId ?? 0, guid) is WebProduct product)
                        ret.Add(product);
            }
            else
                ret = await ReadAsync("sp_Web_Products_SelectByModified", default, ("DepID", depId), ("Modified", request?.Modified ?? DateTime.Now.AddYears(-20)));
            // The group filter runs after either read. A null list from a failed read stays null,
            // and a product whose group is not listed drops out.
            if (request?.GroupGuids?.Count > 0)
                ret = ret?.Where(p => request.GroupGuids.Contains(p.GuidGroup)).ToList();
            return ret;
        }

        /// <summary>A product's variations are the products under it as their master.</summary>
        public Task<List<WebProduct>> GetVarationsAsync(short depid, Guid guid) => GetAllAsync(depid, guid, default);

        public async Task<WebProduct> GetAsync(short depId, Guid guid)
            => (await ReadAsync("sp_Web_Products_SelectRowByGuid", default, ("DepID", depId), ("GUID", guid)))?.FirstOrDefault();

        async Task<IProduct> IDalProduct.GetAsync(short depId, Guid guid) => await GetAsync(depId, guid);

        public Task<List<WebProduct>> GetAllByCodeAsync(short depId, string code)
            => ReadAsync("sp_Web_Products_SelectByCode", default, ("DepID", depId), ("Code", code));

        public async Task<WebProduct> GetBySkuAsync(short depId, string sku)
            => (await ReadAsync("sp_Web_Products_SelectBySku", default, ("DepID", depId), ("Sku", sku)))?.FirstOrDefault();

        /// <summary>
        /// Parameters are passed by name, so their order here does not matter to the procedure.
        /// </summary>
        public async Task<WebProduct> GetAsync(short depId, int id)
            => (await ReadAsync("sp_Web_Products_SelectRow", default, ("ID", id), ("DepID", depId)))?.FirstOrDefault();

        /// <summary>As the group's search: filters and ordering are not applied, the department's products are.</summary>
        public Task<List<WebProduct>> SearchAsync(int depId, CancellationToken cancellationToken, Dictionary<string, string> filters, Dictionary<string, string> orderBy)
            => GetAllAsync(depId, cancellationToken);

        public Task<List<WebProduct>> GetAllAsync(short depId, string name)
            => ReadAsync("sp_Web_Products_SelectByName", default, ("DepID", depId), ("Name", name));

        /// <summary>
        /// A failed update is logged, and the returned task still completes normally.
        /// </summary>
        public Task UpdateSkuAsync(short depId, Guid prdGuid, string prdSku, bool force)
            => ExecuteAsync("sp_Web_Products_UpdateSku", ("DepID", depId), ("GUID", prdGuid), ("Sku", prdSku), ("Force", force));

        public Task UpdateBarcodeRelationsAsync() => ExecuteAsync("sp_Web_Products_UpdateBarcodeRelations");

        /// <summary>A department's products go when the department is deleted (ClsDepartment).</summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short depId)
        {
            var ret = new ReturnedSaveFuncInfo();
            // ExecuteAsync's false becomes an error entry on the result; true leaves the result
            // without errors.
            if (!await ExecuteAsync("sp_Web_Products_DeleteByDepID", ("DepID", depId)))
                ret.AddError("sp_Web_Products_DeleteByDepID failed");
            return ret;
        }

        /// <summary>
        /// The one instance that Program hands to the server's data layer as its product store.
        /// </summary>
        public static ClsProducts ProductsInstance { get; } = new ClsProducts();
    }
}
