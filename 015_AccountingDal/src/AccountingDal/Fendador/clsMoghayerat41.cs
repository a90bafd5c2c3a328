/*
 * Reads the rows of the Moghayerat41 resource query into clsMoghayerat41 items, each pairing an
 * order's Guid, Id2, date and FactorType with a product's IdProduct and Name, its ordered Quantity
 * and a SerialCount. The class only reads; it has no fix method, and the context string is kept
 * for IHasContext. Several columns carry names other than their properties, so that mapping lives
 * in LoadData.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador {
    public class clsMoghayerat41:IHasContext {
        public Guid OrderGuid { get; set; }
        public string IdProduct  { get; set; }
        public string ProductName  { get; set; }
        public int OrderId2  { get; set; }
        public DateTime OrderDate { get; set; }
        public string OrderDateSh { get => Calendar.MiladiToShamsi(OrderDate); }
        public Document FactorType { get; set; }
        public string FacftorTypeForDisplay { get => FactorType.GetDisplay(); }
        /// <summary>
        /// OrderCount holds the Quantity column as decimal, while SerialCount below is an int.
        /// </summary>
        public decimal OrderCount { get; set; }
        public int SerialCount { get; set; }
        public string ContextGuid { get; private set; }
        public clsMoghayerat41(string contextGuid,SqlDataReader dr) {
            try {
                // Set before LoadData; a rethrown load error stops at this catch, so the item is
                // still listed with the columns read before the failure.
                this.ContextGuid=contextGuid;
                LoadData(dr);
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat41>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat41> list = new List<clsMoghayerat41>();

            try {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (var cmd = new SqlCommand(Properties.Resources.Moghayerat41, cn)) {
                        // The token reaches only OpenAsync; the reader calls run without it.
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync()) {
                            while (await dr.ReadAsync()) {
                                list.Add(new clsMoghayerat41(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }

            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
            // Reached only after an exception, returning the rows read before it.
            return list;
        }

        private void LoadData(SqlDataReader dr) {
            try {
                if(dr[nameof(IdProduct)]!= DBNull.Value) {
                    // ToString accepts any column type, so IdProduct needs no cast.
                    IdProduct = dr[nameof(IdProduct)].ToString();
                }
                if(dr["Name"]!= DBNull.Value) {
                    ProductName = dr["Name"].ToString();
                }
                if(dr["Id2"]!= DBNull.Value) {
                    // The cast needs Id2 as an int column; a bigint throws.
                    OrderId2 = (int)dr["Id2"];
                }
                if (dr["Guid"] != DBNull.Value) {
                    OrderGuid = (Guid)dr["Guid"];
                }
                if (dr["Date"] != DBNull.Value) {
                    OrderDate = (DateTime)dr["Date"];
                }
                if (dr[nameof(FactorType)] != DBNull.Value) {
                    FactorType = (Document)dr[nameof(FactorType)];
                }
                if (dr["Quantity"] != DBNull.Value) {
                    // The unboxing cast needs Quantity to arrive as a SQL decimal, numeric or
                    // money value; a float column throws.
                    OrderCount = (decimal)dr["Quantity"];
                }
                if (dr[nameof(SerialCount)] != DBNull.Value) {
                    SerialCount = (int)dr[nameof(SerialCount)];
                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                // Rethrown to the constructor, which logs it again and keeps the partly filled
                // item.
                throw;
            }
        }

    }
}
