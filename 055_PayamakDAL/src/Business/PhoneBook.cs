/*
 * Maps one contact record of the PhoneBook table to an object and moves it between memory and SQL
 * Server. Reads go through stored procedures keyed by ID, by mobile number, by mobile plus group,
 * or over the whole table, and each reader row becomes a PhoneBook through LoadData or GetData.
 * Writes go through the _PhoneBook data class, which inserts when Id is 0 and updates otherwise.
 * Blacklisting first sets St to false and saves the record, then writes a Blacklist row whose
 * RSTR1 holds "1", "2" or "3". The static helpers run plain SQL against PhoneBook and
 * PhoneBook_Group for counts, group-wide deactivation and truncation, and most failures are logged
 * through WebErrorLog and turned into false, 0, an empty string or null instead of being thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using System.Xml.Serialization;
using PacketParser;
using System.Threading;

namespace PayamakDAL.Business
{
    /// <summary>
    /// Holds ten phone, ten mobile and ten free-text slots plus dates, images and codes. String
    /// properties start as empty strings rather than null, GroupId starts at 1, Title at 4 and St
    /// at true, so a freshly built object already carries those values into SaveAsync.
    /// </summary>
    public class PhoneBook
    {
        public PhoneBook() { }
        public int Id { get; set; }
        public string Name { get; set; } = "";
        public string Family { get; set; } = "";
        /// <summary>
        /// Built on every read: the title text from PhonBookTitle, then Name, then Family, joined
        /// by single spaces only where the text before them is non-blank, then passed through
        /// FixString. Example: title "T", Name "N", Family "F" gives "T N F"; a blank title with
        /// Name "N" gives "N F"; blank title and Name give just "F". Any exception, including one
        /// from PhonBookTitle, is logged and yields "".
        /// </summary>
        public string FullName
        {
            get
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    string TitleName = new PhonBookTitle(Title).Name;
                    if (TitleName.Trim() != "") sb.Append(TitleName + " " + Name);
                    else sb.Append(TitleName + Name);
                    if (sb.ToString().Trim() != "") sb.Append(" " + Family);
                    else sb.Append(Family);
                    return sb.ToString().FixString();
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
            }
            set { Family = value; }
        }
        /// <summary>
        /// Passed to PhonBookTitle inside FullName to look up the title text; it is read from and
        /// written to the Title column as a short.
        /// </summary>
        public short Title { get; set; } = 4;
        public short GroupId { get; set; } = 1;
        public string Code { get; set; } = "";
        public string FullCode { get; set; } = "";
        public string GroupName { get; set; } = "";
        /// <summary>
        /// Stored in column ST. Blacklisting and DeleteGroupsAsync set it to false, and
        /// CountNumbersGroupAsync counts only rows where it is true, while CountNumGroupAsync
        /// ignores it.
        /// </summary>
        public bool St { get; set; } = true;
        public short Type { get; set; }
        public int Hid { get; set; }
        public short HType { get; set; }

        public string Add1 { get; set; } = "";
        public string Add2 { get; set; } = "";
        public string Number1 { get; set; } = "";
        public string Number2 { get; set; } = "";
        public string Number3 { get; set; } = "";
        public string Number4 { get; set; } = "";
        public string Number5 { get; set; } = "";
        public string Number6 { get; set; } = "";
        public string Number7 { get; set; } = "";
        public string Number8 { get; set; } = "";
        public string Number9 { get; set; } = "";
        public string Number10 { get; set; } = "";
        public string Mob1 { get; set; } = "";
        public string Mob2 { get; set; } = "";
        public string Mob3 { get; set; } = "";
        public string Mob4 { get; set; } = "";
        public string Mob5 { get; set; } = "";
        public string Mob6 { get; set; } = "";
        public string Mob7 { get; set; } = "";
        public string Mob8 { get; set; } = "";
        public string Mob9 { get; set; } = "";
        public string Mob10 { get; set; } = "";
        public string Field1 { get; set; } = "";
        public string Field2 { get; set; } = "";
        public string Field3 { get; set; } = "";
        public string Field4 { get; set; } = "";
        public string Field5 { get; set; } = "";
        public string Field6 { get; set; } = "";
        public string Field7 { get; set; } = "";
        public string Field8 { get; set; } = "";
        public string Field9 { get; set; } = "";
        public string Field10 { get; set; } = "";
        public bool BirthDayDateMVisable { get; set; }
        public DateTime? BirthDayDateM { get; set; }
        /// <summary>
        /// Read-only text derived from BirthDayDateM through Calendar.MiladiToShamsi on every get;
        /// a null date gives "", and a conversion failure is logged and also gives "". SaveAsync
        /// stores this text next to the date itself.
        /// </summary>
        public string BirthDayDateSh
        {
            get
            {
                try
                {
                    if (BirthDayDateM != null)
                        return Calendar.MiladiToShamsi(BirthDayDateM.Value);
                    else return "";
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
            }
        }

        public DateTime? DateM1 { get; set; }
        /// <summary>
        /// Same derivation as BirthDayDateSh but from DateM1, with the same logging and "" on
        /// failure.
        /// </summary>
        public string DateSh1
        {
            get
            {
                try
                {
                    if (DateM1 != null) return Calendar.MiladiToShamsi(DateM1.Value);
                    else return "";
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
            }
        }

        public DateTime? DateM2 { get; set; }
        /// <summary>
        /// Unlike BirthDayDateSh and DateSh1, DateSh2 to DateSh4 have no try block, so a conversion
        /// exception reaches the caller; inside SaveAsync that means the whole save is logged and
        /// returns false.
        /// </summary>
        public string DateSh2
        {
            get
            {
                if (DateM2 != null) return Calendar.MiladiToShamsi(DateM2.Value);
                else return "";
            }
        }

        public DateTime? DateM3 { get; set; }
        public string DateSh3
        {
            get
            {
                if (DateM3 != null) return Calendar.MiladiToShamsi(DateM3.Value);
                else return "";
            }
        }

        public DateTime? DateM4 { get; set; }
        public string DateSh4
        {
            get
            {
                if (DateM4 != null) return Calendar.MiladiToShamsi(DateM4.Value);
                else return "";
            }
        }

        public byte[] Pic { get; set; }
        public byte[] Sign { get; set; }
        public byte[] IMG1 { get; set; }
        public byte[] IMG2 { get; set; }
        public byte[] IMG3 { get; set; }
        public string Zipcode { get; set; } = "";
        public string MeliCode { get; set; } = "";
        public string Description { get; set; } = "";

        /// <summary>
        /// Chooses insert or update from Id and returns true when the data call completes, false
        /// after logging any exception. The token parameter is not passed on to the data layer.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                // Id 0 means a new record, so InsertRow gets every value except Id; UpdateRow gets
                // the same list with Id first. The argument order must match the _PhoneBook
                // signatures exactly, because most arguments are strings and a swapped pair would
                // still compile. FullName and the *Sh texts are recomputed here, so the stored
                // copies follow the current Name, Title, Family and dates.
                if (Id == 0) new PayamakDAL.DAL._PhoneBook().InsertRow(Name.FixString(), Family.FixString(), FullName.FixString(), Title, GroupId, Code.FixString(), FullCode.FixString(), GroupName.FixString(), St, Type, Hid, HType, Add1.FixString(), Add2.FixString(), Number1.FixString(), Number2.FixString(), Number3.FixString(), Number4.FixString(), Number5.FixString(), Number6.FixString(), Number7.FixString(), Number8.FixString(), Number9.FixString(), Number10.FixString(), Mob1.FixString(), Mob2.FixString(), Mob3.FixString(), Mob4.FixString(), Mob5.FixString(), Mob6.FixString(), Mob7.FixString(), Mob8.FixString(), Mob9.FixString(), Mob10.FixString(), BirthDayDateM, BirthDayDateSh.FixString(), DateM1, DateSh1.FixString(), DateM2, DateSh2.FixString(), DateM3, DateSh3.FixString(), DateM4, DateSh4.FixString(), Zipcode.FixString(), MeliCode.FixString(), Description.FixString(), Field1.FixString(), Field2.FixString(), Field3.FixString(), Field4.FixString());
                else new PayamakDAL.DAL._PhoneBook().UpdateRow(Id, Name.FixString(), Family.FixString(), FullName.FixString(), Title, GroupId, Code.FixString(), FullCode.FixString(), GroupName.FixString(), St, Type, Hid, HType, Add1.FixString(), Add2.FixString(), Number1.FixString(), Number2.FixString(), Number3.FixString(), Number4.FixString(), Number5.FixString(), Number6.FixString(), Number7.FixString(), Number8.FixString(), Number9.FixString(), Number10.FixString(), Mob1.FixString(), Mob2.FixString(), Mob3.FixString(), Mob4.FixString(), Mob5.FixString(), Mob6.FixString(), Mob7.FixString(), Mob8.FixString(), Mob9.FixString(), Mob10.FixString(), BirthDayDateM, BirthDayDateSh.FixString(), DateM1, DateSh1.FixString(), DateM2, DateSh2.FixString(), DateM3, DateSh3.FixString(), DateM4, DateSh4.FixString(), Zipcode.FixString(), MeliCode.FixString(), Description.FixString(), Field1.FixString(), Field2.FixString(), Field3.FixString(), Field4.FixString());
                // Reached only when the DAL call did not throw; exceptions from FixString, the
                // derived getters or the DAL all land in the catch and give false.
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Deletes the row whose key equals the current Id through _PhoneBook.DeleteRow; Id is not
        /// checked first, so an unsaved object with Id 0 still issues the call. Returns false after
        /// logging if it throws.
        /// </summary>
        public bool Delete()
        {
            try
            {
                new PayamakDAL.DAL._PhoneBook().DeleteRow(Id);
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Runs sp_PhoneBook_SelectRow with parameter ID and maps the first returned row. A missing
        /// row and any failure both give null, because the catch sets ret to null, so callers
        /// cannot tell them apart.
        /// </summary>
        public static async Task<PhoneBook> LoadDataAsync(int id)
        {
            // The JaegerMonitor wraps the whole lookup and is disposed only after ret has its
            // final value.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                PhoneBook ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectRow", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("ID", id));
                        // The 60000 ms token limits only the connection open; the command
                        // execution and the read get no token.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // Only the first row is used even if the procedure returns several.
                            // GetData rethrows mapping errors, which the catch below turns into a
                            // null result.
                            if (await dr.ReadAsync()) ret = GetData(dr);
                            cn.Close(); dr.Close();
                        }
                    }
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret = null; }
                return ret;
            }
        }
        /// <summary>
        /// Tries LoadDataAsync a second time when the first call returns null, so a transient
        /// failure gets one retry; a genuinely missing ID costs two database round trips and still
        /// ends as null.
        /// </summary>
        public static async Task<PhoneBook> GetAsync(int id)
        {
            try
            {
                PhoneBook ret = await LoadDataAsync(id);
                // LoadDataAsync already swallows its own exceptions, so this retry is driven by a
                // null result, never by an exception.
                if (ret == null) { ret = await LoadDataAsync(id); }
                return ret;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Same read pattern as LoadDataAsync but runs sp_PhoneBook_SelectRow_ByMob with parameter
        /// mob; failures and no match both give null.
        /// </summary>
        public static async Task<PhoneBook> LoadDataMobAsync(string mob)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                PhoneBook ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectRow_ByMob", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("mob", mob));
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync()) ret = GetData(dr);
                            cn.Close(); dr.Close();
                        }
                    }
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret = null; }
                return ret;
            }
        }
        /// <summary>
        /// Same read pattern again, running sp_PhoneBook_SelectRow_MobBlackList with parameter mob;
        /// GetAsync(string) calls it only after the ordinary mobile lookup returns null.
        /// </summary>
        public static async Task<PhoneBook> LoadDataBlackListAsync(string mob)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                PhoneBook ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectRow_MobBlackList", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("mob", mob));
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync()) ret = GetData(dr);
                            cn.Close(); dr.Close();
                        }
                    }
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret = null; }
                return ret;
            }
        }
        /// <summary>
        /// Looks the mobile number up in two steps: first sp_PhoneBook_SelectRow_ByMob, and only if
        /// that yields null, sp_PhoneBook_SelectRow_MobBlackList. The result is null when both
        /// lookups find nothing or fail.
        /// </summary>
        public static async Task<PhoneBook> GetAsync(string mob)
        {
            try
            {
                PhoneBook ret = await LoadDataMobAsync(mob);
                if (ret == null) { ret = await LoadDataBlackListAsync(mob); }
                return ret;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Thin wrapper over LoadDataIdGroupAsync; since that method logs and returns null on
        /// failure, the Serilog catch here is reached only by exceptions raised outside it.
        /// </summary>
        public static async Task<PhoneBook> GetAsync(string mob, short groupId)
        {
            try
            {
                return await LoadDataIdGroupAsync(mob, groupId);
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); throw; }
        }
        /// <summary>
        /// Runs sp_PhoneBook_SelectRow_ByMobAndGroup with parameters Mob and GroupID and maps the
        /// first row, giving null when nothing matches or the call fails.
        /// </summary>
        public static async Task<PhoneBook> LoadDataIdGroupAsync(string mob, short groupId)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                PhoneBook ret = null;
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectRow_ByMobAndGroup", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("Mob", mob));
                        cmd.Parameters.Add(new SqlParameter("GroupID", groupId));
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync()) ret = GetData(dr);
                            cn.Close(); dr.Close();
                        }
                    }
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret = null; }
                return ret;
            }
        }
        /// <summary>
        /// Reads every row from sp_PhoneBook_SelectAll into the value list, which starts empty so
        /// callers never see a null list. On an exception the error is added to the result through
        /// AddReturnedValue and the rows already read stay in the list, so a partial list is
        /// possible.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<PhoneBook>>> GetAll(CancellationToken Token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<PhoneBook>>
                { value = new List<PhoneBook>() };
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectAll", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Unlike the single-row loaders, the caller's token governs the open, the
                        // execute and every read, so cancelling stops the loop between rows and
                        // lands in the catch.
                        await cn.OpenAsync(Token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(Token))
                        {
                            while (await dr.ReadAsync(Token))
                            {
                                // LoadData returns null for a row it cannot map, and that row is
                                // skipped, so one bad row does not stop the rest from loading.
                                PhoneBook info = LoadData(dr);
                                if (info != null)
                                    ret.value.Add(info);
                            }
                            cn.Close(); dr.Close();
                        }
                    }
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); ret.AddReturnedValue(ex); }
                return ret;
            }
        }
        /// <summary>
        /// Maps the current reader row into a new PhoneBook and returns null after logging if any
        /// column is missing or has an unexpected type. The unboxing casts need exact types: ID and
        /// HID must come back as int, Title, GroupID, Type and HType as short, ST as bool, the
        /// image columns as byte[] and the date columns as DateTime.
        /// </summary>
        private static PhoneBook LoadData(SqlDataReader Reader)
        {
            var obj = new PhoneBook();
            try
            {
                // These nine columns are read without a DBNull check: a NULL in a text column
                // becomes "" through DBNull.ToString, while a NULL in ID, Title, GroupID or ST
                // makes the cast throw and the whole row null.
                obj.Id = (int)Reader["ID"];
                obj.Name = Reader["Name"].ToString();
                obj.Family = Reader["Family"].ToString();
                obj.Title = (short)Reader["Title"];
                obj.GroupId = (short)Reader["GroupID"];
                obj.Code = Reader["Code"].ToString();
                obj.FullCode = Reader["FullCode"].ToString();
                obj.GroupName = Reader["GroupName"].ToString();
                obj.St = (bool)Reader["ST"];
                // Nullable numeric columns leave the property at its default (0) when the column
                // is NULL.
                if (Reader["Type"] != DBNull.Value) obj.Type = (short)Reader["Type"];
                if (Reader["HID"] != DBNull.Value) obj.Hid = (int)Reader["HID"];
                if (Reader["HType"] != DBNull.Value) obj.HType = (short)Reader["HType"];

                // A NULL text column leaves the property at its "" default, so mapped objects
                // never hold null strings.
                if (Reader["Add1"] != DBNull.Value) obj.Add1 = Reader["Add1"].ToString();
                if (Reader["Add2"] != DBNull.Value) obj.Add2 = Reader["Add2"].ToString();
                if (Reader["Number1"] != DBNull.Value) obj.Number1 = Reader["Number1"].ToString();
                if (Reader["Number2"] != DBNull.Value) obj.Number2 = Reader["Number2"].ToString();
                if (Reader["Number3"] != DBNull.Value) obj.Number3 = Reader["Number3"].ToString();
                if (Reader["Number4"] != DBNull.Value) obj.Number4 = Reader["Number4"].ToString();
                if (Reader["Number5"] != DBNull.Value) obj.Number5 = Reader["Number5"].ToString();
                if (Reader["Number6"] != DBNull.Value) obj.Number6 = Reader["Number6"].ToString();
                if (Reader["Number7"] != DBNull.Value) obj.Number7 = Reader["Number7"].ToString();
                if (Reader["Number8"] != DBNull.Value) obj.Number8 = Reader["Number8"].ToString();
                if (Reader["Number9"] != DBNull.Value) obj.Number9 = Reader["Number9"].ToString();
                if (Reader["Number10"] != DBNull.Value) obj.Number10 = Reader["Number10"].ToString();
                if (Reader["Mob1"] != DBNull.Value) obj.Mob1 = Reader["Mob1"].ToString();
                if (Reader["Mob2"] != DBNull.Value) obj.Mob2 = Reader["Mob2"].ToString();
                if (Reader["Mob3"] != DBNull.Value) obj.Mob3 = Reader["Mob3"].ToString();
                if (Reader["Mob4"] != DBNull.Value) obj.Mob4 = Reader["Mob4"].ToString();
                if (Reader["Mob5"] != DBNull.Value) obj.Mob5 = Reader["Mob5"].ToString();
                if (Reader["Mob6"] != DBNull.Value) obj.Mob6 = Reader["Mob6"].ToString();
                if (Reader["Mob7"] != DBNull.Value) obj.Mob7 = Reader["Mob7"].ToString();
                if (Reader["Mob8"] != DBNull.Value) obj.Mob8 = Reader["Mob8"].ToString();
                if (Reader["Mob9"] != DBNull.Value) obj.Mob9 = Reader["Mob9"].ToString();
                if (Reader["Mob10"] != DBNull.Value) obj.Mob10 = Reader["Mob10"].ToString();
                if (Reader["Field1"] != DBNull.Value) obj.Field1 = Reader["Field1"].ToString();
                if (Reader["Field2"] != DBNull.Value) obj.Field2 = Reader["Field2"].ToString();
                if (Reader["Field3"] != DBNull.Value) obj.Field3 = Reader["Field3"].ToString();
                if (Reader["Field4"] != DBNull.Value) obj.Field4 = Reader["Field4"].ToString();
                // Image columns are assigned only when present; otherwise the array stays null,
                // unlike the string properties.
                if (Reader["Pic"] != DBNull.Value) obj.Pic = (byte[])Reader["Pic"];
                if (Reader["Sign"] != DBNull.Value) obj.Sign = (byte[])Reader["Sign"];
                if (Reader["IMG1"] != DBNull.Value) obj.IMG1 = (byte[])Reader["IMG1"];
                if (Reader["IMG2"] != DBNull.Value) obj.IMG2 = (byte[])Reader["IMG2"];
                if (Reader["IMG3"] != DBNull.Value) obj.IMG3 = (byte[])Reader["IMG3"];
                if (Reader["Zipcode"] != DBNull.Value) obj.Zipcode = Reader["Zipcode"].ToString();
                if (Reader["MeliCode"] != DBNull.Value) obj.MeliCode = Reader["MeliCode"].ToString();
                if (Reader["Description"] != DBNull.Value) obj.Description = Reader["Description"].ToString();

                // The four extra dates come from columns DateM_1 to DateM_4, whose names carry an
                // underscore that the properties lack.
                if (Reader["BirthDayDateM"] != DBNull.Value) obj.BirthDayDateM = (DateTime)Reader["BirthDayDateM"];
                else obj.BirthDayDateM = null;
                if (Reader["DateM_1"] != DBNull.Value) obj.DateM1 = (DateTime)Reader["DateM_1"];
                else obj.DateM1 = null;
                if (Reader["DateM_2"] != DBNull.Value) obj.DateM2 = (DateTime)Reader["DateM_2"];
                else obj.DateM2 = null;
                if (Reader["DateM_3"] != DBNull.Value) obj.DateM3 = (DateTime)Reader["DateM_3"];
                else obj.DateM3 = null;
                if (Reader["DateM_4"] != DBNull.Value) obj.DateM4 = (DateTime)Reader["DateM_4"];
                else obj.DateM4 = null;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); obj = null; }
            return obj;
        }
        /// <summary>
        /// Same column mapping as LoadData, but a failure is logged and rethrown rather than
        /// returning null; the single-row loaders then catch it and return null themselves.
        /// </summary>
        private static PhoneBook GetData(SqlDataReader Reader)
        {
            try
            {
                var obj = new PhoneBook();
                obj.Id = (int)Reader["ID"];
                obj.Name = Reader["Name"].ToString();
                obj.Family = Reader["Family"].ToString();
                obj.Title = (short)Reader["Title"];
                obj.GroupId = (short)Reader["GroupID"];
                obj.Code = Reader["Code"].ToString();
                obj.FullCode = Reader["FullCode"].ToString();
                obj.GroupName = Reader["GroupName"].ToString();
                obj.St = (bool)Reader["ST"];
                if (Reader["Type"] != DBNull.Value) obj.Type = (short)Reader["Type"];
                if (Reader["HID"] != DBNull.Value) obj.Hid = (int)Reader["HID"];
                if (Reader["HType"] != DBNull.Value) obj.HType = (short)Reader["HType"];

                if (Reader["Add1"] != DBNull.Value) obj.Add1 = Reader["Add1"].ToString();
                if (Reader["Add2"] != DBNull.Value) obj.Add2 = Reader["Add2"].ToString();
                if (Reader["Number1"] != DBNull.Value) obj.Number1 = Reader["Number1"].ToString();
                if (Reader["Number2"] != DBNull.Value) obj.Number2 = Reader["Number2"].ToString();
                if (Reader["Number3"] != DBNull.Value) obj.Number3 = Reader["Number3"].ToString();
                if (Reader["Number4"] != DBNull.Value) obj.Number4 = Reader["Number4"].ToString();
                if (Reader["Number5"] != DBNull.Value) obj.Number5 = Reader["Number5"].ToString();
                if (Reader["Number6"] != DBNull.Value) obj.Number6 = Reader["Number6"].ToString();
                if (Reader["Number7"] != DBNull.Value) obj.Number7 = Reader["Number7"].ToString();
                if (Reader["Number8"] != DBNull.Value) obj.Number8 = Reader["Number8"].ToString();
                if (Reader["Number9"] != DBNull.Value) obj.Number9 = Reader["Number9"].ToString();
                if (Reader["Number10"] != DBNull.Value) obj.Number10 = Reader["Number10"].ToString();
                if (Reader["Mob1"] != DBNull.Value) obj.Mob1 = Reader["Mob1"].ToString();
                if (Reader["Mob2"] != DBNull.Value) obj.Mob2 = Reader["Mob2"].ToString();
                if (Reader["Mob3"] != DBNull.Value) obj.Mob3 = Reader["Mob3"].ToString();
                if (Reader["Mob4"] != DBNull.Value) obj.Mob4 = Reader["Mob4"].ToString();
                if (Reader["Mob5"] != DBNull.Value) obj.Mob5 = Reader["Mob5"].ToString();
                if (Reader["Mob6"] != DBNull.Value) obj.Mob6 = Reader["Mob6"].ToString();
                if (Reader["Mob7"] != DBNull.Value) obj.Mob7 = Reader["Mob7"].ToString();
                if (Reader["Mob8"] != DBNull.Value) obj.Mob8 = Reader["Mob8"].ToString();
                if (Reader["Mob9"] != DBNull.Value) obj.Mob9 = Reader["Mob9"].ToString();
                if (Reader["Mob10"] != DBNull.Value) obj.Mob10 = Reader["Mob10"].ToString();
                if (Reader["Field1"] != DBNull.Value) obj.Field1 = Reader["Field1"].ToString();
                if (Reader["Field2"] != DBNull.Value) obj.Field2 = Reader["Field2"].ToString();
                if (Reader["Field3"] != DBNull.Value) obj.Field3 = Reader["Field3"].ToString();
                if (Reader["Field4"] != DBNull.Value) obj.Field4 = Reader["Field4"].ToString();
                if (Reader["Pic"] != DBNull.Value) obj.Pic = (byte[])Reader["Pic"];
                if (Reader["Sign"] != DBNull.Value) obj.Sign = (byte[])Reader["Sign"];
                if (Reader["IMG1"] != DBNull.Value) obj.IMG1 = (byte[])Reader["IMG1"];
                if (Reader["IMG2"] != DBNull.Value) obj.IMG2 = (byte[])Reader["IMG2"];
                if (Reader["IMG3"] != DBNull.Value) obj.IMG3 = (byte[])Reader["IMG3"];
                if (Reader["Zipcode"] != DBNull.Value) obj.Zipcode = Reader["Zipcode"].ToString();
                if (Reader["MeliCode"] != DBNull.Value) obj.MeliCode = Reader["MeliCode"].ToString();
                if (Reader["Description"] != DBNull.Value) obj.Description = Reader["Description"].ToString();

                if (Reader["BirthDayDateM"] != DBNull.Value) obj.BirthDayDateM = (DateTime)Reader["BirthDayDateM"];
                else obj.BirthDayDateM = null;
                if (Reader["DateM_1"] != DBNull.Value) obj.DateM1 = (DateTime)Reader["DateM_1"];
                else obj.DateM1 = null;
                if (Reader["DateM_2"] != DBNull.Value) obj.DateM2 = (DateTime)Reader["DateM_2"];
                else obj.DateM2 = null;
                if (Reader["DateM_3"] != DBNull.Value) obj.DateM3 = (DateTime)Reader["DateM_3"];
                else obj.DateM3 = null;
                if (Reader["DateM_4"] != DBNull.Value) obj.DateM4 = (DateTime)Reader["DateM_4"];
                else obj.DateM4 = null;
                return obj;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
        }
        /// <summary>
        /// Sets St to false, saves the record through SaveAsync, then writes a Blacklist entry
        /// tagged "1". It returns true once both calls complete, because each of them logs and
        /// absorbs its own failures.
        /// </summary>
        public async Task<bool> Save1BlackListAsync()
        {
            try
            {
                // St is changed before SaveAsync so that the saved row is already marked with ST
                // false.
                St = false;
                await SaveAsync();
                SaveToBlackList(Mob1);
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// The number argument only decides whether a Blacklist row is written: it must not be the
        /// empty string. The row itself takes Mob1 as Mob, Mob2 as RSTR2 and Mob3 as RSTR3, with
        /// RSTR1 set to "1". Any save failure is logged and swallowed.
        /// </summary>
        void SaveToBlackList(string number)
        {
            try
            {
                if (number != "")
                    new Blacklist() { Mob = Mob1, RSTR2 = Mob2, RSTR3 = Mob3, RSTR1 = "1" }.Save();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }
        /// <summary>
        /// Same sequence as Save1BlackListAsync, but the Blacklist entry is tagged "2".
        /// </summary>
        public async Task<bool> Save2BlackList()
        {
            try
            {
                St = false;
                await SaveAsync();
                SaveTo2BlackList(Mob1);

                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Same as SaveToBlackList except that RSTR1 is "2".
        /// </summary>
        void SaveTo2BlackList(string number)
        {
            try
            {
                if (number != "")
                    new Blacklist() { Mob = Mob1, RSTR2 = Mob2, RSTR3 = Mob3, RSTR1 = "2" }.Save();

            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }
        /// <summary>
        /// Same sequence as Save1BlackListAsync, but the Blacklist entry is tagged "3".
        /// </summary>
        public async Task<bool> Save3BlackListAsync()
        {
            try
            {
                St = false;
                await SaveAsync();
                SaveTo3BlackList(Mob1);
                return true;
            }

            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Same as SaveToBlackList except that RSTR1 is "3".
        /// </summary>
        void SaveTo3BlackList(string number)
        {
            try
            {
                if (number != "")
                    new Blacklist() { Mob = Mob1, RSTR2 = Mob2, RSTR3 = Mob3, RSTR1 = "3" }.Save();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }
        /// <summary>
        /// Counts every PhoneBook row in the group, active or not, and writes that count as text
        /// into Field1 of the PhoneBook_Group row whose ID equals groupId. Both commands share one
        /// open connection, so the update sees the count just taken. Returns false after logging on
        /// any failure.
        /// </summary>
        public static async Task<bool> CountNumGroupAsync(short groupId)
        {
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("select count(*) from PhoneBook where GroupID=@GroupID", cn);
                cmd.Parameters.AddWithValue("@GroupID", groupId);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                // ExecuteScalar runs synchronously on the already-opened connection; the count is
                // kept as a string because it is written into a text parameter.
                string count = cmd.ExecuteScalar().ToString();
                // If no PhoneBook_Group row has this ID, the update changes nothing and the method
                // still returns true.
                SqlCommand cmd2 = new SqlCommand("UPDATE PhoneBook_Group SET " + " [Field1] =@Field1 WHERE ID=@ID", cn);
                cmd2.Parameters.AddWithValue("@Field1", count);
                cmd2.Parameters.AddWithValue("@ID", groupId);
                cmd2.ExecuteScalar();
                cn.Close();
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Counts only rows of the group whose ST is true, so after DeleteGroupsAsync this returns
        /// 0 while CountNumGroupAsync still counts the deactivated rows. Returns 0 after logging on
        /// failure, so an error and an empty group look the same.
        /// </summary>
        public static async Task<int> CountNumbersGroupAsync(short groupId)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                SqlCommand cmd = new SqlCommand("select count(*) from PhoneBook where ST='True' and GroupID=@GroupID", cn);
                cmd.Parameters.AddWithValue("@GroupID", groupId);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                // count(*) comes back as a SQL int, so the direct unboxing cast to int holds.
                int count = (int)cmd.ExecuteScalar();
                return count;
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return 0; }
        }
        public static async Task<int> CheckRepeatMob1Async(string num)
        {
            try
            {
                if (string.IsNullOrEmpty(num))
                { return 0; }
                if (string.IsNullOrEmpty(ClsConnection.ConnectionString))
                {
                    return 0;
                }
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                SqlCommand cmd = new SqlCommand("sp_PhoneBook_SelectRowByMobile", cn)
                { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Number", num ?? "");
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                var result = cmd.ExecuteScalar();
                // ExecuteScalar gives null when there is no row, which returns 0 here; a DBNull or
                // a non-int value makes the cast throw, and the catch also returns 0.
                if (result != null) return (int)result;
                return 0;
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return 0; }
        }
        /// <summary>
        /// Returns a single Mob1 text: ExecuteScalar yields only the first column of the first row,
        /// so with several distinct numbers in the group just one comes back. The join needs at
        /// least one PhoneBook_Group row to produce any output; with no rows ExecuteScalar returns
        /// null, ToString throws, and the catch leaves ret as "".
        /// </summary>
        public static async Task<string> MobsAsync(short id)
        {
            string ret = "";
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("SELECT distinct[Mob1] FROM PhoneBook " +
                 " inner join  PhoneBook_Group on PhoneBook.GroupID in (@ID)", cn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@ID", id);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                ret = cmd.ExecuteScalar().ToString();
                cn.Close();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            return ret;
        }
        /// <summary>
        /// Deactivates a whole group by setting ST to false on every PhoneBook row with that
        /// GroupID; the rows stay in the table. Returns true when the update runs, even if it
        /// matched no rows, and false after logging on failure.
        /// </summary>
        public static async Task<bool> DeleteGroupsAsync(short groupId, CancellationToken token = default)
        {
            try
            {
                SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand
                    ("UPDATE PhoneBook SET " +
                    " [ST]='False' WHERE GroupID=@GroupID", cn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@GroupID", groupId);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                cmd.ExecuteScalar();
                cn.Close();
                return true;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Removes every row of the phonebook table in one statement, with no filter; returns false
        /// after logging if the statement fails.
        /// </summary>
        public static async Task<bool> TruncateTableAsync()
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                using (SqlCommand cmd = new SqlCommand("truncate table phonebook", cn))
                {
                    cmd.CommandType = CommandType.Text;
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    cmd.ExecuteScalar();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return false; }
        }
        /// <summary>
        /// Static, so one value is shared by all code in the process; it starts as true.
        /// </summary>
        public static bool PhoneBookDataExpired = true;
    }
}
