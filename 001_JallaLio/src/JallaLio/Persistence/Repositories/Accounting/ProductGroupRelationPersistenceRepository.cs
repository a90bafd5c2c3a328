/*
 * Builds a map from product Guid to the Guids of the groups that product belongs to, for a given
 * list of products. The list is first saved through StimulQueryBusiness.SaveAsync under a
 * reference id, and the context's pending changes are saved. A SQL join against StimulQuery on
 * that id then selects the matching Acc_ProductGroupRelation rows. The class extends the shared
 * selection repository of the same name and uses its inherited dbContext, IsDisposed and
 * ContextGuid.
 */
using JallaLio.Model;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class ProductGroupRelationPersistenceRepository : SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroupRelationPersistenceRepository
    {
        #region -- Constructor -- 

        public ProductGroupRelationPersistenceRepository(ContextHolder db) : base(db) { }
        #endregion

        /// <summary>
        /// Returns null in four cases: the list is null or empty, the save reports an error, the
        /// repository is disposed, or the token is cancelled while reading. Otherwise the
        /// dictionary holds only products that have at least one valid group relation.
        /// </summary>
        public async Task<ConcurrentDictionary<Guid, List<Guid>>> GetDictionaryAsync(
            List<Guid> productGuidList, CancellationToken token, string tranName)
        {
            var useConnection = await dbContext.GetContextAsync(tranName, 60000);

            // SaveChangesAsync and the reader call below are made on the context cast to
            // Acc_ModelContext.
            var db = (Acc_ModelContext)useConnection;
            try
            {
                if (productGuidList == null || !productGuidList.Any())
                {
                    return null;
                }

                // The Guids are stored as StimulQuery rows tagged with refId.value. This lets the
                // join match the whole list through one @RefId parameter instead of one parameter
                // per Guid.
                var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, productGuidList, token, tranName);
                if (refId.HasError)
                {
                    return null;
                }

                // Pending changes on this context are saved before the raw query runs, so the
                // select reads the database after them.
                await db.SaveChangesAsync(token);

                string sql = "select ProductGuid,GroupGuid from Acc_ProductGroupRelation " +
                    "inner join StimulQuery on Acc_ProductGroupRelation.ProductGuid=StimulQuery.Guid where StimulQuery.RefrencedId=@RefId";
                var parameters = new List<SqlParameter> { new SqlParameter("@RefId", refId.value) };

                using (DbDataReader dr = await db.ExecuteReaderAsync(sql, parameters, tranName, token, CommandType.Text))
                {
                    ConcurrentDictionary<Guid, List<Guid>> _dic = new ConcurrentDictionary<Guid, List<Guid>>();
                    while (await dr.ReadAsync(token))
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
                        Guid productGuid = Guid.Empty;
                        Guid groupGuid = Guid.Empty;

                        if (dr["ProductGuid"] != DBNull.Value) productGuid = (Guid)dr["ProductGuid"];
                        if (dr["GroupGuid"] != DBNull.Value) groupGuid = (Guid)dr["GroupGuid"];

                        // Rows whose product or group Guid is null or empty are skipped.
                        if (productGuid != Guid.Empty && groupGuid != Guid.Empty)
                        {
                            // Example: rows (P,G1) and (P,G2) give P -> [G1, G2]. The first row
                            // finds no entry and creates a list; the second gets that same list
                            // back and appends to it, so the remove and re-add store the same list
                            // object under the key.
                            _dic.TryGetValue(productGuid, out var val);
                            if (val == null)
                            {
                                val = new List<Guid>();
                            }
                            val.Add(groupGuid);

                            _dic.TryRemove(productGuid, out var oldVal);
                            _dic.TryAdd(productGuid, val);
                        }


                    }

                    return _dic;
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                throw;
            }
            finally
            {
                // With no transaction name this method owns the context and disposes it, including
                // on the early null returns.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }
    }
}
