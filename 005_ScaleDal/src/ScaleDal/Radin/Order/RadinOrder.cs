/*
 * Reads sale receipts from the Radin SQL Server database and marks them as read. ReadSalesAsync
 * calls GetAllAsync, which reads rows from sp_ReceiptHeader_Select. For each row, LoadDataAsync
 * fills a RadinOrder and fetches its lines through RadinOrderDetail.GetAllAsync on a second
 * connection keyed by RowId. The finished list goes to RadinOrderMapper, which turns each order
 * into a FactorModel. MarkAsReadAsync takes one of those FactorModel objects and uses the ScaleNo,
 * DateM and Number that the mapper filled in. Each method logs a failure through the static
 * Serilog Log and rethrows it.
 */
using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin.Order
{
    public class RadinOrder
    {
        public int Serial_no { set; get; }
        public string? Gorfeh_name { set; get; }
        public int Total_tax { set; get; }
        public int Total_items { set; get; }
        public int Total_weights { set; get; }
        public int Total_amounts { set; get; }
        public int Discount_supercharge { set; get; }
        public byte Invoice_type { set; get; }
        public byte Workstation_number { set; get; }
        
        /// <summary>
        /// Read from an int column and narrowed to byte in LoadDataAsync.
        /// </summary>
        public byte Total_item_from_plu { set; get; }
        public DateTime Receipt_time { set; get; }
        public int Receipt_no { set; get; }
        public string? User_name { set; get; }
        public byte Tax { set; get; }

        // این دو فیلد از دیتابیس رادین می آیند
        // و آی دی هدر سفارش هستند
        // ریز سفارشات با ای دی هدر به آن ارجاع دارند
        public int RowId { set; get; }
        public string WorkstationIp { set; get; }

        /// <summary>
        /// Filled by LoadDataAsync with the sp_ReceiptDetail_Select rows for this header's RowId,
        /// and mapped by RadinOrderMapper into FactorModel.Items.
        /// </summary>
        public List<RadinOrderDetail>? DetailList { set; get; }

        /// <summary>
        /// Only the mapping step receives the token; the database reads in GetAllAsync don't
        /// observe it. Any database or mapping error is logged and rethrown, so the caller sees it.
        /// </summary>
        public static async Task<List<FactorModel>> ReadSalesAsync(string radinSqlConnectionString, ILogger logger, CancellationToken token)
        {
            try
            {
                var sales = await RadinOrder.GetAllAsync(radinSqlConnectionString);
                return await RadinOrderMapper.Instance.MapListAsync("", sales, null, "", token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        //گذاشتن علامت خوانده شده بر روی سطر هایی که در برناامه تراز خوانده می شود
        public static async Task MarkAsReadAsync(string radinSqlConnectionString, FactorModel order)
        {
            try
            {
                using (var cn = new SqlConnection(radinSqlConnectionString))
                {
                    using (var cmd = new SqlCommand("[sp_RadinSale_MarkAsRead]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ScaleNo", order.ScaleNo);
                        cmd.Parameters.AddWithValue("@ScaleDate", order.DateM);
                        // Number is the receipt number already turned into a string, so
                        // AddWithValue sends this parameter as text, not as an int.
                        cmd.Parameters.AddWithValue("@RecieptNo", order.Number);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The list is never null despite the nullable return type; with no header rows it is
        /// empty.
        /// </summary>
        static async Task<List<RadinOrder>?> GetAllAsync(string connectionString)
        {
            try
            {
                var list = new List<RadinOrder>();

                using (var cn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("sp_ReceiptHeader_Select", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // Each header's details are read on a separate connection while
                                // this reader is still open. That adds one more query per receipt
                                // on top of the header query.
                                list.Add(await LoadDataAsync(connectionString, dr));
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Copies each column that isn't DBNull; a DBNull column leaves its property at the default
        /// (0, null or DateTime.MinValue). The casts are unboxing conversions, so a column whose
        /// value doesn't come back as exactly int, byte or DateTime throws InvalidCastException,
        /// which is logged and rethrown.
        /// </summary>
        static async Task<RadinOrder> LoadDataAsync(string connectionString, SqlDataReader dr)
        {
            try
            {
                RadinOrder item = new();
                if (dr["RowId"] != DBNull.Value)
                {
                    item.RowId = (int)dr["RowId"];
                }
                if (dr["Workstation_ip"] != DBNull.Value)
                {
                    item.WorkstationIp = dr["Workstation_ip"].ToString();
                }
                if (dr["Serial_no"] != DBNull.Value)
                {
                    item.Serial_no = (int)dr["Serial_no"];
                }
                if (dr["Gorfeh_name"] != DBNull.Value)
                {
                    item.Gorfeh_name = dr["Gorfeh_name"].ToString();
                }

                if (dr["Total_tax"] != DBNull.Value)
                {
                    item.Total_tax = (int)dr["Total_tax"];
                }
                if (dr["Total_items"] != DBNull.Value)
                {
                    item.Total_items = (int)dr["Total_items"];
                }
                if (dr["Total_weights"] != DBNull.Value)
                {
                    item.Total_weights = (int)dr["Total_weights"];
                }
                if (dr["Total_amounts"] != DBNull.Value)
                {
                    item.Total_amounts = (int)dr["Total_amounts"];
                }

                if (dr["Discount_supercharge"] != DBNull.Value)
                {
                    item.Discount_supercharge = (int)dr["Discount_supercharge"];
                }
                if (dr["Invoice_type"] != DBNull.Value)
                {
                    item.Invoice_type = (byte)dr["Invoice_type"];
                }
                if (dr["Workstation_number"] != DBNull.Value)
                {
                    item.Workstation_number = (byte)dr["Workstation_number"];
                }
                if (dr["Total_item_from_plu"] != DBNull.Value)
                {
                    // The column arrives as int and is narrowed unchecked, so only its low 8 bits
                    // survive: 300 becomes 44.
                    item.Total_item_from_plu = (byte)(int)dr["Total_item_from_plu"];
                }
                if (dr["Receipt_time"] != DBNull.Value)
                {
                    item.Receipt_time = (DateTime)dr["Receipt_time"];
                }
                if (dr["Receipt_no"] != DBNull.Value)
                {
                    item.Receipt_no = (int)dr["Receipt_no"];
                }
                if (dr["User_name"] != DBNull.Value)
                {
                    item.User_name = dr["User_name"].ToString();
                }
                if (dr["Tax"] != DBNull.Value)
                {
                    item.Tax = (byte)dr["Tax"];
                }


                // Runs after all header columns are read, because the detail query needs
                // item.RowId as @HeaderRowId.
                item.DetailList = await RadinOrderDetail.GetAllAsync(connectionString, item);
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
