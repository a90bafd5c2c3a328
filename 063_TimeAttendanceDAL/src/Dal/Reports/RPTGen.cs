/*
 * Stores report definitions in SQL Server through stored procedures. Each definition holds a
 * title, a GO-separated SQL text and a Stimulsoft layout, plus RPTGenDet parameter rows linked by
 * ID. GetAsync loads the detail rows at once, while GetAllAsync leaves them to load lazily in
 * GetLstRPTGenDetAsync. SaveAsync writes the header and then replaces the detail rows under the id
 * the procedure returns. ShowAsync runs each query with the filter properties as parameters, binds
 * the tables to the layout and opens the viewer or designer; the other static methods move
 * definitions to and from XML files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PacketParser;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace TimeAttendanceDAL.Dal.Reports
{
    [Serializable]
    public class RPTGen
    {
        /// <summary>
        /// Key passed to GetSqlConnectionString for every database call on this object and its
        /// detail rows. JsonIgnore keeps it out of JSON only, so XmlSerializer still writes it, and
        /// DeserializeALLAsync overwrites it afterwards.
        /// </summary>
        [JsonIgnore]
        public string ContextGuid { get; set; }

        /// <summary>
        /// personID, KhedmatID, GroupID, DateM1, DateM2 and ListID are filter values bound as
        /// @-parameters to each query in GetDSAsync; none of them is read by LoadData or sent by
        /// SaveAsync.
        /// </summary>
        public int personID { get; set; }

        public int personNO { get; set; }

        public short KhedmatID { get; set; }
        public short GroupID { get; set; }

        /// <summary>
        /// Loads the detail rows for the current ID on the first call and caches them in
        /// _LstRPTGenDet; later calls return the cached list even if ID has changed since.
        /// </summary>
        public async Task<List<RPTGenDet>> GetLstRPTGenDetAsync(CancellationToken token = default)
        {
            if (_LstRPTGenDet == null)
                _LstRPTGenDet = await RPTGenDet.GetAllAsync(ContextGuid, ID,  token);

            return _LstRPTGenDet;
        }

        /// <summary>
        /// Replaces the cached detail list, which SaveDetailsAsync then writes in place of the
        /// stored rows.
        /// </summary>
        public void SetLstRPTGenDet(List<RPTGenDet> value)
        {
            _LstRPTGenDet = value;
        }
        private List<RPTGenDet> _LstRPTGenDet = null;

        public int ID { get; set; } = 0;

        public string Title { get; set; } = "";

        public string Description { get; set; } = "";

        /// <summary>
        /// Stimulsoft layout as the string produced by SaveToString; an empty value makes ShowAsync
        /// start from a blank report.
        /// </summary>
        public string RPT { get; set; } = "";

        /// <summary>
        /// One or more SQL batches separated by GO lines and split by ListQueries; each batch fills
        /// one table of the report data.
        /// </summary>
        public string SQLQuery { get; set; } = "";

        public DateTime DateM1 { get; set; } = DateTime.Now;

        public DateTime DateM2 { get; set; } = DateTime.Now;

        public List<int> ListID { get; set; } = new List<int>();

        public RPTGen()
        {
        }
        
        public RPTGen(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>
        /// Returns null when the select procedure yields no row for pID. Otherwise the header comes
        /// from the first row, and the detail rows are then loaded through a separate connection.
        /// </summary>
        public static async Task<RPTGen> GetAsync(string contextGuid, int pID, CancellationToken token = default)
        {
            RPTGen ret = null;
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_ReportGeneratorHozor_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", pID);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                                ret = LoadData(contextGuid, dr);

                            // The header connection is closed before the details are fetched,
                            // because RPTGenDet.GetAllAsync opens its own.
                            cn.Close();

                            if (ret != null)
                            {

                                ret._LstRPTGenDet = await RPTGenDet.GetAllAsync(contextGuid, ret.ID);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
           
            
            return ret;
        }

        /// <summary>
        /// Maps one reader row to a new RPTGen bound to contextGuid. A NULL column leaves the
        /// property at its default. An Id column that is not an SQL int makes the cast throw, which
        /// is logged and rethrown.
        /// </summary>
        private static RPTGen LoadData(string contextGuid, SqlDataReader dr)
        {
            RPTGen ret = new RPTGen(contextGuid);
            try
            {
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    ret.ID = (int)dr["Id"];
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    ret.Description = dr["Description"].ToString();
                if (dr["SQLQuery"].ToString() != DBNull.Value.ToString())
                    ret.SQLQuery = dr["SQLQuery"].ToString();
                if (dr["Title"].ToString() != DBNull.Value.ToString())
                    ret.Title = dr["Title"].ToString();
                if (dr["RPT"].ToString() != DBNull.Value.ToString())
                    ret.RPT = dr["RPT"].ToString();
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
            
            return ret;
        }

        /// <summary>
        /// Sends the header to the save procedure and takes the scalar it returns as the report id
        /// for the detail rows; when it returns nothing, the details are left untouched. Properties
        /// not passed here, such as the filter values, are not stored.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_ReportGeneratorHozor_Save", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", ID);
                    cmd.Parameters.AddWithValue("Title", Title.FixString());
                    cmd.Parameters.AddWithValue("Description", Description.FixString());
                    cmd.Parameters.AddWithValue("SQLQuery", SQLQuery);
                    cmd.Parameters.AddWithValue("RPT", RPT);
                    await cn.OpenAsync(token);
                    var retval = await cmd.ExecuteScalarAsync(token);
                    if (retval != null)
                        await SaveDetailsAsync(Convert.ToInt16(retval.ToString()));

                    cn.Close();
                    cmd.Dispose();

                    return true;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Removes the header row for ID; this method makes no call for the detail rows, which
        /// RPTGenDet.DeleteAsync handles.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default)
        {
            try
            {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[dbo].[sp_ReportGeneratorHozor_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("Id", ID);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Reads every header row. The detail lists stay unloaded until GetLstRPTGenDetAsync is
        /// called on each item.
        /// </summary>
        public static async Task<List<RPTGen>> GetAllAsync(string contextGuid, CancellationToken token = default)
        {
            List<RPTGen> ret = new List<RPTGen>();
            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_ReportGeneratorHozor_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(LoadData(contextGuid, dr));

                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Splits SQLQuery into the batches GetDSAsync runs; null, empty or whitespace-only text
        /// yields an empty list. For example, text with SELECT 1 on one line, GO on the next and
        /// SELECT 2 on the third gives two batches.
        /// </summary>
        public List<string> ListQueries()
        {
            var sql = SQLQuery;           
            List<string> ret = new List<string>();
            if (sql == null) return ret;

            if (string.IsNullOrEmpty(sql.Trim())) return ret;

            // The text is split on lines holding only GO, in any case, with optional spaces or
            // tabs around it; the rest of the text is left as it is.
            string[] sqls = System.Text.RegularExpressions.Regex.Split(sql, @"^[ \t]*go[ \t]*\r?$",
                System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (var item in sqls)
            {             
                // Blank pieces are dropped, so two separators in a row yield no empty query and no
                // empty table.
                if (string.IsNullOrWhiteSpace(item)) continue;
                // Each batch passes through FixString and has every × character turned into *, so
                // a query stored with × in place of the asterisk runs as ordinary SQL.
                ret.Add(item.FixString().Replace("×", "*"));
            }
            return ret;
        }

        /// <summary>
        /// Replaces the stored detail rows for id with the in-memory list. All rows for id are
        /// deleted first, then each item is re-inserted with RepID set to id. The list should
        /// already be cached, because when id equals ID a lazy load here would run after the delete
        /// and find no rows.
        /// </summary>
        public async Task SaveDetailsAsync(int id, CancellationToken token = default)
        {
            await RPTGenDet.DeleteAsync(ContextGuid, id,  token);
            var lst = await GetLstRPTGenDetAsync(token);
            foreach (var item in lst)
            {
                item.RepID = id;
                await item.SaveAsync(token);
            }
        }

        /// <summary>
        /// Writes the public read/write properties to an XML string. The detail list lives in a
        /// private field, so its rows are not included. Failures are logged and give an empty
        /// string instead of throwing.
        /// </summary>
        public static string Serialize(RPTGen rpt)
        {
            string ret = "";
            try
            {
                var xmls = new XmlSerializer(rpt.GetType());
                var xmlw = new System.IO.StringWriter();
                xmls.Serialize(xmlw, rpt);
                
                ret = xmlw.ToString();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds a report from XML produced by Serialize; line records the last step reached, so
        /// the log message shows where parsing failed. The XML carries no detail rows, so the list
        /// is loaded from the database for the deserialized ID and rebound to contextGuid.
        /// </summary>
        public static async Task<RPTGen> DeserializeALLAsync(string contextGuid, string data, CancellationToken token = default)
        {
            int line = 1;
            RPTGen temp = new RPTGen(contextGuid);
            try
            {
                line = 2;
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(temp.GetType());
                line = 3;
                System.IO.StringReader reader = new System.IO.StringReader(data);
                line = 4;
                temp = (RPTGen)serializer.Deserialize(reader);
                // The context read from the XML is that of whatever wrote the file, so it is
                // replaced with the caller's.
                temp.ContextGuid = contextGuid;
                var lst = await temp.GetLstRPTGenDetAsync(token);
                if (lst != null)
                {
                    foreach (var genDet in lst)
                        genDet.ContextGuid = contextGuid;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog($"Error in Line {line}");
                throw;
            }
            return temp;
        }

        /// <summary>
        /// Writes every stored report to ReportsHozor under the startup folder as RPTH plus its ID,
        /// so report 12 becomes RPTH12.xml. Files with the same name are overwritten; other files
        /// are left in place.
        /// </summary>
        public static async Task<bool> SerializeALLAsync(string contextGuid)
        {
            var List = await GetAllAsync(contextGuid);
            string Folder = Application.StartupPath + @"\ReportsHozor";
            if (!System.IO.Directory.Exists(Folder))
                System.IO.Directory.CreateDirectory(Folder);
            foreach (var item in List)
                System.IO.File.WriteAllText(Folder + @"\RPTH" + item.ID + ".xml", Serialize(item));
            return true;
        }

        /// <summary>
        /// Imports every .xml file in ReportsHozor and saves each one through SaveAsync, which
        /// passes its stored ID to the save procedure. A missing folder is created and then gives
        /// nothing to import. The first file that fails to parse or save stops the loop with its
        /// exception.
        /// </summary>
        public static async Task<bool> DeserializeALLAsync(string contextGuid, CancellationToken token = default)
        {
            string Folder = Application.StartupPath + @"\ReportsHozor";
            if (!System.IO.Directory.Exists(Folder))
                System.IO.Directory.CreateDirectory(Folder);
            foreach (var item in System.IO.Directory.GetFiles(Folder, "*.xml"))
            {
                var data = System.IO.File.ReadAllText(item);
                var temp = await DeserializeALLAsync(contextGuid, data,  token);
                await temp.SaveAsync( token);
            }
            return true;
        }

        /// <summary>
        /// Opens the report with live data. When show is true the viewer opens; when it is false
        /// the designer opens and the edited layout is stored back in RPT, which reaches the
        /// database only on a later SaveAsync. The layout with its data, taken before any editing,
        /// is written to temp.rpt in the startup folder each time.
        /// </summary>
        public async Task ShowAsync(bool show, CancellationToken token = default)
        {
            try
            {
                StiReport sti = new StiReport();
                if (RPT != "")
                    sti.LoadFromString(RPT);
                sti.RegData("منبع داده", await GetDSAsync(token));
                sti.Save(Application.StartupPath + @"\temp.rpt");
                if (show)
                    sti.Show();
                else
                {
                    sti.Design();
                    RPT = sti.SaveToString();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Builds the report DataSet on one open connection. The company table from
        /// FillMaliYearDefaultsAsync comes first, then one table per batch from ListQueries, named
        /// tbl0, tbl1 and so on in order, so a layout must refer to those names.
        /// </summary>
        private async Task<DataSet> GetDSAsync(CancellationToken token = default)
        {
            DataSet ds = new DataSet();
            try
            {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("", cn) { CommandType = CommandType.Text })
                    {
                        int i = 0;
                        await cn.OpenAsync(token);
                        ds.Tables.Clear();
                        await FillMaliYearDefaultsAsync(ds, cmd, token);
                        foreach (var item in ListQueries())
                        {
                            // Parameters are cleared and added again for each batch with the same
                            // values. ListID goes as one comma-joined string, so a list of 3 and 7
                            // becomes "3,7" and the SQL must split it. Batches that do not use a
                            // parameter ignore it.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@DateM1", DateM1);
                            cmd.Parameters.AddWithValue("@DateM2", DateM2);
                            cmd.Parameters.AddWithValue("@KhedmatID", KhedmatID);
                            cmd.Parameters.AddWithValue("@PersonID", personID);
                            cmd.Parameters.AddWithValue("@ListID", string.Join(",", ListID));
                            cmd.Parameters.AddWithValue("@GroupID", GroupID);

                            cmd.CommandText = item;
                            ds.Tables.Add("tbl" + i.ToString());
                            SqlDataAdapter da = new SqlDataAdapter(cmd);
                            da.Fill(ds.Tables["tbl" + i.ToString()]);
                            i++;
                        }
                        cn.Close();
                        return ds;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Adds a one-row table of company details read from setting.SaleKari in the
        /// time-attendance settings. Any failure is logged and swallowed, so the report still runs.
        /// Because the table and its row are added before the settings are read, they may then be
        /// empty.
        /// </summary>
        private async Task FillMaliYearDefaultsAsync(DataSet ds, SqlCommand cmd, CancellationToken token)
        {
            try
            {
                var dt = ds.Tables.Add("مشخصات شرکت");
                dt.Columns.Add("عنوان شرکت");
                dt.Columns.Add("کد اقتصادی");
                dt.Columns.Add("تلفن");
                dt.Columns.Add("آدرس");
                dt.Columns.Add("فکس");
                dt.Columns.Add("شرح شرکت");
                dt.Columns.Add("شماره ثبت شرکت");
                var dr = dt.Rows.Add();
                Settings.TimeAttendanceSettings setting = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid,  token);
                dr.SetField("عنوان شرکت", setting.SaleKari.TitleSalekari);
                dr.SetField("کد اقتصادی", setting.SaleKari.CodeEkhtesasi);
                dr.SetField("تلفن", setting.SaleKari.Tel);
                dr.SetField("آدرس", setting.SaleKari.Address);
                dr.SetField("فکس", setting.SaleKari.Fax);
                dr.SetField("شرح شرکت", setting.SaleKari.Desc);
                dr.SetField("شماره ثبت شرکت", setting.SaleKari.SabtNo);
            }
            catch (Exception ex)
            {
                ex.StartLog();                
            }
        }

        private SqlCommand SetParameters(SqlCommand cmd)
        {
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@DateM1", DateM1);
            cmd.Parameters.AddWithValue("@DateM2", DateM2);
            cmd.Parameters.AddWithValue("@KhedmatID", KhedmatID);
            cmd.Parameters.AddWithValue("@PersonID", personID);
            cmd.Parameters.AddWithValue("@ListID", ListID);
            cmd.Parameters.AddWithValue("@GroupID", GroupID);
            return cmd;
        }
    }
}
