/*
 * Loads sale invoice headers for one IP from SQL Server, passes them to the order mapper, and
 * separately runs a mark-as-read procedure for one mapped sale. ReadSalesAsync calls GetAllAsync,
 * which runs the header procedure. For every header row, LoadDataAsync copies the columns into a
 * new instance and then fetches that row's detail lines through
 * Radin_Label_Printer_OrderDetail.GetAllAsync before the next header row is read. The finished
 * list, each header carrying its DetailList, goes to Radin_Label_Printer_Order_Mapper in one call.
 * MarkAsReadAsync is independent of the read path and is keyed by values taken from a FactorModel.
 */
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities;
using ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer
{
    /// <summary>
    /// One invoice header row as read by LoadDataAsync; a column that is DBNull leaves its property
    /// at the type default (0, null, false or DateTime.MinValue).
    /// </summary>
    public class Radin_Label_Printer_Order
    {
        public int Id { get; set; }

        public string IP { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// This and the other short properties except Id-sized ones are filled from columns unboxed
        /// as byte and widened to short, so values read from the database stay within 0–255.
        /// </summary>
        public short WorkstationNo { get; set; }
        public short InvoiceType { get; set; }
        public short TaxPercent { get; set; }
        public short CountOfItems { get; set; }
        public short CountOfItemsFromPlu { get; set; }
        public short PackingTareCount { get; set; }


        public int PackingTareWeight { get; set; }
        public int InvoiceNo { get; set; }
        public int InvoiceSerialNo { get; set; }
        public int Round { get; set; }
        public int TotalDiscount { get; set; }
        public int TotalPrice { get; set; }
        public int TotalWeight { get; set; }
        public int TotalTax { get; set; }
        public int TotalChangePriceItem { get; set; }
        public int InvoiceDiscountAmount { get; set; }
        public short InvoiceDiscountPercent { get; set; }

        public DateTime InvoiceDateTime { get; set; }

        public string ExtraData { get; set; }
        public bool New { get; set; }
        public DateTime ReceivedDateTime { get; set; }
        public DateTime TransferNPTime { get; set; }

        /// <summary>
        /// Assigned by LoadDataAsync as its last step, after Id is set, because the detail query is
        /// keyed on Id; it stays null on instances built any other way.
        /// </summary>
        public List<Radin_Label_Printer_OrderDetail> DetailList { get; set; }

        /// <summary>
        /// Reads every header for ip with its detail lines, then maps the whole list in one call
        /// with an empty context and tran name and no destination list.
        /// </summary>
        public async static Task<List<FactorModel>> ReadSalesAsync(string radinSqlConnectionString, ILogger logger, string ip, CancellationToken token)
        {
            #region ReadSales
            // Any failure, from the database or the mapper, is logged through the static Serilog
            // logger and rethrown by the bare throw, which keeps the original stack trace.
            try
            {
                var q = await GetAllAsync(radinSqlConnectionString, ip);
                return await Radin_Label_Printer_Order_Mapper.Instance.MapListAsync("", q, null, "", token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion
        }
        /// <summary>
        /// Sends the model's ScaleNo, DateM and Number as the procedure's three parameters; nothing
        /// is read back and the affected-row count is not checked.
        /// </summary>
        public async static Task MarkAsReadAsync(string radinSqlConnectionString, FactorModel order)
        {
            #region MarkAsRead
            try
            {
                using SqlConnection cn = new SqlConnection(radinSqlConnectionString);
                using SqlCommand cmd = new SqlCommand("[sp_RadinSale_MarkAsRead]", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ScaleNo", order.ScaleNo);
                cmd.Parameters.AddWithValue("@ScaleDate", order.DateM);
                cmd.Parameters.AddWithValue("@RecieptNo", order.Number);

                // The connection opens only after the parameters are set, and the using
                // declarations dispose command and connection even when the call throws.
                await cn.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
                cn.Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows. Rows are handled one at a time:
        /// each LoadDataAsync awaits its own detail query on a fresh connection before ReadAsync
        /// moves on. The header reader and its connection therefore stay open for the whole loop,
        /// and N headers cost N+1 procedure calls.
        /// </summary>
        private async static Task<List<Radin_Label_Printer_Order>> GetAllAsync(string connectionString, string ip)
        {
            #region GetAll
            try
            {
                List<Radin_Label_Printer_Order> list = new List<Radin_Label_Printer_Order>();
                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("[sp_InvoiceHeader_Select]", cn);
                cmd.Parameters.AddWithValue("ip", ip);
                cmd.CommandType = CommandType.StoredProcedure;

                await cn.OpenAsync();
                using (var dr = await cmd.ExecuteReaderAsync())
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(await LoadDataAsync(connectionString, dr));
                    }
                    dr.Close();
                    cn.Close();
                    return list;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            #endregion
        }
        /// <summary>
        /// Builds one header from the reader's current row. Each column is checked against DBNull
        /// before it is cast. The casts are unboxing conversions, so each column must hold exactly
        /// the CLR type named (int, byte, bool, DateTime, or string for IP); any other stored type
        /// raises InvalidCastException, which is logged and rethrown.
        /// </summary>
        private async static Task<Radin_Label_Printer_Order> LoadDataAsync(string connectionString, SqlDataReader dr)
        {
            #region LoadData
            try
            {
                Radin_Label_Printer_Order item = new Radin_Label_Printer_Order();
                if (dr["Id"] != DBNull.Value)
                {
                    item.Id = (int)dr["Id"];
                }
                if (dr["IP"] != DBNull.Value)
                {
                    item.IP = (string)dr["IP"];
                }
                if (dr["UserName"] != DBNull.Value)
                {
                    // UserName and ExtraData go through ToString instead of a cast, so they accept
                    // any non-null column type.
                    item.UserName = dr["UserName"].ToString()!;
                }
                if (dr["WorkstationNo"] != DBNull.Value)
                {
                    // The byte unbox requires a tinyint column; the same pattern holds for
                    // InvoiceType, TaxPercent, both item counts, PackingTareCount and
                    // InvoiceDiscountPercent.
                    item.WorkstationNo = (byte)dr["WorkstationNo"];
                }
                if (dr["InvoiceType"] != DBNull.Value)
                {
                    item.InvoiceType = (byte)dr["InvoiceType"];
                }
                if (dr["TaxPercent"] != DBNull.Value)
                {
                    item.TaxPercent = (byte)dr["TaxPercent"];
                }
                if (dr["CountOfItems"] != DBNull.Value)
                {
                    item.CountOfItems = (byte)dr["CountOfItems"];
                }
                if (dr["CountOfItemsFromPlu"] != DBNull.Value)
                {
                    item.CountOfItemsFromPlu = (byte)dr["CountOfItemsFromPlu"];
                }
                if (dr["PackingTareCount"] != DBNull.Value)
                {
                    item.PackingTareCount = (byte)dr["PackingTareCount"];
                }
                if (dr["PackingTareWeight"] != DBNull.Value)
                {
                    item.PackingTareWeight = (int)dr["PackingTareWeight"];
                }
                if (dr["InvoiceNo"] != DBNull.Value)
                {
                    item.InvoiceNo = (int)dr["InvoiceNo"];
                }
                if (dr["InvoiceSerialNo"] != DBNull.Value)
                {
                    item.InvoiceSerialNo = (int)dr["InvoiceSerialNo"];
                }
                if (dr["Round"] != DBNull.Value)
                {
                    item.Round = (int)dr["Round"];
                }
                if (dr["TotalDiscount"] != DBNull.Value)
                {
                    item.TotalDiscount = (int)dr["TotalDiscount"];
                }
                if (dr["TotalPrice"] != DBNull.Value)
                {
                    item.TotalPrice = (int)dr["TotalPrice"];
                }
                if (dr["TotalWeight"] != DBNull.Value)
                {
                    item.TotalWeight = (int)dr["TotalWeight"];
                }
                if (dr["TotalTax"] != DBNull.Value)
                {
                    item.TotalTax = (int)dr["TotalTax"];
                }
                if (dr["TotalChangePriceItem"] != DBNull.Value)
                {
                    item.TotalChangePriceItem = (int)dr["TotalChangePriceItem"];
                }
                if (dr["InvoiceDiscountAmount"] != DBNull.Value)
                {
                    item.InvoiceDiscountAmount = (int)dr["InvoiceDiscountAmount"];
                }
                if (dr["InvoiceDiscountPercent"] != DBNull.Value)
                {
                    item.InvoiceDiscountPercent = (byte)dr["InvoiceDiscountPercent"];
                }
                if (dr["InvoiceDateTime"] != DBNull.Value)
                {
                    item.InvoiceDateTime = (DateTime)dr["InvoiceDateTime"];
                }
                if (dr["ExtraData"] != DBNull.Value)
                {
                    item.ExtraData = dr["ExtraData"].ToString()!;
                }
                if (dr["New"] != DBNull.Value)
                {
                    item.New = (bool)dr["New"];
                }
                if (dr["ReceivedDateTime"] != DBNull.Value)
                {
                    item.ReceivedDateTime = (DateTime)dr["ReceivedDateTime"];
                }
                if (dr["TransferNPTime"] != DBNull.Value)
                {
                    item.TransferNPTime = (DateTime)dr["TransferNPTime"];
                }
                // Runs last because the detail query uses item.Id; if the Id column was DBNull the
                // detail lookup is made with 0.
                item.DetailList = await Radin_Label_Printer_OrderDetail.GetAllAsync(connectionString, item);

                return item;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            #endregion
        }
    }
}
