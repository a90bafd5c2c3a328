/*
 * Runs the stored procedure SP_RPT_Hesab_Taraz with a date range, code ranges and a type, and
 * turns each returned row into one clsTarazHesab. The constructor copies the row's non-null
 * columns into the amount and Guid properties. Kol, Moein and Tafsil look up their business
 * objects from those Guids and ContextGuid each time they are read. Code and Name fall back from
 * the Tafsil level to the Moein level to the Kol level. Cancellation gives null, while an
 * exception gives the rows built up to that point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Threading;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using EntityCache.Business;
using EntityCache.Business.Accounting;


namespace AccountingDal.TarazHesab
{
    public class clsTarazHesab :IHasContext
    {
        #region Propertys
        public string FullCode { get; set; }
        public decimal SD_Debit { get; set; }
        public decimal SD_Credit { get; set; }
        public decimal DD_Debit { get; set; }
        public decimal DD_Credtit { get; set; }
        public decimal ED_Debit { get; set; }
        public decimal ED_Credit { get; set; }
        public decimal TotalDebit { get; set; }
        public decimal TotalCredit { get; set; }
        public decimal Account { get; set; }

        public decimal RemPayan2reDebit { get; set; }
        public decimal RemPayan2reCredit { get; set; }

        /// <summary>
        /// Each read calls KolBusiness.Get again, and nothing is cached here. So CodeKol and
        /// KolName each cause their own lookup.
        /// </summary>
        public KolBusiness Kol { get { return KolBusiness.Get(ContextGuid, KolGuid); } }
        public MoeinBusiness Moein { get { return MoeinBusiness.Get(ContextGuid, MoeinGuid); } }
        public TafsilBusiness Tafsil { get { return TafsilBusiness.Get(ContextGuid, TafsilGuid); }}

        public Guid KolGuid { get; set; }
        /// <summary>
        /// 0 and an empty string are used when the lookup returns null.
        /// </summary>
        public int CodeKol { get { return Kol?.Code ?? 0; } }
        public string KolName { get { return Kol?.Name ?? ""; } }

        public Guid MoeinGuid { get; set; }
        public long MoeinCode { get { return Moein?.Code ?? 0; } }
        public string MoeinName { get { return Moein?.Name ?? ""; } }
        public decimal MoeinDebit { get; set; }
        public decimal MoeinCredit { get; set; }

        public Guid TafsilGuid { get; set; }
        public long TafsilCode { get { return Tafsil?.Code ?? 0; } }
        public string TafsilName { get { return Tafsil?.Name ?? ""; } }

        public decimal TafsilDebit { get; set; }
        public decimal TafsilCredit { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Picks the most detailed level whose code is nonzero. With TafsilCode 0 and MoeinCode
        /// 1101 it returns 1101 and never reads CodeKol. One call can run up to three Get lookups.
        /// </summary>
        public long Code
        {
            get
            {
                if (TafsilCode != 0)
                    return TafsilCode;
                if (MoeinCode != 0)
                    return MoeinCode;
                if (CodeKol != 0)
                    return CodeKol;
                return 0;
            }
        } 
        /// <summary>
        /// Uses the same order, but the test is on the name, so a level with a code and an empty
        /// name is skipped.
        /// </summary>
        public string Name
        {
            get
            {
                if (TafsilName != "")
                    return TafsilName;
                if (MoeinName != "")
                    return MoeinName;
                if (KolName != "")
                    return KolName;
                return "";
            }
        } 
        #endregion

        /// <summary>
        /// Reads the reader's current row, so it must be called after Read has returned true and
        /// before the next Read.
        /// </summary>
        public clsTarazHesab(string contextGuid, SqlDataReader dr)
        {
            this.ContextGuid = contextGuid; 
            LoadData(dr);
        }


        /// <summary>
        /// Columns holding DBNull keep their defaults, Guid.Empty or 0. Each cast unboxes the exact
        /// type, so a column of another type throws InvalidCastException, and a missing column
        /// throws IndexOutOfRangeException. The catch logs it; fields set before the failure keep
        /// their values, and the later ones keep their defaults.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["KolGuid"] != DBNull.Value)
                    KolGuid = (Guid)dr["KolGuid"];
                if (dr["MoeinGuid"] != DBNull.Value)
                    MoeinGuid = (Guid)dr["MoeinGuid"];
                if (dr["TafsilGuid"] != DBNull.Value)
                    TafsilGuid = (Guid)dr["TafsilGuid"];

                if (dr["Account"] != DBNull.Value)
                    Account = (decimal)dr["Account"];
                
                
                if (dr["MoeinDebit"] != DBNull.Value)
                    MoeinDebit = (decimal)dr["MoeinDebit"];
                if (dr["MoeinCredit"] != DBNull.Value)
                    MoeinCredit = (decimal)dr["MoeinCredit"];
                

                if (dr["TafsilDebit"] != DBNull.Value)
                    TafsilDebit = (decimal)dr["TafsilDebit"];
                if (dr["TafsilCredit"] != DBNull.Value)
                    TafsilCredit = (decimal)dr["TafsilCredit"];
                
                if (dr["SD_Debit"] != DBNull.Value)
                    SD_Debit = (decimal)dr["SD_Debit"];
                if (dr["SD_Credit"] != DBNull.Value)
                    SD_Credit = (decimal)dr["SD_Credit"]; ;

                //DD
                if (dr["DD_Debit"] != DBNull.Value)
                    DD_Debit = (decimal)dr["DD_Debit"];
                // The DD_Credit column is stored in the DD_Credtit property.
                if (dr["DD_Credit"] != DBNull.Value)
                    DD_Credtit = (decimal)dr["DD_Credit"];

                if (dr["ED_Debit"] != DBNull.Value)
                    ED_Debit = (decimal)dr["ED_Debit"];
                if (dr["ED_Credit"] != DBNull.Value)
                    ED_Credit = (decimal)dr["ED_Credit"];

                if (dr["RemPayan2reDebit"] != DBNull.Value)
                    RemPayan2reDebit = (decimal)dr["RemPayan2reDebit"];
                if (dr["RemPayan2reCredit"] != DBNull.Value)
                    RemPayan2reCredit = (decimal)dr["RemPayan2reCredit"];
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                
            }
            finally
            {
            }
        }

        public async static Task<List<clsTarazHesab>> GetAllAsync(string contextGuid, CancellationToken token , DateTime date1, DateTime date2,
                                                     long codeKol1, long codeKol2, string codeMoein1,
                                                     string codeMoein2, string codeTafsil1,
                                                     string codeTafsil2, short tarazType)
        {
            List<clsTarazHesab> lstRptTaraz = new List<clsTarazHesab>();
            try
            {   
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    SqlCommand cmd = new SqlCommand("[SP_RPT_Hesab_Taraz]", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // The default SqlCommand timeout is 30 seconds, so this sets it to 300.
                    cmd.CommandTimeout *= 10;

                    // Cancellation returns null, not the rows read so far. Callers must tell null
                    // (cancelled) apart from an empty list (no rows, or an error before the first
                    // row).
                    if (token.IsCancellationRequested)
                        return null;

                    cmd.Parameters.AddWithValue("@Date1", date1);
                    cmd.Parameters.AddWithValue("@Date2", date2);
                    cmd.Parameters.AddWithValue("@CodeKol1", codeKol1);
                    cmd.Parameters.AddWithValue("@CodeKol2", codeKol2);
                    cmd.Parameters.AddWithValue("@CodeMoein1", codeMoein1);
                    cmd.Parameters.AddWithValue("@CodeMoein2", codeMoein2);
                    cmd.Parameters.AddWithValue("@codeTafsil1", codeTafsil1);
                    cmd.Parameters.AddWithValue("@codeTafsil2", codeTafsil2);
                    cmd.Parameters.AddWithValue("@tarazType", tarazType);

                    if (token.IsCancellationRequested)
                        return null;

                    await cn.OpenAsync();
                    SqlDataReader dr = await cmd.ExecuteReaderAsync();
                    // The token is checked once per row, so a cancel stops the read within one
                    // row.
                    while (dr.Read())
                    {
                        if (token.IsCancellationRequested)
                            return null;

                        clsTarazHesab objRptTaraz = new clsTarazHesab(contextGuid, dr);
                        lstRptTaraz.Add(objRptTaraz);
                    }
                    
                    cn.Close();
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
            // After an exception, the list holds the rows built before it failed, and it may be
            // empty.
            return lstRptTaraz;
        }
    }
}
