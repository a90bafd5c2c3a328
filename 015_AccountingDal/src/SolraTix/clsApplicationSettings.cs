/*
 * Reads named values from the ApllicationSettings table through a connection supplied by the
 * caller, which must already be open because nothing here opens it. GetValueAsync does the query,
 * and the bool, int and short-list readers build on it, treating its empty result as missing. A
 * missing row, a DBNull value or a query error all yield the same empty string, so the typed
 * readers fall back to their default or to an empty list rather than throwing. The private Save
 * writes one setting through a command whose SQL text the caller sets, supplying the @Name, @Val
 * and @Modified parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;


namespace SolraTix
{
    public class clsApplicationSettings
    {


        private static bool Save(WebApplicationSetting item, SqlCommand cmd)
        {
            using var m = new JaegerMonitor();
            try
            {
                // Clearing first lets one command be reused for several items without adding the
                // parameters twice.
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@Name", item.Name);
                cmd.Parameters.AddWithValue("@Val", item.Val);
                cmd.Parameters.AddWithValue("@Modified", DateTime.Now);

                // The boolean result only reports whether execution threw; it is true even if the
                // statement touched no rows.
                cmd.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                return false;
            }
        }

        public static async Task<string> GetValueAsync(string Name, SqlConnection cn)
        {

            string ret = "";

            try
            {
                using (SqlCommand cmd = new SqlCommand("Select val From ApllicationSettings where Name=@Name", cn))
                {
                    cmd.Parameters.AddWithValue("@Name", Name);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        // Only the first matching row is read, so if a name were stored twice, one
                        // of its values would be returned.
                        if (await dr.ReadAsync())
                        {
                            ret = dr["val"].ToString();
                        }
                        dr.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return ret;

        }
        public static async Task<bool> GetboolValueAsync(string Name, bool Def, SqlConnection cn)
        {
            bool ret = Def;

            try
            {
                string st = await GetValueAsync(Name, cn);
                if (string.IsNullOrEmpty(st))
                {
                    return Def;
                }
                else
                {
                    // bool.TryParse ignores case, so "true" or "FALSE" are read, but "1" or "yes"
                    // fail and return Def.
                    if (bool.TryParse(st, out ret) == false)
                    {
                        return Def;
                    }
                    else
                    {
                        return ret;
                    }
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                return ret;
            }

        }
        public static async Task<List<short>> GetShortlstValueAsync(string Name, SqlConnection cn)
        {
            var ret = new List<short>();

            try
            {
                // A missing setting yields "", which splits into a single empty piece and so
                // produces an empty list.
                var st = (await GetValueAsync(Name, cn)).Split(',');
                foreach (var s in st)
                {
                    if (s != "")
                    {
                        try
                        {
                            // A piece that does not parse, such as "x" or "70000" (beyond the
                            // short range), is silently skipped, so "3,5,,x,3" yields 3, 5 and 3
                            // before duplicates are removed.
                            ret.Add(short.Parse(s));
                        }
                        catch
                        {
                        }
                    }
                }

                // Distinct keeps the first occurrence of each value in its original order, turning
                // 3, 5, 3 into 3, 5.
                return ret?.Distinct().ToList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                return ret;
            }

        }
        public static async Task<int> GetIntValueAsync(string Name, int Def, SqlConnection cn)
        {
            int ret = Def;

            try
            {
                string st = await GetValueAsync(Name, cn);
                if (string.IsNullOrEmpty(st))
                {
                    return Def;
                }
                else
                {
                    // On a parse failure TryParse sets ret to 0, which is why Def is returned
                    // explicitly rather than ret.
                    if (int.TryParse(st, out ret) == false)
                    {
                        return Def;
                    }
                    else
                    {
                        return ret;
                    }
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                return ret;
            }

        }

    }
}
