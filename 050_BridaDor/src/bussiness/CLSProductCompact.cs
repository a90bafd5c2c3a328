/*
 * Loads a compact product list for one department through a stored procedure, turning each row
 * into a WebProductCompact and skipping rows that cannot be read. GetAll drives the reader
 * asynchronously and calls LoadData for each row. One shared instance is exposed through
 * ProductsCompactInstance.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace BridaDor.bussiness
{
    public class CLSProductCompact
    {
        /// <summary>
        /// Returns all compact products of the department, or null when cancellation is requested
        /// before the connection opens or when any error occurs. A cancellation noticed inside
        /// LoadData raises OperationCanceledException, which is not the rethrown
        /// OperationAbortedException. It is therefore logged by the general catch and also ends as
        /// null.
        /// </summary>
        public async Task<List<WebProductCompact>> GetAll(int DepId, CancellationToken cancellationToken = new CancellationToken())
        {
            using (var monitor = new JaegerMonitor("GetAll(int DepId, CancellationToken cancellationToken = new CancellationToken())"))
            {
                try
                {
                    List<WebProductCompact> list = new List<WebProductCompact>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        using (var cmd = new SqlCommand("[sp_Web_ProductsCompactBussiness_SelectByDepartment]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                        {
                            if (cancellationToken.IsCancellationRequested) return null;
                            cmd.Parameters.AddWithValue("@DepId", DepId);
                            await cn.OpenAsync();
                            using (var dr = await cmd.ExecuteReaderAsync())
                            {
                                while (await dr.ReadAsync())
                                {
                                    var temp = LoadData(dr, cancellationToken);
                                    if (temp != null)
                                        list.Add(temp);
                                }

                                cmd.Connection.Close();
                                return list;
                            }
                        }
                    }
                }
                catch (System.Data.OperationAbortedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Maps the current row, or logs and returns null if a value is missing or has the wrong
        /// type. statuse is cast straight to bool and Guid is parsed from text, so a DBNull in
        /// either column drops the whole row.
        /// </summary>
        private WebProductCompact LoadData(System.Data.SqlClient.SqlDataReader dr, CancellationToken token)
        {
            try
            {
                token.ThrowIfCancellationRequested();
                WebProductCompact ret = new WebProductCompact
                {
                    Amount = Utilities.ParseTofloat(dr["Amount"].ToString()), // موجودی انبار میباشد
                    Status = (bool)dr["statuse"],
                    IdProduct = dr["ID"] == DBNull.Value ? "" : dr["ID"].ToString(),
                    Name = dr["name"].ToString(),
                };
                // Sell1 is set from the Sell1 column.
                if (dr["Sell1"] != DBNull.Value)
                    ret.Sell1 = Utilities.ParseToDecimal(dr["Sell1"].ToString());
                // Code is the ID column parsed as a long, while IdProduct keeps the same column as
                // text, or "" when it is null.
                ret.Code = Utilities.ParseToLong(dr["ID"].ToString());
                ret.Guid = Guid.Parse(dr["Guid"].ToString());
                if (dr["Discount_Percent"] != DBNull.Value)
                    ret.DiscountPercent = (decimal)(double)dr["Discount_Percent"];
                if (dr["Special"] != DBNull.Value)
                    ret.Special = (bool)dr["Special"];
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

        private static class NestedProductCompact
        {
            internal static readonly CLSProductCompact ProductsCompactInstance = new CLSProductCompact();
        }

        public static CLSProductCompact ProductsCompactInstance => NestedProductCompact.ProductsCompactInstance;
    }
}
