/*
 * Loads, saves and deletes phone-book group records, and lists all groups. The constructors fill
 * an instance from the DAL table adapter, either by ID or by name. For a name, the lookup supplies
 * the ID and the row is then reloaded by that ID. Save inserts or updates depending on whether ID
 * is 0. GetAllAsync streams rows from a stored procedure through a SqlDataReader and skips rows
 * that fail to convert. FirstIdAsync caches the first group's ID in a static field and creates a
 * default group when none exists. Errors are logged with StartLog and become false, 0 or a partly
 * filled object instead of being thrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    public partial class PhonBookGroup
    {
        /// <summary>
        /// If no row has this ID, LoadData sets ID to 0, so a later Save inserts a new row instead
        /// of updating one.
        /// </summary>
        public PhonBookGroup(short id)
        {
            try
            {
                LoadData(id);
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        public PhonBookGroup()
        {
        }
        public PhonBookGroup(string name)
        {
            try
            {
                LoadDataName(name);
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        public short ID { get; set; }
        public string Name { get; set; } = "";
        /// <summary>
        /// Stays 0 when the stored ParentID is NULL, because both loaders skip NULL values.
        /// </summary>
        public int ParentID { get; set; }
        public short Level { get; set; }
        public short Subgroup { get; set; }
        public int Subphonbook { get; set; }
        public bool ST { get; set; } = true;
        public string Code { get; set; } = "";



        public bool Save()
        {
            try
            {
                // An ID of 0 marks an unsaved group. Name and Code pass through FixString before
                // reaching the database in both branches.
                if (ID == 0)
                    _PhoneBook_Group.InsertRow(Name.FixString(), ST, ParentID, Level,
                        Subgroup, Subphonbook, Code.FixString());
                else
                    _PhoneBook_Group.UpdateRow(ID, Name.FixString(), ST, ParentID, Level,
                        Subgroup, Subphonbook, Code.FixString());
                // True only means the DAL call did not throw. After an insert, ID on this object
                // is still 0.
                return true;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return false;
            }
        }
        public bool Delete()
        {
            try
            {
                _PhoneBook_Group.DeleteRow(ID);
                return true;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return false;
            }
        }
        /// <summary>
        /// The parameter shadows the property, so this.ID is used to assign it.
        /// </summary>
        private void LoadData(short ID)
        {
            try
            {
                var dt = DAL._PhoneBook_Group.SelectRow(ID);
                // With zero rows, ID becomes 0 and the other properties keep whatever values they
                // already had.
                if (dt.PhoneBook_Group.Rows.Count > 0)
                {
                    this.ID = ID;
                    Name = dt.PhoneBook_Group[0].Name;
                    ST = dt.PhoneBook_Group[0].ST;
                    if (!dt.PhoneBook_Group[0].IsParentIDNull()) ParentID = dt.PhoneBook_Group[0].ParentID;
                    Level = dt.PhoneBook_Group[0].Level;
                    Subgroup = dt.PhoneBook_Group[0].SubGroups;
                    Subphonbook = dt.PhoneBook_Group[0].SubPhooneBooks;
                    Code = dt.PhoneBook_Group[0].Code;
                }
                else
                    this.ID = 0;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        /// <summary>
        /// The returned value list is never null. On an error, it holds the rows read before the
        /// failure, and the exception is recorded in the result through AddReturnedValue. The
        /// monitor is disposed in finally whether or not the read succeeds.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<PhonBookGroup>>> GetAllAsync(CancellationToken Token = default)
        {
            var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<PhonBookGroup>>() { value = new List<PhonBookGroup>() };
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("sp_PhoneBook_Group_SelectAll", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(Token);
                    var dr = await cmd.ExecuteReaderAsync(Token); ;
                    while (await dr.ReadAsync(Token))
                    {
                        var clsBanks = LoadData(dr);
                        // A null result means this row failed conversion and was logged. Skipping
                        // it keeps the remaining rows.
                        if (clsBanks != null)
                            ret.value.Add(clsBanks);
                    }

                    cn.Close();
                    dr.Close();
                }
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                ret.AddReturnedValue(Exception);
            }
            finally
            {
                monitor.Dispose();
            }


            return ret;
        }
        /// <summary>
        /// Converts the reader's current row and does not advance the reader.
        /// </summary>
        private static PhonBookGroup LoadData(SqlDataReader dr)
        {
            var Rs = new PhonBookGroup();
            try
            {
                // These casts require the columns to be smallint, bit, int, smallint, smallint and
                // int. A type mismatch makes this row return null and be dropped.
                Rs.ID = (short)dr["ID"];
                Rs.Name = dr["Name"].ToString();
                Rs.ST = (bool)dr["ST"];
                // NULL is checked first because casting DBNull to int would throw and drop the
                // whole row.
                if (dr["ParentID"] != DBNull.Value) Rs.ParentID = (int)dr["ParentID"];
                Rs.Level = (short)dr["Level"];
                Rs.Subgroup = (short)dr["SubGroups"];
                Rs.Subphonbook = (int)dr["SubPhooneBooks"];
                Rs.Code = dr["Code"].ToString();
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return null;
            }

            return Rs;
        }
        /// <summary>
        /// Shared by every caller in the process. The value 0 means no ID has been found yet, so
        /// the lookup runs again on the next call.
        /// </summary>
        private static short _firstId;
        private void LoadDataName(string Name)
        {
            try
            {
                // The group found by the name lookup is loaded; if no row matches, ID stays 0.
                var dt = DAL._PhoneBook_Group.SelectRowByName(Name);
                if (dt.PhoneBook_Group.Rows.Count > 0)
                    LoadData(dt.PhoneBook_Group[0].ID);
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        public static async Task<short> FirstIdAsync()
        {
            try
            {

                // Once cached, the ID is returned without touching the database. A group deleted
                // later is not noticed.
                if (_firstId > 0)
                    return _firstId;
                var ret = await GetAllAsync(CancellationToken.None);
                var lst = ret.value;
                // "First" is whatever row the stored procedure returns first.
                if (lst != null && lst.Any())
                {
                    _firstId = ret.value.FirstOrDefault().ID;
                    return _firstId;
                }
                // The table is empty here, so the name lookup in this constructor finds nothing
                // and leaves ID at 0. Save then inserts the default group.
                var fG = new PhonBookGroup("کلیه گروه ها");
                fG.Save();
                // fG.ID is still 0 after Save, so the new group's ID is read back from the database.
                ret = await GetAllAsync(CancellationToken.None);
                // If the second read fails or returns nothing, 0 is cached and returned, so the
                // next call tries again.
                _firstId = ret.value?.FirstOrDefault()?.ID ?? 0;
                return _firstId;
            }
            catch (Exception e)
            {
                // Failures here are written to Serilog, not StartLog, and the method falls through
                // to return 0.
                Serilog.Log.Error(e, "");
            }

            return 0;
        }
    }
}
