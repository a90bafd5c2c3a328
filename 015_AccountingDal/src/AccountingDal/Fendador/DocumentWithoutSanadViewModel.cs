/*
 * Loads every row of the View_DocumentWithoutSanad view into a list of display objects.
 * GetAllAsync opens one connection for the given context and passes each row of the open reader to
 * the constructor, which copies the columns into properties. AsTypeString and DateSh are
 * recomputed from AsType and Date on each read. Read and mapping errors are logged rather than
 * thrown, so callers always get a list back, which may be empty or partial.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class DocumentWithoutSanadViewModel
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }

        /// <summary>
        /// نوع سند
        /// </summary>
        public string AsTypeString => Utilities.GetDisplay(AsType);
        public DateTime Date { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(Date);
        public string Description { get; set; }
        public int SanadNo { get; set; }


        /// <summary>
        /// The reader must already be positioned on a row by ReadAsync. Only the current row's
        /// values are copied, and no reference to the reader is kept.
        /// </summary>
        public DocumentWithoutSanadViewModel(SqlDataReader dr)
        {
            LoadData(dr);
        }

        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // Each column is checked for DBNull first, so a NULL leaves the property at its
                // default, such as Guid.Empty or DateTime.MinValue. If a cast fails, the
                // properties already set keep their values and the later ones stay default,
                // because the catch below only logs.
                if (dr["AsGuid"] != DBNull.Value) this.AsGuid = (Guid)dr["AsGuid"];
                // Going through ToString and ParseToShort accepts any numeric column type. For
                // example, a tinyint 3 becomes "3" and then 3 before the cast to Document.
                if (dr["AsType"] != DBNull.Value) this.AsType = (PacketParser.Entities.Document)dr["AsType"].ToString().ParseToShort();
                if (dr["Date"] != DBNull.Value) this.Date = (DateTime)dr["Date"];
                if (dr["SanadNo"] != DBNull.Value) this.SanadNo = (int)dr["SanadNo"];
                if (dr["Description"] != DBNull.Value) this.Description = dr["Description"].ToString();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }


        /// <summary>
        /// The list is declared outside the try, so after a failure the rows already added are
        /// still returned.
        /// </summary>
        public static async Task<List<DocumentWithoutSanadViewModel>> GetAllAsync(string contextGuid)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            List<DocumentWithoutSanadViewModel> list = new List<DocumentWithoutSanadViewModel>();

            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From View_DocumentWithoutSanad", cn))
                    {
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                list.Add(new DocumentWithoutSanadViewModel(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }

            return list;
        }
    }
}
