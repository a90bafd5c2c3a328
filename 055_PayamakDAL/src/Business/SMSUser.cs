/*
 * Represents one row of the SMS_User table (Id, Code, Name, Status, Password, Description) and
 * moves it to and from the database. The constructors fill an instance by id or by name through
 * the DAL's DSSMS dataset, while GetAll reads every row with a data reader into a list. Save
 * inserts or updates depending on whether Id is still 0, and Delete removes the row with the
 * current Id. The static helpers run short SQL queries of their own. In each method shown,
 * exceptions are logged through WebErrorLog and swallowed, so callers get a default value instead
 * of an error.
 */
using Microsoft.SqlServer.Server;
using PacketParser;
using PacketParser.Entities;
using PayamakDAL.DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
namespace PayamakDAL.Business
{
    public class SMSUser
    {
        public SMSUser()
        {
        }

        /// <summary>
        /// When no row matches or loading fails, the instance keeps its defaults, so Id stays 0 and
        /// a later Save would insert a new row.
        /// </summary>
        public SMSUser(int id)
        {
            try
            {
                LoadData(id);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public SMSUser(string name)
        {
            try
            {
                // The name is normalised with the same FixString that Save applies before writing,
                // so the lookup compares against the stored form.
                name = Text.FixString(name);                
                LoadData(name);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Reads every user through the sp_SMS_User_SelectAll stored procedure, one SMSUser per
        /// reader row. On failure, the list keeps the rows read so far and the exception is
        /// attached to the result.
        /// </summary>
        public static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<SMSUser>>> GetAll(CancellationToken Token)
        {
            using JaegerMonitor monitor = new(@"GetAll", 60000);

            PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<SMSUser>> ret = new()
            {
                value = new List<SMSUser>()
            };

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);

                SqlCommand cmd = new("sp_SMS_User_SelectAll", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };

                await cn.OpenAsync(Token);

                SqlDataReader dr = await cmd.ExecuteReaderAsync(Token);

                while (await dr.ReadAsync(Token))
                {
                    SMSUser by = LoadData(dr);

                    // The reader overload returns null when a row cannot be converted, so such
                    // rows are left out of the list.
                    if (by != null)
                    {
                        ret.value.Add(by);
                    }
                }

                cn.Close();
                dr.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// This static value is shared by every instance and every caller in the process, not kept
        /// per user.
        /// </summary>
        public static int SelectedUserId { set; get; } = 0;

        /// <summary>
        /// The setter is private, so Id changes only when loading or when Save inserts. A value of
        /// 0 marks a user that is not yet stored.
        /// </summary>
        public int Id { get; private set; }

        public int Code { get; set; } = 0;

        public string Name { get; set; } = "";

        public bool Status { get; set; } = true;

        public string Password { get; set; } = "";

        public string Description { get; set; } = "";        

        private void LoadData(int id)
        {
            try
            {
                DSSMS ds = DAL.SMS_User.SelectRow(id);

                LoadData(ds);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void LoadData(string name)
        {
            try
            {
                DSSMS ds = DAL.SMS_User.SelectRowByName(name);

                LoadData(ds);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds a new instance from the reader's current row. A missing column or a type mismatch
        /// in the casts throws, is logged, and returns null.
        /// </summary>
        static private SMSUser LoadData(SqlDataReader ds)
        {
            SMSUser ret = new();

            try
            {
                ret.Id = (int)ds["Id"];
                ret.Name = ds["Name"].ToString();
                ret.Code = (int)ds["Code"];                
                ret.Status = (bool)ds["Status"];
                ret.Password = ds["Password"].ToString();                

                // A NULL Description is skipped, so the property keeps its empty-string default.
                if (ds["Description"] != DBNull.Value)
                {
                    ret.Description = ds["Description"].ToString();
                }

                if (ds["Description"] != DBNull.Value)
                {
                    ret.Description = ds["Description"].ToString();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return null;
            }

            return ret;
        }

        /// <summary>
        /// Fills this instance only when the dataset holds exactly one SMS_User row. Zero or
        /// several rows leave every property at its current value.
        /// </summary>
        private void LoadData(DSSMS ds)
        {
            try
            {
                if (ds.SMS_User.Rows.Count == 1)
                {
                    Id = ds.SMS_User[0].ID;
                    Name = ds.SMS_User[0].Name;
                    Code = ds.SMS_User[0].Code;                                        
                    Status = ds.SMS_User[0].Status;
                    Password = ds.SMS_User[0].Password;                    

                    if (!ds.SMS_User[0].IsDescriptionNull())
                    {
                        Description = ds.SMS_User[0].Description;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>The user with this id, read as the constructor reads it (Id stays 0 when there is none).</summary>
        public static Task<SMSUser> GetAsync(int id) => Task.Run(() => new SMSUser(id));

        /// <summary>
        /// Runs the synchronous Save on a thread-pool thread.
        /// </summary>
        public Task<bool> SaveAsync() => Task.Run(() => Save());

        public bool Save()
        {
            try
            {
                // An Id of 0 means the user is not stored yet. The insert's return value becomes
                // the new Id, so calling Save again takes the update branch.
                if (Id == 0)
                {
                    // Name, Password and Description pass through FixString before they are
                    // stored, while Code and Status go in unchanged.
                    Id = DAL.SMS_User.InsertRow(Text.FixString(Name), Code,  Status, Text.FixString(Password),Text.FixString(Description));
                }
                else
                {
                    DAL.SMS_User.UpdateRow(Id, Text.FixString(Name), Code, Status, Text.FixString(Password), Text.FixString(Description));
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return false;
            }
        }

        /// <summary>
        /// Deletes by the current Id and returns false only if the DAL call throws.
        /// </summary>
        public bool Delete()
        {
            try
            {
                DAL.SMS_User.DeleteRow(Id);

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return false;
            }
        }

        /// <returns>
        ///     این متد در صورتی که تابع موفقیت آمیز بوده و اطلاعات وارد شده دقست باشند
        ///     مقدار درست را باز می گرداند
        /// </returns>
        public async Task<bool> CheckInfoAsync(int id, string pass)
        {
            bool ret = false;

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);

                SqlCommand cmd = new("Select Password From [SMS_User] Where ID=@id", cn);
                cmd.Parameters.AddWithValue("@id", id);

                // The token cancels after 60 seconds but covers only opening the connection,
                // because the query runs with the synchronous ExecuteScalar.
                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                // When no row has this id, ExecuteScalar returns null and ToString throws, so the
                // catch returns false.
                if (cmd.ExecuteScalar().ToString() == pass)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }

                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Returns the given code when no user has it, and 0 when a user already uses it or the
        /// query fails. For example, code 15 with no match returns 15.
        /// </summary>
        public static async Task<int> Code2IdAsync(int code)
        {
            int ret = 0;

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);

                SqlCommand cmd = new("select ID from [SMS_User] where Code=@code", cn);
                cmd.Parameters.AddWithValue("@code", code);

                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                if (cmd.ExecuteScalar() == null)
                {
                    ret = code;
                }
                else
                {
                    ret = 0;
                }

                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns the largest ID plus one. With IDs 1, 2 and 7 it returns 8. This is based on ID,
        /// not on the Code column.
        /// </summary>
        public static async Task<int> NextCodeAsync()
        {
            int ret = 0;

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);

                SqlCommand cmd = new("select max(ID) from [SMS_User]", cn);

                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                // On an empty table, max returns NULL and the int cast throws, so the method
                // returns 0 through the catch.
                ret = (int)cmd.ExecuteScalar() + 1;

                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                ret = 0;
            }

            return ret;

        }

        /// <summary>
        /// Returns true when at least one user has Status set to true, and false when there are
        /// none or the query fails.
        /// </summary>
        public static async Task<bool> ExistUsersAsync()
        {
            bool ret = false;

            try
            {
                using SqlConnection cn= new(ClsConnection.ConnectionString);

                SqlCommand cmd = new($"SELECT Count(*) FROM [SMS_User] where [Status]='true'", cn);

                await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                // The count arrives as an object, so it is converted to text and parsed before the
                // comparison with zero.
                if ((int.Parse(cmd.ExecuteScalar().ToString()) > 0))
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }


                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                ret = false;
            }
            return ret;
        }
    }
}
