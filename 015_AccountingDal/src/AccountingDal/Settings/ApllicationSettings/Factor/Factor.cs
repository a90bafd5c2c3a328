/*
 * Stores and loads a list of customer IDs kept in application settings under names of the form
 * "CustomerExceptionListID:" + id; for example, id 42 becomes the name
 * "CustomerExceptionListID:42" with value "42". Saving replaces the whole list, and loading reads
 * back every row matching that prefix.
 */
using PacketParser;
using System;
using System.Data;
using System.Data.SqlClient;

namespace AccountingDal.Settings.ApllicationSettings.Factor;

public class Factor
{
    public static async System.Threading.Tasks.Task SaveCustomerExceptionListAsync(string contextGuid, int[] arr)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            // Clears all old entries first, so saving an empty array leaves the list empty.
            SqlCommand cmd = new SqlCommand("DELETE FROM [ApllicationSettings] WHERE [name] like 'CustomerExceptionListID:%'", cn);
            await cn.OpenAsync();
            await cmd.ExecuteNonQueryAsync();

            // Each id is saved through LocalSettingBusiness. A failed save becomes an exception,
            // which the catch logs and rethrows.
            foreach (int a in arr)
            {
                (await EntityCache.Business.LocalSettingBusiness.SaveAsync(contextGuid, "CustomerExceptionListID:" + a.ToString(), a.ToString(), true, 10)).throwExceptionIfError();
            }
            cn.Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex,"");
            throw;
        }
    }
    public static int[] GetCustomerExceptionList(string contextGuid)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            SqlCommand cmd = new SqlCommand("[sp_ApllicationSettings_SelectLike]", cn);
            // The default SqlCommand timeout is 30 seconds, so this gives 900.
            cmd.CommandTimeout = cmd.CommandTimeout * 30;
            cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = "CustomerExceptionListID:%";

            cmd.CommandType = CommandType.StoredProcedure;
            DataTable dt = new DataTable();
            cn.Open();
            using (SqlDataReader dr = cmd.ExecuteReader())
            {
                dt.Load(dr);
                int[] rtn = new int[dt.Rows.Count];
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    rtn[i] = Utilities.ParseToInt(dt.Rows[i]["val"].ToString());
                }

                cn.Close();
                return rtn;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            // Returns null on error, and an empty array when no entries exist.
            return null;
        }
    }
}
