/*
 * Holds one serial record tied to a purchase item: its type and date, the serial number, warranty
 * code and start and end dates, and the product name and code. It can also delete surplus copies
 * of that serial's detail rows. The constructor copies a reader row through LoadData, logging and
 * swallowing any mapping failure. FixAsync keys its delete on this instance's SerialGuid and
 * OrderDetailGuid, so both must be loaded before it is called. It opens its own connection from
 * ContextGuid and returns any error inside ReturnedSaveFuncInfo instead of throwing.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    /// <summary>
    /// سریال تکراری
    /// </summary>
    public class clsMoghayerat39 : IHasContext
    {



        #region "Properties"

        /// <summary>
        /// گوید سریال فروشی
        /// </summary>
        public Guid SerialGuid { get; set; }

        /// <summary>
        /// گوید خرید
        /// </summary>
        public Guid OrderGuid { get; set; }

        /// <summary>
        /// گوید آیتم خرید
        /// </summary>
        public Guid OrderDetailGuid { get; set; }

        /// <summary>
        /// نوع
        /// </summary>
        public Document OrderType { get; set; }
        public string OrderTypeForDisplay =>  Utilities.GetDisplay(OrderType);

        /// <summary>
        /// تاریخ خرید
        /// </summary>
        public DateTime OrderDate { get; set; }
        public string OrderDateSh =>  Calendar.MiladiToShamsi(OrderDate);

        /// <summary>
        /// شماره سریال
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// کد گارانتی
        /// </summary>
        public string GarrantyCode { get; set; }

        /// <summary>
        /// تاریخ شروع گارانتی
        /// </summary>
        public DateTime StartGarrantyDate { get; set; }
        public string StartGarrantyDateSh =>  Calendar.MiladiToShamsi(StartGarrantyDate);

        /// <summary>
        /// تاریخ پایان گارانتی
        /// </summary>
        public DateTime EndGarrantyDate { get; set; }
        public string EndGarrantyDateSh =>  Calendar.MiladiToShamsi(EndGarrantyDate);

        /// <summary>
        /// نام کالا
        /// </summary>
        public string ProductName { get; set; }        

        /// <summary>
        /// کد کالا
        /// </summary>
        public string ProductCode { get; set; }


        /// <summary>
        /// Set only by the constructor. FixAsync builds its connection string from it, so it
        /// decides which database the delete runs against.
        /// </summary>
        public string ContextGuid { get; private set; }

        #endregion

        #region "Constructor"





        public clsMoghayerat39(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion
       

        #region "Methods"


        /// <summary>
        /// بارگذاری همه
        /// </summary>
        /// <returns></returns>
        public static async Task< List<clsMoghayerat39>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            return new List<clsMoghayerat39>();
        }
        #region DB
        public async Task<ReturnedSaveFuncInfo> FixAsync()
        {


            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    // The derived table ranks every Acc_PrdSerialDetail row with this MasterGuid
                    // and DetailGuid by Modified, newest first, and the outer delete removes every
                    // row ranked above 1. For three rows modified at 10:00, 09:00 and 08:00 the
                    // ranks are 1, 2 and 3, so the 09:00 and 08:00 rows are deleted. RANK gives
                    // ties the same number, so two rows sharing the newest Modified are both kept.
                    var q = new SqlCommand(@"delete Acc_PrdSerialDetail from Acc_PrdSerialDetail inner join ( select * , RANK() over (partition by detailGuid order by Modified desc) As Rank from Acc_PrdSerialDetail where MasterGuid=@MasterGuid and DetailGuid=@DetailGuid) As Temp on Temp.Guid=Acc_PrdSerialDetail.Guid where Temp.Rank>1", cn);
                    q.CommandType = System.Data.CommandType.Text;
                    // MasterGuid comes from SerialGuid and DetailGuid from OrderDetailGuid. If
                    // either column was NULL in the source row, the value stays Guid.Empty and the
                    // delete matches only rows carrying that value.
                    q.Parameters.AddWithValue("@MasterGuid", SerialGuid);
                    q.Parameters.AddWithValue("@DetailGuid", OrderDetailGuid);
                    using (SqlCommand cmd = q)
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // The exception is both logged and placed in the result, so callers learn of the
                // failure through res rather than through an exception.
                res.AddReturnedValue(e);
            }


            return res;
        }
        #endregion

        #region functions



        private void LoadData(SqlDataReader dr)
        {

            try
            {

                if (dr["SerialGuid"] != DBNull.Value) this.SerialGuid = (Guid)dr["SerialGuid"];
                if (dr["OrderDetailGuid"] != DBNull.Value) this.OrderDetailGuid = (Guid)dr["OrderDetailGuid"];
                if (dr["OrderGuid"] != DBNull.Value) this.OrderGuid = (Guid)dr["OrderGuid"];
                // The row's AsType, Date, StartDate, EndDate, Name and IdProduct columns feed
                // OrderType, OrderDate, the two warranty dates, ProductName and ProductCode, so
                // the source query must return these exact aliases.
                if (dr["AsType"] != DBNull.Value) this.OrderType = (Document)dr["AsType"];
                if (dr["Date"] != DBNull.Value) this.OrderDate = (DateTime)dr["Date"];
                if (dr["Serial"] != DBNull.Value) this.Serial = dr["Serial"].ToString();
                if (dr["GarrantyCode"] != DBNull.Value) this.GarrantyCode = dr["GarrantyCode"].ToString();
                if (dr["StartDate"] != DBNull.Value) this.StartGarrantyDate = (DateTime)dr["StartDate"];
                if (dr["EndDate"] != DBNull.Value) this.EndGarrantyDate = (DateTime)dr["EndDate"];
                if (dr["Name"] != DBNull.Value) this.ProductName = dr["Name"].ToString();
                if (dr["IdProduct"] != DBNull.Value) this.ProductCode = dr["IdProduct"].ToString();

            }
            catch (Exception e)
            {
                // The exception is rethrown after logging and reaches the constructor's catch,
                // which stops it; fields assigned before the failing column keep their values.
                Serilog.Log.Error(e, "");
                throw;
            }

        }
        #endregion
        #endregion
    }
}
