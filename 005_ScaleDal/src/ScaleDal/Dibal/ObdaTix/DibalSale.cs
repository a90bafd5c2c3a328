using PacketParser.Scale.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Dibal.ObdaTix
{
    /// <summary>
    /// One receipt built from its detail rows, keyed by scale IP, scale date and receipt number.
    /// </summary>
    public class DibalSale
    {
        public long ID { get; set; }
        public string ScaleDate { get; set; }
        public string ScaleIp { get; set; }
        public int RecieptNo { get; set; }
        public long ProductCount { get; set; }
        public double TotalPrice { get; set; }
        public string Clientkey { get; set; }
        public List<DibalSaleDetail> Details { get; set; }

        /// <summary>
        /// Returns null when the key has no rows or when the header total and the row sum differ by
        /// more than 50. For example a total of 10,000 against rows summing to 10,060 is dropped,
        /// while 10,040 passes. Any exception also yields null.
        /// </summary>
        private static DibalSale GenerateOrder(DibalSellDailyKey master, List<DibalSaleDetail> list)
        {
            try
            {
                var det = list.Where(p => p.ScaleIp == master.ScaleIp && p.ScaleDate == master.Date && p.RecieptNo == master.FactorNo).ToList();
                if (det == null || !det.Any())
                    return null;
                // Every detail row carries the receipt total, so the first row's value stands for
                // the whole receipt.
                double totalPrice = det.FirstOrDefault().OrderTotalSum;
                double rowSum = det.Sum(p => (p.RowSum));
                if (Math.Abs(totalPrice - rowSum) > 50)
                {
                    return null;
                }

                var order = new DibalSale()
                {
                    Clientkey = det.FirstOrDefault()?.Clientkey,
                    ID = det.OrderBy(p => p.ID).FirstOrDefault().ID,
                    ProductCount = det.Count,
                    RecieptNo = master.FactorNo,
                    ScaleDate = master.Date,
                    ScaleIp = master.ScaleIp,
                    TotalPrice = totalPrice,
                    Details = det
                };
                return order;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when nothing is unread. Receipts that fail the total
        /// check are dropped here and not marked read, so they come back on the next call.
        /// </summary>
        public static async Task<List<FactorModel>> ReadSalesAsync(string dibalSqlConnectionString, string scaleConnectionString, ILogger logger, CancellationToken token)
        {
            try
            {
                var unreadItems = await DibalSaleDetail.GetAllUnReadAsync(dibalSqlConnectionString, scaleConnectionString);
                if (unreadItems == null || !unreadItems.Any())
                {
                    return null;
                }
                // Relies on DibalSellDailyKey equality for Distinct to collapse the rows of one
                // receipt to a single key.
                var facts = unreadItems.Select(p => new DibalSellDailyKey(p.ScaleDate, p.RecieptNo, p.ScaleIp)).Distinct().ToList();
                List<DibalSale> orders = new List<DibalSale>();
                foreach (var item in facts)
                {
                    if (orders.FirstOrDefault(q => q.ScaleIp == item.ScaleIp && q.ScaleDate == item.Date && q.RecieptNo == item.FactorNo) == null)
                        orders.Add(GenerateOrder(item, unreadItems));
                }
                // Removes the nulls that GenerateOrder returns for rejected receipts before
                // mapping.
                orders = orders?.Where(p => p != null)?.ToList();
                return await DibalSaleMapper.GetInstance(scaleConnectionString).MapListAsync("", orders, null, "", token);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Marks every row of one receipt as read by scale IP, date and receipt number. It should
        /// run only after the order has been handled, or the receipt will not be read again.
        /// </summary>
        public static async Task MarkAsReadAsync(string dibalSqlConnectionString, FactorModel order, string ip)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(dibalSqlConnectionString))
                using (SqlCommand cmd = new SqlCommand("[sp_DibalSale_MarkAsRead]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@ScaleIp", ip);
                    cmd.Parameters.AddWithValue("@ScaleDate", order.Date);
                    cmd.Parameters.AddWithValue("@RecieptNo", order.Number);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }
    }
}
