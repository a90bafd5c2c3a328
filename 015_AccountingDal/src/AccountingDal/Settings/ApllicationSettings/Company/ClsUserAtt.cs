/*
 * Inserts, updates and reads named attribute rows through the sp_UserATT stored procedures; each
 * row is a name, a small integer type and a value sent as sql_variant. Add and Edit use the
 * connection string resolved from the instance's ContextGuid, while the static Getinfo takes
 * contextGuid as an argument. Add and Edit report success as a bool, and Edit also shows an error
 * dialog when it fails.
 */
using PacketParser;
using PacketParser.Entities.Interfaces;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace AccountingDal.Settings.ApllicationSettings.Company;

public class ClsUserAtt : IHasContext
{
    public ClsUserAtt(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Returns false instead of throwing when the procedure fails; the using declaration disposes
    /// the connection on both paths.
    /// </summary>
    public bool Add(StrCompany str)
    {
        try
        {
            using SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
            SqlCommand cmd = new SqlCommand("[sp_UserATT_Insert]", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = str.Name;
            cmd.Parameters.Add("@Type", SqlDbType.SmallInt).Value = str.Type;
            cmd.Parameters.Add("@Value", SqlDbType.Variant).Value = str.Value;
            cn.Open();
            cmd.ExecuteNonQuery();
            cn.Close();
            return true;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex,"");
            return false;
        }
    }

    public bool Edit(StrCompany str, string oName)
    {
        SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
        SqlCommand cmd = new SqlCommand("[sp_UserATT_Update]", cn);
        try
        {
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@NAME", SqlDbType.NVarChar).Value = str.Name;
            cmd.Parameters.Add("@Type", SqlDbType.SmallInt).Value = str.Type;
            cmd.Parameters.Add("@Value", SqlDbType.Variant).Value = str.Value;
            cmd.Parameters.Add("@OName", SqlDbType.NVarChar).Value = oName;

            cn.Open();

            cmd.ExecuteNonQuery();

            cn.Close();

            return true;
        }
        catch (Exception ex)
        {
            // The modal error box is shown before logging, so a failed edit holds the calling
            // thread until the user closes it.
            MessageBox.Show("عملیات ویرایش انجام نشد \r\n" + ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            Serilog.Log.Error(ex,"");
            cn.Close();
            return false;
        }
    }

    public bool Delete(string name)
    {
        return false;
    }


    /// <summary>
    /// Returns a new, empty StrCompany when no row matches or the query fails, so the caller cannot
    /// tell a missing name from an error. Only the first row read is used.
    /// </summary>
    public static StrCompany Getinfo(string contextGuid, string name)
    {
        StrCompany filter = new StrCompany();

        try
        {
            SqlDataAdapter a = new SqlDataAdapter();
            using SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            SqlCommand cmd = new SqlCommand("[sp_UserATT_SelectRow]", cn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name;
            a.SelectCommand = cmd;


            cn.Open();

            using (SqlDataReader dr = cmd.ExecuteReader())
            {
                if (dr.Read())
                {
                    filter.Name = dr["Name"].ToString();
                    // Type is parsed from its text form and falls back to 0 when it does not parse
                    // as a short.
                    filter.Type = Utilities.ParseToShort(dr["Type"].ToString(), 0);
                    filter.Value = dr["Value"];
                }
                dr.Close();
                cn.Close();

                return filter;
            }

        }
        catch (Exception er)
        {
            Serilog.Log.Error(er,"");
        }
        return filter;
    }

    public string ContextGuid { get; set; }
}
