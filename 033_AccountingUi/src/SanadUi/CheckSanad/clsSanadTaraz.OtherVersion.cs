/*
 * Runs two consistency checks on accounting documents through stored procedures, and can open a
 * window that lists the documents with problems. GetAllSanadDate and GetAllSanadTaraz each open a
 * connection built from the context string, call one procedure, and turn every row into a
 * clsSanadTaraz through their own loader. The date loader fills id, number, status, date,
 * description, type and user. The balance loader fills document type, number, difference, debit,
 * credit and AsGuid. CheckSanadDate and CheckSanadTaraz turn those lists into a
 * ReturnedSaveFuncInfo with a count message, and CheckSanadAsync creates and shows the form on the
 * main window's thread.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using AccountingUi.Bazsazi;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.SanadUi.CheckSanad
{
    public class clsSanadTaraz
    {
        #region Properties

        public Guid         Guid        { get; set; }
        public int          Id          { get; set;} 
        public Guid         AsGuid      { get; set; }
        public int SanadNo { get; set; }
        public SanadSt      SanadSt     { get; set; }
        public DateTime     DateM       { get; set; }
        /// <summary>
        /// Recomputed from DateM on every read, so it follows any later change to DateM.
        /// </summary>
        public string       DateSh      => PacketParser.Calendar.MiladiToShamsi(DateM);
        public string       Description { get; set; }
        public EnSanadType  Type        { get; set; }
        public Document     AsType      { get; set; }
        public bool         IsSanad     { get; set; }
        public Guid         CashierGuid { get; set; }
        public decimal      Difference  { get; set; }
        public decimal      Debit       { get; set; }
        public decimal      Credit      { get; set; }

       
        #endregion 

 
        private static clsSanadTaraz LoadDataCheckDate(SqlDataReader dr)
        {
            var cls = new clsSanadTaraz();
            // A failing read or cast is logged and swallowed, and the row is still returned:
            // fields read before the failure are set and the rest keep their defaults. For
            // example, a SanadNo that is not an int leaves SanadSt, DateM, Description, Type and
            // CashierGuid unset.
            try
            {
                if (dr["Guid"] != DBNull.Value) cls.Guid = (Guid)dr["Guid"];
                if (dr["ID"] != DBNull.Value) cls.Id = (int)dr["ID"];
                if (dr["SanadNo"] != DBNull.Value) cls.SanadNo = (int)dr["SanadNo"];
                // Unboxing straight to the enum works only when the column's boxed type matches
                // the enum's underlying type; otherwise InvalidCastException goes to the catch
                // below.
                if (dr["SanadSt"] != DBNull.Value) cls.SanadSt = (SanadSt)dr["SanadSt"];
                if (dr["DateM"] != DBNull.Value) cls.DateM = (DateTime)dr["DateM"];
                if (dr["Description"] != DBNull.Value) cls.Description = dr["Description"].ToString();
                if (dr["SanadType"] != DBNull.Value) cls.Type = (EnSanadType)dr["SanadType"];
                if (dr["UserGuid"] != DBNull.Value) cls.CashierGuid = (Guid)dr["UserGuid"];

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            return cls;
        }

        private static clsSanadTaraz LoadDataCheckTaraz(SqlDataReader dr)
        {
            var cls = new clsSanadTaraz();
            try
            {
                // Unboxed as short first because an unboxing cast needs the exact boxed type; the
                // short is then converted to Document.
                if (dr["ASType"] != DBNull.Value) cls.AsType = (Document)(short)dr["ASType"];
                if (dr["SanadNo"] != DBNull.Value) cls.SanadNo = (int)dr["SanadNo"];
                if (dr["Ekhtelaf"] != DBNull.Value) cls.Difference = (decimal)dr["Ekhtelaf"];
                if (dr["Debit"] != DBNull.Value) cls.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value) cls.Credit = (decimal)dr["Credit"];
                if (dr["AsGuid"] != DBNull.Value) cls.AsGuid = (Guid)dr["AsGuid"];
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Rethrown, so GetAllSanadTaraz stops reading and rethrows it too.
                throw;
            }
            return cls;
        }

        /// <summary>
        /// Adds an error only when at least one row comes back; with 3 rows the message carries
        /// "3". Exceptions inside GetAllSanadDate are logged there, rethrown and returned here.
        /// </summary>
        private static  ReturnedSaveFuncInfo CheckSanadDate(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var list = GetAllSanadDate(contextGuid);
                if (list.Count > 0)
                    res.AddError(EnSystem.Accounting,
                        $"تعداد {list.Count} سند با مشکل خطا در تجمیع تاریخ های متفاوت یافت شد");




            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // The exception is stored in the result, so callers get a result that carries the
                // error rather than an exception.
                res.AddReturnedValue(e);
            }


            return res;
        }


        /// <summary>
        /// Same pattern as CheckSanadDate: an empty list gives a result with no error, and any rows
        /// give one error carrying the count. A failure in GetAllSanadTaraz, including a rethrown
        /// per-row cast error, is stored in the result.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckSanadTaraz(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var list = GetAllSanadTaraz(contextGuid);
                if (list.Count > 0)
                    res.AddError(EnSystem.Accounting,
                        $"تعداد {list.Count} سند حسابداری غیر تراز یافت شد");               
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            
            return res;
        }

        public static List<clsSanadTaraz> GetAllSanadDate(string contextGuid)
        {
            List<clsSanadTaraz> liste = new List<clsSanadTaraz>();
            try
            {
                // The context string becomes a connection string through an extension method; both
                // using blocks dispose the connection and command even when reading throws.
                using (SqlConnection connection = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_Sanad_SelectRows_WithDiffrentDate", connection))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    connection.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    // An empty result set leaves the list empty, which CheckSanadDate treats as no
                    // problem.
                    while (dr.Read())
                    {
                        liste.Add(LoadDataCheckDate(dr));
                    }
                    dr.Close();
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Rethrown after logging, so callers see the failure instead of a partial list.
                throw;
            }
            return liste;
        }

        public static List<clsSanadTaraz> GetAllSanadTaraz(string contextGuid)
        {
            List<clsSanadTaraz> liste = new List<clsSanadTaraz>();
            try
            {
                using (SqlConnection connection = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_Sanad_CheckISTaraz", connection))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    connection.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        liste.Add(LoadDataCheckTaraz(dr));
                    }
                    dr.Close();
                    connection.Close();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return liste;
        }

        public static async Task<ReturnedSaveFuncInfo> CheckSanadAsync(string contextGuid, IMenuAccess Access)
        {
            var    res   = new ReturnedSaveFuncInfo();
            try
            {
                // The main form is the UI-thread owner used both to create and to show the window.
                var owner = await BazsaziDataBaje.GetMainForm(contextGuid).Task;
                FRMSanadTaraz frm = null;
                // Invoke runs the constructor synchronously on the owner's thread, so frm is
                // assigned before the next line uses it.
                owner.Invoke(new Func<FRMSanadTaraz>(() => frm = new FRMSanadTaraz(contextGuid, Access)));
                // Loading finishes before anything is shown; when HasData is false the form is
                // never displayed.
                await frm.LoadDataAsync();
                if (frm.HasData)
                    owner.Invoke(new Action(() =>
                    {
                        try
                        {
                            // Shown modelessly with the main form as owner; a failure here is
                            // logged inside the invoked delegate and does not reach res.
                            frm.Show(owner);
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            // res holds an error only when an exception escaped the steps above.
            return res;
        }

    }
}
