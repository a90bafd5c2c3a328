/*
 * Finds accounting documents that fail two consistency checks and reports them. GetAllSanadDate
 * runs sp_Sanad_SelectRows_WithDiffrentDate and GetAllSanadTaraz runs sp_Sanad_CheckISTaraz. Each
 * turns every returned row into a clsSanadTaraz through its own row loader, and that loader fills
 * only the columns its procedure returns. CheckSanadDate and CheckSanadTaraz wrap those queries
 * and turn a non-empty result into an error count inside a ReturnedSaveFuncInfo. CheckSanadAsync
 * takes the UI route instead: it builds FRMSanadTaraz on the main form's thread, lets it load, and
 * shows it only when it reports data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Bazsazi;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.SanadUi.CheckSanad
{
    /// <summary>
    /// One instance holds one row from either procedure, and fields that procedure does not return
    /// keep their defaults. A date-check row therefore has zero Debit, Credit and Difference, and a
    /// balance-check row has an empty Guid and a null Description.
    /// </summary>
    public class clsSanadTaraz
    {
        /// <summary>
        /// کلید سند
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// شماره سند
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// کلید عطف سند
        /// </summary>
        public Guid AsGuid { get; set; }

        /// <summary>
        /// شماره سند
        /// </summary>
        public int SanadNo { get; set; }

        /// <summary>
        /// وضعیت سند
        /// </summary>
        public SanadSt SanadSt { get; set; }

        /// <summary>
        /// تاریخ سند
        /// </summary>
        public DateTime DateM { get; set; }

        /// <summary>
        /// Computed on every read from DateM through Calendar.MiladiToShamsi and never stored, so
        /// changing DateM changes this value too.
        /// </summary>
        public string DateSh
        {
            get { return Calendar.MiladiToShamsi(DateM); }
        }

        /// <summary>
        /// شرح سند
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// نوع سند
        /// </summary>
        public EnSanadType Type { get; set; }

        /// <summary>
        /// نوع عطف سند
        /// </summary>
        public PacketParser.Entities.Document AsType { get; set; }

        /// <summary>
        /// آیا سند است یا عطف
        /// </summary>
        public bool IsSanad { get; set; }

        /// <summary>
        /// کلید صندوقدار
        /// </summary>
        public Guid CashierGuid { get; set; }

        /// <summary>
        /// تفاوت بدهکاری و بستانکاری
        /// </summary>
        public decimal Difference { get; set; }

        /// <summary>
        /// مجموع بدهکاری
        /// </summary>
        public decimal Debit { get; set; }

        /// <summary>
        /// مجموع بستانکاری
        /// </summary>
        public decimal Credit { get; set; }

        /// <summary>
        /// Maps one row of sp_Sanad_SelectRows_WithDiffrentDate. A column is copied only when it is
        /// not DBNull, so a null column leaves its field at the default, such as Guid.Empty or 0.
        /// </summary>
        private static clsSanadTaraz LoadDataCheckDate(SqlDataReader dr)
        {
            var cs = new clsSanadTaraz();
            try
            {
                if (dr["Guid"] != DBNull.Value)
                {
                    cs.Guid = (Guid)dr["Guid"];
                }

                if (dr["ID"] != DBNull.Value)
                {
                    cs.Id = (int)dr["ID"];
                }

                if (dr["SanadNo"] != DBNull.Value)
                {
                    cs.SanadNo = (int)dr["SanadNo"];
                }

                if (dr["SanadSt"] != DBNull.Value)
                {
                    cs.SanadSt = (SanadSt)dr["SanadSt"];
                }

                if (dr["DateM"] != DBNull.Value)
                {
                    cs.DateM = (DateTime)dr["DateM"];
                }

                if (dr["Description"] != DBNull.Value)
                {
                    cs.Description = dr["Description"].ToString();
                }

                if (dr["SanadType"] != DBNull.Value)
                {
                    cs.Type = (EnSanadType)dr["SanadType"];
                }

                if (dr["UserGuid"] != DBNull.Value)
                {
                    cs.CashierGuid = (Guid)dr["UserGuid"];
                }
            }
            catch (Exception ex)
            {
                // A bad cast or a missing column is logged and swallowed. The returned object
                // keeps whatever fields were set before the failure, and GetAllSanadDate still
                // adds it to its list.
                Log.Error(ex, "");
            }

            return cs;
        }

        /// <summary>
        /// Reads one row of sp_Sanad_CheckISTaraz. Unlike the date loader it rethrows, which ends
        /// the loop in GetAllSanadTaraz. That method then logs the error and rethrows it.
        /// </summary>
        private static clsSanadTaraz LoadDataCheckTaraz(SqlDataReader dr)
        {
            var cs = new clsSanadTaraz();
            try
            {
                if (dr["ASType"] != DBNull.Value)
                {
                    // Unboxing must match the boxed type exactly, so the value is taken out as
                    // short first and only then converted to the Document enum; a column of any
                    // other integer type would throw here.
                    cs.AsType = (PacketParser.Entities.Document)(short)dr["ASType"];
                }

                if (dr["SanadNo"] != DBNull.Value)
                {
                    cs.SanadNo = (int)dr["SanadNo"];
                }

                // Ekhtelaf feeds Difference; like Debit and Credit, it must come back as decimal
                // for the unboxing cast to succeed.
                if (dr["Ekhtelaf"] != DBNull.Value)
                {
                    cs.Difference = (decimal)dr["Ekhtelaf"];
                }

                if (dr["Debit"] != DBNull.Value)
                {
                    cs.Debit = (decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    cs.Credit = (decimal)dr["Credit"];
                }

                if (dr["AsGuid"] != DBNull.Value)
                {
                    cs.AsGuid = (Guid)dr["AsGuid"];
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return cs;
        }

        /// <summary>
        /// تست بازگشت ترازهای غیر همیشگی
        /// </summary>
        /// <returns>وضعیت بازگشتی </returns>
        private static ReturnedSaveFuncInfo CheckSanadDate(string contextGuid)
        {
            // Outcomes go into res instead of being thrown: a found inconsistency through AddError
            // and an exception through AddReturnedValue. Callers therefore read the result from
            // res alone.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // GetAllSanadDate logs its own failures and rethrows them. A database error
                // therefore shows up here as an exception.
                var list = GetAllSanadDate(contextGuid);
                // Any row at all counts as a failure, and the message carries the row count; for
                // example, 3 rows put 3 into the text.
                if (list.Count > 0)
                {
                    res.AddError(EnSystem.Mali, $"تعداد {list.Count} سند با مشکل خطا در تجمیع تاریخ های متفاوت یافت شد");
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
        /// تست بازگشت ترازهای غیر همیشگی
        /// </summary>
        /// <returns>وضعیت بازگشتی </returns>
        private static ReturnedSaveFuncInfo CheckSanadTaraz(string contextGuid)
        {
            // Follows the same pattern as CheckSanadDate, but is fed by GetAllSanadTaraz and
            // reports unbalanced documents instead of mixed dates.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // As in the date check, a failure surfaces as an exception.
                var list = GetAllSanadTaraz(contextGuid);
                if (list.Count > 0)
                {
                    res.AddError(EnSystem.Mali, string.Format("تعداد {0} سند حسابداری غیر تراز یافت شد", list.Count));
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
        /// تست بازگشت ترازهای غیر همیشگی
        /// </summary>
        /// <returns>ليست بازگشتی </returns>
        public static List<clsSanadTaraz> GetAllSanadDate(string contextGuid)
        {
            var list = new List<clsSanadTaraz>();

            try
            {
                // The connection string is derived from contextGuid, so each call queries the
                // database tied to that context. The using blocks close the connection and command
                // even when the read throws.
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_Sanad_SelectRows_WithDiffrentDate", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                        {
                            // Each row becomes its own object. An empty result leaves the list
                            // empty, and the checks treat that as no problem.
                            while (dr.Read())
                            {
                                list.Add(LoadDataCheckDate(dr));
                            }

                            dr.Close();
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Logged here and then rethrown, so the caller sees the exception instead of an
                // empty list; the catch in the calling check then logs it a second time.
                throw;
            }

            return list;
        }

        /// <summary>
        /// تست بازگشت ترازهای غیر همیشگی
        /// </summary>
        /// <returns>ليست بازگشتی </returns>
        public static List<clsSanadTaraz> GetAllSanadTaraz(string contextGuid)
        {
            var list = new List<clsSanadTaraz>();

            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_Sanad_CheckISTaraz", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                        {
                            while (dr.Read())
                            {
                                // Because LoadDataCheckTaraz rethrows, one bad row aborts the
                                // whole read and no partial list comes back.
                                list.Add(LoadDataCheckTaraz(dr));
                            }

                            dr.Close();
                        }

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return list;
        }

        /// <summary>
        /// تابع بازگشت خطاهای تراز سند
        /// </summary>
        /// <returns>وضعیت بازگشتی </returns>
        public static async Task<ReturnedSaveFuncInfo> CheckSanadAsync(string contextGuid, IMenuAccess Access)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Awaiting the Task from GetMainForm waits until the main form is available. That
                // form then serves both as the thread for UI work and as the owner of the window
                // shown below.
                Form owner = await BazsaziDataBaje.GetMainForm(contextGuid).Task;
                FRMSanadTaraz frm = null;
                // Control.Invoke runs the constructor on the owner's UI thread and blocks until it
                // finishes, so frm is assigned before the next line uses it.
                owner.Invoke(new Func<FRMSanadTaraz>(() => frm = new FRMSanadTaraz(contextGuid, Access)));
                // The form loads its own rows here, and HasData is read only after this load
                // completes.
                await frm.LoadDataAsync();

                // With no rows, nothing is shown and res comes back without an error, so a clean
                // check stays silent.
                if (frm.HasData)
                {
                    owner.Invoke(new System.Action(() =>
                    {
                        try
                        {
                            // Shown non-modally with the main form as owner. A failure here is
                            // caught inside the delegate, so it is only logged and never reaches
                            // res.
                            frm.Show(owner);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures from waiting for the main form, from creating the window or from
                // loading it are returned in res rather than thrown.
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
