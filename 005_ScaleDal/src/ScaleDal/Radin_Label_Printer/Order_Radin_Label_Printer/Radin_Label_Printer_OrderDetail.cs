/*
 * Reads the line items of one invoice header from SQL Server. GetAllAsync runs the detail
 * procedure with the header's Id and turns each returned row into an instance through LoadData.
 * LoadData copies column values and leaves DBNull columns at their defaults. The header loader
 * calls this once per header after reading the header's Id, and the list becomes that header's
 * DetailList.
 */
using PacketParser.BusinessLayer;
using ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer
{
    /// <summary>
    /// One stored invoice line; Amount is a raw integer, and the detail mapper later decides from
    /// the price arithmetic whether it is a count or must be divided by 1000.
    /// </summary>
    public class Radin_Label_Printer_OrderDetail
    {
        /// <summary>
        /// Read from a tinyint column unboxed as byte, as Unit is below.
        /// </summary>
        public short DetailIndex { get;  set; }
        public string Name { get;  set; }
        public short Unit { get; set; }
        public int PluId { get; set; }
        public int UnitPrice { get; set; }
        public int Amount { get; set; }
        public int Discount { get; set; }
        public int PluTax { get; set; }
        public int TotalTax { get; set; }
        public int TotalDiscount { get; set; }
        public int TotalPrice { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly, such as LoadData, assigns it; the
        /// detail mapper copies it unchanged into FactorItemModel.MemoryNumber.
        /// </summary>
        public string MemoryNumber { get; internal set; }

        //خوانده شده از دیتابیس
        public async static Task<List<Radin_Label_Printer_OrderDetail>> GetAllAsync(string connectionString, Radin_Label_Printer_Order master)
        {
            #region GetAll
            try
            {
                List<Radin_Label_Printer_OrderDetail> list = new List<Radin_Label_Printer_OrderDetail>();
                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_InvoiceDetail_Select", cn);
                cmd.CommandType = CommandType.StoredProcedure;


                // Only master.Id is used from the header, so master must have its Id loaded first;
                // a header whose Id stayed 0 is queried with 0.
                cmd.Parameters.AddWithValue("@HeaderRowId", master.Id);

                await cn.OpenAsync();
                // Each call opens its own connection, separate from the one the header reader is
                // still using, and an empty result returns an empty list.
                using (var dr = await cmd.ExecuteReaderAsync())
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadData(dr));
                    }
                    dr.Close();
                    cn.Close();
                    return list;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion
        }

        /// <summary>
        /// Synchronous because it reads only the current row. Columns are unboxed to the exact
        /// types named, so a different SQL type throws InvalidCastException. That exception is
        /// logged here, rethrown, and logged again by GetAllAsync's handler.
        /// </summary>
        private static Radin_Label_Printer_OrderDetail LoadData(SqlDataReader dr)
        {
            #region LoadData
            try
            {
                var item = new Radin_Label_Printer_OrderDetail();
                if (dr["DetailIndex"] != DBNull.Value)
                {
                    item.DetailIndex = (byte)dr["DetailIndex"];
                }
                if (dr["Name"] != DBNull.Value)
                {
                    item.Name = dr["Name"].ToString()!;
                }
                if (dr["Unit"] != DBNull.Value)
                {
                    item.Unit = (byte)dr["Unit"];
                }
                if (dr["PluId"] != DBNull.Value)
                {
                    item.PluId = (int)dr["PluId"];
                }
                if (dr["UnitPrice"] != DBNull.Value)
                {
                    item.UnitPrice = (int)dr["UnitPrice"];
                }
                if (dr["Amount"] != DBNull.Value)
                {
                    item.Amount = (int)dr["Amount"];
                }
                if (dr["Discount"] != DBNull.Value)
                {
                    item.Discount = (int)dr["Discount"];
                }
                if (dr["PluTax"] != DBNull.Value)
                {
                    item.PluTax = (int)dr["PluTax"];
                }
                if (dr["TotalTax"] != DBNull.Value)
                {
                    item.TotalTax = (int)dr["TotalTax"];
                }
                if (dr["TotalDiscount"] != DBNull.Value)
                {
                    item.TotalDiscount = (int)dr["TotalDiscount"];
                }
                if (dr["TotalPrice"] != DBNull.Value)
                {
                    item.TotalPrice = (int)dr["TotalPrice"];
                }
                if (dr["MemoryNumber"] != DBNull.Value)
                {
                    item.MemoryNumber = dr["MemoryNumber"].ToString()!;
                }
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            #endregion
        }
    }
}
