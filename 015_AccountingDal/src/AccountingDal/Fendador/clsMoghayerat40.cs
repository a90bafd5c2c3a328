/*
 * Lists the rows of the Moghayerat40 resource query as clsMoghayerat40 items, each with a Guid, a
 * Price and two Guid/Document pairs, one for the Sanad and one for the RelatedSanad. FixAsync
 * repairs an item by deleting the Acc_TableRelationShip row whose Guid equals the item's Guid; the
 * other fields are only read and shown through the GetDisplay strings. The constructor keeps the
 * context string so FixAsync can connect later. GetAllAsync and FixAsync log errors rather than
 * throw, FixAsync also recording them in its ReturnedSaveFuncInfo.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingDal.Fendador {
    public class clsMoghayerat40:IHasContext {
        public Guid Guid { get; set; }
        public decimal Price { get; set; }
        public Guid SanadGuid { get; set; }
        public Document SanadType { get; set; }
        public string SanadTypeForDisplay { get => SanadType.GetDisplay(); }
        public Guid RelatedSanadGuid { get; set; }
        public Document RelatedSanadType { get; set; }
        public string RelatedSanadTypeForDisplay { get => RelatedSanadType.GetDisplay(); }

        public string ContextGuid { get; private set; }
        public clsMoghayerat40(string contextGuid,SqlDataReader dr) {
            try {
                this.ContextGuid=contextGuid;
                // LoadData rethrows, and this catch ends it: the item is still built with the
                // columns read before the failure, and GetAllAsync still lists it.
                LoadData(dr);
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat40>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat40> list = new List<clsMoghayerat40>();

            try {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (var cmd = new SqlCommand(Properties.Resources.Moghayerat40, cn)) {
                        // The token reaches only OpenAsync; ExecuteReaderAsync and ReadAsync are
                        // called without it.
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync()) {
                            while (await dr.ReadAsync()) {
                                list.Add(new clsMoghayerat40(contextGuid, dr));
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

        public async Task<ReturnedSaveFuncInfo> FixAsync() {
            var res = new ReturnedSaveFuncInfo();
            try {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString())) {
                    // A parameterized delete of one key; when no row matches, for example on a
                    // second FixAsync for the same item, nothing is deleted and res stays free of
                    // errors.
                    var qry = "delete from Acc_TableRelationShip Where Guid=@guid";
                    using (var cmd = new SqlCommand(qry, cn) { 
                        CommandType = System.Data.CommandType.Text 
                    }) {
                        cmd.Parameters.AddWithValue("@guid", this.Guid);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }

                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private void LoadData(SqlDataReader dr) {
            try {
                if (dr[nameof(Guid)] != DBNull.Value) {
                    Guid = (Guid)dr[nameof(Guid)];
                }
                if (dr[nameof(Price)] != DBNull.Value) {
                    Price = (decimal)dr[nameof(Price)];
                }
                if (dr[nameof(SanadGuid)] != DBNull.Value) {
                    SanadGuid = (Guid)dr[nameof(SanadGuid)];
                }
                if (dr[nameof(SanadType)] != DBNull.Value) {
                    // Unboxing needs the column as Document's underlying integer type; otherwise
                    // it throws into the catch below.
                    SanadType = (Document)dr[nameof(SanadType)];
                }
                if (dr[nameof(RelatedSanadGuid)] != DBNull.Value) {
                    RelatedSanadGuid = (Guid)dr[nameof(RelatedSanadGuid)];
                }
                if(dr[nameof(RelatedSanadType)]!= DBNull.Value) {
                    RelatedSanadType = (Document)dr[nameof(RelatedSanadType)];
                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                // Rethrown to the constructor, which logs it a second time.
                throw;
            }
        }

    }
}
