/*
 * Static helpers over a blacklist of mobile numbers stored as long values. They give a membership
 * test, single-row insert and delete through DAL.NewBlackList, a DataSet of all rows, and an async
 * list read straight from the sp_NewBlackList_SelectAll stored procedure. Every method logs
 * exceptions and returns a fallback value instead of throwing.
 */
using System;
using System.Collections.Generic;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.DAL;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace
namespace PayamakDAL.Business
{
    public class NewBlackList
    {
        public NewBlackList()
        {
        }

        public long Mob { get; set; }

        /// <summary>
        /// اگر وجود داشته باشد پذیرفته نمی شود
        /// </summary>
        public static bool STMob(long Mob)
        {
            try
            {
                // True when the lookup finds anything other than exactly one row, so a listed
                // number gives false. A failed lookup also gives false, so the number is treated
                // as not accepted.
                DSSMS ds = DAL.NewBlackList.SelectRow(Mob);
                return ds.NewBlackList.Rows.Count != 1;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        private static NewBlackList LoadData(SqlDataReader rd)
        {
            try
            {
                // The Mob column is cast directly to long, so a column of another type or DBNull
                // throws. The catch logs it and returns null, which GetAll skips.
                return new NewBlackList
                {
                    Mob = (long)rd["Mob"]
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<NewBlackList>>> GetAll(CancellationToken Token)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // The list is created first, so callers get an empty list rather than null when the
            // query fails or returns no rows. Errors are attached through AddReturnedValue.
            var ret = new ReturnedSaveFuncInfoWithValue<List<NewBlackList>>() { value = new List<NewBlackList>() };

            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("[sp_NewBlackList_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                await cn.OpenAsync(Token);
                SqlDataReader dr = await cmd.ExecuteReaderAsync(Token);

                // Rows that fail to map are dropped, so the result can hold fewer entries than the
                // procedure returned.
                while (await dr.ReadAsync(Token))
                {
                    NewBlackList tmp = LoadData(dr);

                    if (tmp != null)
                    {
                        ret.value.Add(tmp);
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
        /// ثبت شماره تلفن همراه وارد شده در لیست سیاه
        /// </summary>
        /// <param name="Mob">شماره تلفن همراه</param>
        public static bool Save(long Mob)
        {
            try
            {
                // Zero counts as no number: nothing is inserted, yet the method still returns
                // true.
                if (Mob != 0)
                {
                    DAL.NewBlackList.InsertRow(Mob);
                }
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static bool Delete(long Mob)
        {
            try
            {
                DAL.NewBlackList.DeleteRow(Mob);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        public static DSSMS SelectAll()
        {
            try
            {
                return DAL.NewBlackList.SelectAll();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new DSSMS();
            }
        }
    }
}
