/*
 * Tells whether the database behind the connection string has both user tables SmsOutBox and
 * SMSNet_Account, by counting them in sys.objects. Only a count of two or more returns true, so
 * one table alone gives false. A connection that fails to open returns false, while other errors
 * are logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using Serilog;
namespace TimeAttendanceDAL.Dal.Taradod
{
    public class PayamakDatabase
    {
        public static async Task<bool> ExistPayamakDataBaseAsync(string pConnString,CancellationToken token)
        {
            int recno = 0;

            try
            {
                using (var cn = new SqlConnection(pConnString))
                {
                    var cmd = new SqlCommand(@"SELECT count(1)  FROM sys.objects WHERE[type] in ('U') and([name] = 'SmsOutBox' or[name] =  'SMSNet_Account')", cn) { CommandType = System.Data.CommandType.Text };
                    try
                    {
                        await cn.OpenAsync(token);
                    }
                    catch
                    {
                        return false;
                    }
                    var dr = cmd.ExecuteReader();
                    if (await dr.ReadAsync(token))
                    {
                        if (dr[0] != DBNull.Value)
                        {
                            recno = (int)dr[0];
                        }
                    }

                    cn.Close();
                }
            }
            catch (ArgumentException ar)
            {
                Log.Error(ar, "ArgumentException");
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return recno >= 2;
        }
    }
}
