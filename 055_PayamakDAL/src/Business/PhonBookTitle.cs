/*
 * Loads, saves, deletes and lists phone-book titles, each holding only an Id, a name and an active
 * flag. Instances are filled by Id or by name through the PhoneBook_Title adapter, and GetAll
 * streams every title from a stored procedure. Save inserts when Id is 0 and updates otherwise,
 * always passing empty strings for the five trailing columns. CountAsync runs a direct SQL query
 * that counts active PhoneBook rows using a given title. Failures are logged and reported as
 * false, 0 or an unloaded object.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL.Business
{
    public class PhonBookTitle
    {
        public PhonBookTitle(short id)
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
        public PhonBookTitle()
        {
        }
        public PhonBookTitle(string name)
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
        /// <summary>
        /// The private setter means only the loaders assign Id. A new title stays at 0 even after
        /// Save inserts it.
        /// </summary>
        public short Id { get; private set; }
        public string Name { get; set; } = "";
        public bool St { get; set; } = true;

        public bool Save()
        {
            try
            {
                // Both branches pass FixString-ed Name plus five empty strings, so those columns
                // are overwritten with "" on every update.
                if (Id == 0)
                    PhoneBook_Title.InsertRow(Name.FixString(), St, "", "", "", "", "");
                else
                    PhoneBook_Title.UpdateRow(Id, Name.FixString(), St, "", "", "", "", "");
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
                PhoneBook_Title.DeleteRow(Id);
                return true;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return false;
            }
        }

        /// <summary>
        /// Same contract as the other list loaders: a non-null list, rows that fail conversion are
        /// skipped, and an exception is recorded in the result instead of being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<PhonBookTitle>>> GetAll(CancellationToken Token = default)
        {
            var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<PhonBookTitle>>() { value = new List<PhonBookTitle>() };
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("sp_PhoneBook_Title_SelectAll", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(Token);
                    var dr = await cmd.ExecuteReaderAsync(Token); ;
                    while (await dr.ReadAsync(Token))
                    {
                        var clsBanks = LoadData(dr);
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
        /// The casts require an smallint id column and a bit ST column. A mismatch is logged, and
        /// the row returns null and is dropped by GetAll.
        /// </summary>
        private static PhonBookTitle LoadData(SqlDataReader dr)
        {
            var s1 = new PhonBookTitle();
            try
            {
                s1.Id = (short)dr["id"];
                s1.Name = dr["Name"].ToString();
                s1.St = (bool)dr["ST"];
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return null;
            }

            return s1;
        }
        private void LoadData(short id)
        {
            try
            {
                var dt = PhoneBook_Title.SelectRow(id);
                // If no row matches, Id is reset to 0 and Name and St keep their current values.
                if (dt.PhoneBook_Title.Rows.Count > 0)
                {
                    Id = id;
                    Name = dt.PhoneBook_Title[0].Name;
                    St = dt.PhoneBook_Title[0].ST;
                }
                else
                    Id = 0;
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        private void LoadDataName(string name)
        {
            try
            {
                // The name lookup supplies the Id, and LoadData then loads the row. An unknown
                // name leaves Id at 0, which leaves this object unloaded.
                var dt = PhoneBook_Title.SelectRowByName(name);
                if (dt.PhoneBook_Title.Rows.Count > 0)
                    Id = dt.PhoneBook_Title[0].ID;
                LoadData(Id);
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
            }
        }
        /// <summary>
        /// Counts PhoneBook rows whose Title equals id and whose ST is true. Every failure returns
        /// 0, so 0 can mean either no rows or an error.
        /// </summary>
        public static async Task<short> CountAsync(short id)
        {
            try
            {
                var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("select isnull((Select Count(*) from PhoneBook where [Title]=@ID and [ST]='True'),0)", cn);
                var i = "";
                // The default command timeout of 30 seconds becomes 30 × 30 = 900 seconds.
                cmd.CommandTimeout *= 30;
                cmd.Parameters.Add("@ID", SqlDbType.SmallInt).Value = id;
                try
                {
                    // The 60000 ms token only limits opening the connection. The query itself runs
                    // synchronously through ExecuteScalar and is bounded by CommandTimeout.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    i = cmd.ExecuteScalar().ToString();
                    cn.Close();
                }
                catch (Exception e1)
                {
                    // Errors while opening or querying are handled here. The connection is not
                    // closed on this path.
                    e1.StartLog();
                    return 0;
                }

                // A count above 32767 does not fit a short. Parse then throws, and the outer
                // handler logs it and returns 0.
                return short.Parse(i);
            }
            catch (Exception Exception)
            {
                Exception.StartLog();
                return 0;
            }
        }
    }
}
