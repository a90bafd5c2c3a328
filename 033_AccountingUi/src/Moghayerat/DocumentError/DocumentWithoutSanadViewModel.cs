/*
 * Loads every row of the database view View_DocumentWithoutSanad into a list of view models.
 * GetAllAsync opens a connection for the given context, reads the rows in order and builds one
 * object per row, and the constructor copies each column into a property. Both the row read and
 * the whole query log exceptions and swallow them, so callers get partial results instead of
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.DocumentError
{
    public class DocumentWithoutSanadViewModel
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        /// <summary>
        /// Computed on every read from AsType, so it follows later changes to AsType; DateSh works
        /// the same way from Date.
        /// </summary>
        public string AsTypeString => AsType.GetDisplay();
        public DateTime Date { get; set; }
        public string DateSh => Date.MiladiToShamsi();
        public string Description { get; set; }
        public int SanadNo { get; set; }

        public DocumentWithoutSanadViewModel(SqlDataReader dr)
        {
            LoadData(dr);
        }

        void LoadData(SqlDataReader dr)
        {
            try
            {
                // A DBNull column leaves its property at the default: Guid.Empty, 0,
                // DateTime.MinValue or a null Description.
                if (dr["AsGuid"] != DBNull.Value)
                {
                    AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // The value goes through its string form and is parsed as a short before the
                    // enum cast, so the column's numeric type does not have to match exactly.
                    AsType = (Document)Utilities.ParseToShort(dr["AsType"].ToString(), 0);
                }
                if (dr["Date"] != DBNull.Value)
                {
                    Date = (DateTime)dr["Date"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    // The direct cast throws unless the column holds an int. The catch then leaves
                    // Description unset, but the object is still added to the list.
                    SanadNo = (int)dr["SanadNo"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    Description = dr["Description"].ToString();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception,"");
            }
        }

        public static Task<List<DocumentWithoutSanadViewModel>> GetAllDocumentWithoutSanadAsync(string contextGuid, System.Threading.CancellationToken token = default)
            => GetAllAsync(contextGuid);

        public static async Task<List<DocumentWithoutSanadViewModel>> GetAllAsync(string contextGuid)
        {
            // Declared with using var, so it is disposed when the method returns, including after
            // a caught exception.
            using var monitor = new JaegerMonitor();

            List<DocumentWithoutSanadViewModel> tmp = new List<DocumentWithoutSanadViewModel>();
            try
            {
                using (var cn = new SqlConnection(
                    Extensions.GetSqlConnectionString(contextGuid)))
                using (var cmd =
                    new SqlCommand("Select * From View_DocumentWithoutSanad",
                        cn))
                {
                    await cn.OpenAsync();

                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            tmp.Add(new DocumentWithoutSanadViewModel(dr));
                        }

                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception,"");
            }

            // Never null: after a failure this holds the rows read before it, or none at all.
            return tmp;
        }
    }
}
