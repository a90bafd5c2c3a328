/*
 * Maps rows returned by the sp_Sales_SelectRow_NotSent2NPScale stored procedure into sale-line
 * objects, one ClsDibalSales per row. GetNextNotSent2NPScale opens the connection, runs the
 * procedure and passes each row to the constructor. The constructor calls LoadData, which copies
 * columns into properties and skips DBNull values. DateSH and DateM are not stored; they are
 * worked out from the Date and Time strings on every read. Failures are not thrown to callers:
 * LoadData only logs them, and the static method also reports them through its result object.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;

namespace ScaleDal_CSharp.Dibal
{
    public class ClsDibalSales
    {
        public long ID { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public int Receipt { get; set; }
        public int ScaleNO { get; set; }
        public int VendorNO { get; set; }
        public long TotalPrice { get; set; }
        public Int16 TotalDiscountPercent { get; set; }
        public long TotalDiscount { get; set; }
        public int ItemCode { get; set; }
        public string ItemType { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Price { get; set; }
        public double DiscountPercent { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// Two columns can set this property, FinalPrice and RowFinalPrice; LoadData decides which
        /// one wins.
        /// </summary>
        public int RowFinalPrice { get; set; }
        public string Type { get; set; }
        public int Vat { get; set; }
        public int ReceipLine { get; set; }
        public double Amount { get; set; }
        public string VatPercent { get; set; }
        /// <summary>
        /// Joins DateSH and Time with a space and passes the result to Calendar.ShamsiToMiladi. It
        /// is recomputed on every read, so a change to Date or Time shows up at once.
        /// </summary>
        public DateTime DateM
        {
            get
            {
                return PacketParser.Calendar.ShamsiToMiladi(DateSH + " " + Time);
            }
        }

        /// <summary>
        /// Puts "14" in front of Date, so a Date of "02/05/10" reads as "1402/05/10". When Date was
        /// never set because its column was DBNull, the result is just "14".
        /// </summary>
        public string DateSH
        {
            get
            {
                return "14" + Date;
            }
        }


        public ClsDibalSales(SqlDataReader dr, int index)
        {
            LoadData(dr, index);
        }

        /// <summary>
        /// Copies the reader's current row into properties. A column holding DBNull is skipped, and
        /// its property keeps its default: null for strings, 0 for numbers. Numeric columns are
        /// read as text and then parsed, with 0 passed as the fallback argument.
        /// </summary>
        void LoadData(SqlDataReader dr, int index)
        {
            // q records the last step reached, so the error log entry shows which column read
            // failed. For example, a bad UnitPrice column leaves q at 14.
            int q = 0;
            try
            {
                q = 1;
                // With a closed reader, the object keeps every default value and nothing is
                // logged.
                if (dr.IsClosed)
                {
                    return;
                }
                q = 2;
                // ID has no DBNull check and is unboxed directly. The column must hold a non-null
                // 64-bit integer; otherwise the cast throws and no later column is loaded.
                ID = (long)dr["ID"];
                q = 3;
                if (dr["Date"] != DBNull.Value)
                {
                    Date = dr["Date"].ToString();
                }
                q = 4;
                if (dr["Time"] != DBNull.Value)
                {
                    Time = dr["Time"].ToString();
                }
                q = 5;
                if (dr["Receipt"] != DBNull.Value)
                {
                    Receipt = dr["Receipt"].ToString().ParseToInt(0);
                }
                q = 6;
                if (dr["ScaleNo"] != DBNull.Value)
                {
                    ScaleNO = dr["ScaleNo"].ToString().ParseToInt(0);
                }
                q = 7;
                if (dr["VendorNO"] != DBNull.Value)
                {
                    VendorNO = dr["VendorNO"].ToString().ParseToInt(0);
                }
                q = 8;
                if (dr["TotalPrice"] != DBNull.Value)
                {
                    TotalPrice = dr["TotalPrice"].ToString().ParseToLong(0);
                }
                q = 9;
                if (dr["TotalDiscountpercent"] != DBNull.Value)
                {
                    TotalDiscountPercent = dr["TotalDiscountpercent"].ToString().ParseToShort(0);
                }
                q = 10;
                if (dr["TotalDiscount"] != DBNull.Value)
                {
                    TotalDiscount = dr["TotalDiscount"].ToString().ParseToLong(0);
                }
                q = 11;
                // FinalPrice is written here, but step 18 overwrites RowFinalPrice whenever the
                // RowFinalPrice column is non-null. FinalPrice therefore lasts only when
                // RowFinalPrice is DBNull.
                if (dr["FinalPrice"] != DBNull.Value)
                {
                    RowFinalPrice = dr["FinalPrice"].ToString().ParseToInt(0);
                }
                q = 12;
                if (dr["ItemCode"] != DBNull.Value)
                {
                    ItemCode = dr["ItemCode"].ToString().ParseToInt(0);
                }
                q = 13;
                if (dr["ItemType"] != DBNull.Value)
                {
                    ItemType = dr["ItemType"].ToString();
                }
                q = 14;
                if (dr["UnitPrice"] != DBNull.Value)
                {
                    UnitPrice = dr["UnitPrice"].ToString().ParseToDecimal(Decimal.Zero,0);
                }
                q = 15;
                if (dr["Price"] != DBNull.Value)
                {
                    Price = dr["Price"].ToString().ParseToDecimal(Decimal.Zero,0);
                }
                q = 16;
                if (dr["DiscountPercent"] != DBNull.Value)
                {
                    DiscountPercent = dr["DiscountPercent"].ToString().ParseToDouble(0);
                }
                q = 17;
                if (dr["Discount"] != DBNull.Value)
                {
                    Discount = dr["Discount"].ToString().ParseToDecimal(Decimal.Zero,0);
                }
                q = 18;
                if (dr["RowFinalPrice"] != DBNull.Value)
                {
                    RowFinalPrice = dr["RowFinalPrice"].ToString().ParseToInt(0);
                }
                q = 19;
                if (dr["Type"] != DBNull.Value)
                {
                    Type = dr["Type"].ToString();
                }
                q = 20;
                if (dr["Vat"] != DBNull.Value)
                {
                    Vat = dr["Vat"].ToString().ParseToInt(0);
                }
                q = 21;
                if (dr["ReceiptLine"] != DBNull.Value)
                {
                    ReceipLine = dr["ReceiptLine"].ToString().ParseToInt(0);
                }
                q = 22;
                if (dr["Amount"] != DBNull.Value)
                {
                    Amount = dr["Amount"].ToString().ParseToDouble(0);
                }
                q = 23;
                if (dr["VatPercent"] != DBNull.Value)
                {
                    VatPercent = dr["VatPercent"].ToString();
                }
                q = 24;


            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown. The object keeps the properties set before
                // the failing step, and the caller still receives it.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"LineNumberIs:{q}");
            }
        }

        /// <summary>
        /// Returns every row the procedure yields, as a list in reader order. An empty or null
        /// connection string returns an error without touching the database. When the procedure
        /// returns no rows, value stays null rather than an empty list, so callers must check for
        /// null as well as Count.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsDibalSales>> GetNextNotSent2NPScale(string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsDibalSales>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsDibalSales>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (var conn = new SqlConnection(connectionString))
                {
                    using (var cm = new SqlCommand("sp_Sales_SelectRow_NotSent2NPScale", conn))
                    {
                        cm.CommandType = System.Data.CommandType.StoredProcedure;
                        
                        conn.Open();
                        using (var dr = cm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The list is created only on the first row, which is why a
                                // zero-row result leaves value null.
                                if (ret.value == null)
                                    ret.value = new List<ClsDibalSales>();
                                ret.value.Add(new ClsDibalSales(dr, 0));
                            }
                            dr.Close();
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is added to the result and also logged. Any rows read before the
                // failure stay in value.
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Error in CLSDibalSale.GetNextNotSent2NPScale");
            }
            return ret;
        }
    }


}
