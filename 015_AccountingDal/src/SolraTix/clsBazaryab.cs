/*
 * Copies a three-level visitor-area tree from source SQL Server tables into VisitorAreaBusiness
 * records. The first level comes from BazaryabShahr rows, the second from the IDNahiye values in
 * BazaryabMasir for each stored area, and the third from each BazaryabMasir row. After each route
 * record is saved, Acc_Customer rows whose IDPath equals the route row's ID are pointed at it.
 * SaveOnAccountingV5 saves each level before reading the next, because the later levels find their
 * parents by reading back stored VisitorAreaBusiness records. The result is written to
 * sett.VisitorArea and signalled on transferwaiter.VisitorArea.TaskStatus.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using JallaLio.AssistanceClasses;
using Extensions = PacketParser.Extensions;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using System.Net.Sockets;
using Serilog;
using EntityCache.Business;
using PacketParser.EventArgs;

namespace SolraTix
{
    public class clsBazaryab
    {
        /// <summary>
        /// Entry point for the visitor-area step. It returns the combined result and also completes
        /// the step's task on every exit path, so callers awaiting that task are released whether
        /// the step succeeds, fails or is skipped.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A step already marked done is skipped with an empty, error-free result. The
                // finally block still runs after this return and sets the flag to true again.
                if (sett.VisitorArea)
                {
                    transferwaiter.VisitorArea.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }

                transferwaiter.AddAccountInformation("درحال انتظار مسیر بازاریاب برای اشخاص");
                // The customers step must finish before any area is read or saved.
                await Task.WhenAll(transferwaiter.Customers.TaskStatus.Task);

                transferwaiter.AddOtherInformation("شروع عملیات انتقال مسیر بازاریاب");

                //ثبت شهر ها
                List<VisitorAreaBusiness> lstShahr = await GetListShahrAsync(contextGuid);
                // First level saved. Stored records are what GetListNahieAsync reads back to find
                // parents, so this save must come first.
                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.SystemBackOffice, default, lstShahr));
                // Errors stop the transfer here, so a failed level never has children built on it.
                if (ret.HasError)
                {
                    transferwaiter.AddOtherError("خطا در ذخیره سازی مسیر بازاریاب " + ret.GetErrorMessage());
                    return ret;
                }

                //ثبت ناحیه ها
                List<VisitorAreaBusiness> lstNahie = await GetListNahieAsync(contextGuid);
                // Second level saved before SaveMasirAsync, which looks up each route's parent
                // area by code.
                ret.AddReturnedValue(await VisitorAreaBusiness.SaveRangeAsync(EnSystem.SystemBackOffice, default, lstNahie));
                if (ret.HasError)
                {
                    transferwaiter.AddOtherError("خطا در ذخیره سازی مسیر بازاریاب " + ret.GetErrorMessage());
                    return ret;
                }

                //ثبت مسیر ها
                ret.AddReturnedValue(await SaveMasirAsync(contextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
                transferwaiter.AddOtherError("خطا در انتقال مسیر بازاریاب " + ex.Message);
            }
            finally
            {
                // Runs on every path, including the early skip and error returns. TrySetResult
                // does nothing if the task is already completed.
                sett.VisitorArea = !ret.HasError;
                transferwaiter.VisitorArea.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;
        }

        #region Shahr
        /// <summary>
        /// Returns null when the BazaryabShahr table is absent, and passes on any error from
        /// reading after logging it.
        /// </summary>
        static async Task<List<VisitorAreaBusiness>> GetListShahrAsync(string contextGuid)
        {
            var result = new List<VisitorAreaBusiness>();

            try
            {
                // A missing source table is not an error; the caller receives null instead of a
                // list.
                var tables = await SqlServerTableInformation.GetAllAsync(Extensions.GetSqlConnectionString(contextGuid), new[] { "BazaryabShahr" });
                if (!(tables?.Any() ?? false))
                    return null;

                tables = await SqlServerTableInformation.GetAllAsync(Extensions.GetSqlConnectionString(contextGuid), new[] { "BazaryabShahr" });
                if (!(tables?.Any() ?? false))
                    return null;

                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (SqlCommand cmd = new SqlCommand("select * from BazaryabShahr", cn))
                    {
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // Each row becomes one top-level area; no de-duplication is done on ID
                            // or Name.
                            while (dr.Read())
                            {
                                result.Add(LoadShahr(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return result;
        }
        /// <summary>
        /// A top-level area has FullCode equal to Code, Level 1 and no parent. If reading a column
        /// fails, the error is logged and the partly filled object is still returned.
        /// </summary>
        static VisitorAreaBusiness LoadShahr(string contextGuid, SqlDataReader dr)
        {
            var result = new VisitorAreaBusiness(contextGuid);

            try
            {
                // The cast requires ID to be an int column; a NULL ID leaves Code at its default.
                if (dr["ID"] != DBNull.Value)
                    result.Code = (int)dr["ID"];
                result.Description = "";
                result.FullCode = result.Code;
                result.Guid = Guid.NewGuid();
                result.Level = 1;
                result.Modified = DateTime.Now;
                if (dr["Name"] != DBNull.Value)
                    result.Name = (dr["Name"].ToString());
                result.ParentGuid = null;
                result.Status = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return result;
        }
        #endregion

        #region Nahie

        /// <summary>
        /// For every stored area, ordered by Code, reads the IDNahiye values of the BazaryabMasir
        /// rows whose IDShahr equals that area's Code. Each distinct value becomes a child one
        /// level below, named from BazaryabNahiye.
        /// </summary>
        static async Task<List<VisitorAreaBusiness>> GetListNahieAsync(string contextGuid)
        {
            var result = new List<VisitorAreaBusiness>();
            try
            {
                var lst = (await VisitorAreaBusiness.GetAllAsync(contextGuid, true))?.OrderBy(q => q.Code)?.ToList();
                // Throws if GetAllAsync returned null; the catch then passes the error on.
                foreach (var shahr in lst)
                {
                    using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                    {
                        SqlCommand cmd = new SqlCommand("Select IDNahiye From BazaryabMasir Where IDShahr=@ShahrId", cn);
                        cmd.Parameters.AddWithValue("@ShahrId", shahr.Code);

                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (dr.Read())
                            {
                                int nahyieCode = (int)dr[0];

                                // Zero or negative ids get no child area.
                                if (nahyieCode > 0)
                                {
                                    cmd = new SqlCommand("Select Name from BazaryabNahiye Where ID=@ID", cn);
                                    cmd.Parameters.Clear();
                                    cmd.Parameters.AddWithValue("@ID", nahyieCode);

                                    var scalar = await cmd.ExecuteScalarAsync();
                                    // A missing BazaryabNahiye row gives a null name.
                                    string nahyieName = scalar?.ToString();

                                    // FullCode joins the two codes as digits: parent Code 12 and
                                    // id 3 give "123", parsed to 123.
                                    var fullCode = Utilities.ParseToLong(string.Format("{0}{1}", shahr.Code, nahyieCode));

                                    // Several route rows can share the same id under one parent.
                                    // This check keeps only one child per name, parent and
                                    // FullCode.
                                    if (result.Find(q => q.Name == nahyieName && q.ParentGuid == shahr.Guid && q.FullCode == fullCode) == null)
                                        result.Add(new VisitorAreaBusiness(contextGuid)
                                        {
                                            Code = nahyieCode,
                                            ContextGuid = contextGuid,
                                            Description = "",
                                            FullCode = fullCode,
                                            Guid = Guid.NewGuid(),
                                            Level = (short)(shahr.Level + 1),
                                            Status = true,
                                            Modified = DateTime.Now,
                                            Name = nahyieName,
                                            ParentGuid = shahr.Guid
                                        });
                                }
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return result;
        }

        #endregion

        #region GetListMasir

        /// <summary>
        /// Returns an empty result when BazaryabMasir is absent. Otherwise it saves one route per
        /// row, collects each row's result and keeps going after per-row errors.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> SaveMasirAsync(string contextGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var tables = await SqlServerTableInformation.GetAllAsync(Extensions.GetSqlConnectionString(contextGuid), new[] { "BazaryabMasir" });
                if (!(tables?.Any() ?? false))
                    return res;

                string connectionString = Extensions.GetSqlConnectionString(contextGuid);

                tables = await SqlServerTableInformation.GetAllAsync(connectionString, new[] { "BazaryabMasir" });
                if (!(tables?.Any() ?? false))
                    return res;

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select * From BazaryabMasir", cn))
                    {
                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // Route codes are assigned in read order starting at 100: the first
                            // row gets 100, the second 101. A row skipped for lack of a parent
                            // still uses up its number.
                            long code = 100;
                            while (dr.Read())
                            {
                                res.AddReturnedValue(await SaveMasirAsync(contextGuid, code, dr));
                                code++;
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Builds and saves one route record from the current reader row, then repoints its
        /// customers. A row whose parent area cannot be found is skipped without an error.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> SaveMasirAsync(string contextGuid, long code, SqlDataReader dr)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // The name joins the two columns, for example "A - B". A NULL column formats as
                // empty.
                string name = string.Format("{0} - {1}", dr["Asli"], dr["Faree"]);
                var shahrId = (int)dr["IDShahr"];
                var nahiyeCode = (int)dr["IDNahiye"];

                // The top-level area is found by its Code. The second-level area is found by its
                // Code under that parent's Guid; the Guid is null if no top-level area matched.
                var parent = await VisitorAreaBusiness.GetAsync(contextGuid, shahrId);
                var nahiye = await VisitorAreaBusiness.GetAsync(contextGuid, nahiyeCode, parent?.Guid);

                if (nahiye == null)
                    return res;

                var newMasir = new VisitorAreaBusiness(contextGuid)
                {
                    ContextGuid = contextGuid,
                    Code = code,
                    Description = "",
                    FullCode = Utilities.ParseToLong(string.Format("{0}{1}", nahiye.FullCode, code)),
                    Guid = Guid.NewGuid(),
                    Status = true,
                    Name = name,
                    Modified = DateTime.Now,
                    Level = (short)(nahiye.Level + 1),
                    ParentGuid = nahiye.Guid,
                };

                res.AddReturnedValue(await newMasir.SaveAsync(EnSystem.SystemBackOffice));

                // Customers are repointed only after the route record saved without error.
                if (res.HasError)
                    return res;

                // The source row's ID is the value customers carry in IDPath.
                res.AddReturnedValue(await UpdateCustomersAsync(contextGuid, newMasir.Guid, (int)dr["ID"]));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Sets AreaGuid on every Acc_Customer row whose IDPath equals idPath; zero matching rows
        /// is not an error. Exceptions are logged and returned in the result rather than thrown.
        /// </summary>
        static async Task<ReturnedSaveFuncInfo> UpdateCustomersAsync(string contextGuid, Guid areaGuid, int idPath)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                using (SqlConnection cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (SqlCommand cmd = new SqlCommand("Update Acc_Customer Set AreaGuid=@aGuid Where IDPath=@pathId", cn))
                    {
                        cmd.Parameters.AddWithValue("@aGuid", areaGuid);
                        cmd.Parameters.AddWithValue("@pathId", idPath);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
    }
}
