/*
 * Copies a stored AttSanad record and its ATT_SanadDet rows into serializable report objects.
 * AttSanadViewReport.ConvertToViewReportAsync copies the header fields directly, then awaits the
 * user name, the debit and credit totals and the detail list from the source record. It maps each
 * detail row through ATTSanadDetViewReport.ConvertToViewReport, so the finished report holds plain
 * values and a list of flattened rows.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORSanad;

namespace TimeAttendanceDAL.View.Sanad
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class ATTSanadDetViewReport
    {
        /// <summary>
        /// Hidden from the debugger, so debugger windows show the Debit property once instead of
        /// both the field and the property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal debit = default(decimal);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal credit = default(decimal);

        /// <summary>
        /// The private setter means ID can only be filled inside this class, which
        /// ConvertToViewReport does.
        /// </summary>
        public int ID { get; private set; } = 0;
        public int SanadID { get; set; } = 0;
        public decimal Debit { get => debit; set => debit = value; }
        public decimal Credit { get => credit; set => credit = value; }
        public string CodeMoein { get; set; } = "";
        public string CodeTafsil { get; set; } = "";
        public string Description { get; set; } = "";
        public string titleTafsil { get; set; } = "";

        /// <summary>
        /// Copies each field one to one. CodeMoein and CodeTafsil go through ToString, so a source
        /// value of 1101 becomes "1101". It is also the converter delegate used by
        /// AttSanadViewReport.ConvertToViewReportAsync.
        /// </summary>
        public static ATTSanadDetViewReport ConvertToViewReport(ATT_SanadDet pAttSanadDet)
        {
            ATTSanadDetViewReport xATTh_SanadDetViewReport = new ATTSanadDetViewReport();
            xATTh_SanadDetViewReport.ID = pAttSanadDet.ID;
            xATTh_SanadDetViewReport.SanadID = pAttSanadDet.SanadId;
            xATTh_SanadDetViewReport.Debit = pAttSanadDet.Debit;
            xATTh_SanadDetViewReport.Credit = pAttSanadDet.Credit;
            xATTh_SanadDetViewReport.CodeMoein = pAttSanadDet.CodeMoein.ToString();
            xATTh_SanadDetViewReport.CodeTafsil = pAttSanadDet.CodeTafsil.ToString();
            xATTh_SanadDetViewReport.Description = pAttSanadDet.Description;
            xATTh_SanadDetViewReport.titleTafsil = pAttSanadDet.TitleTafsil;
            return xATTh_SanadDetViewReport;
        }

    }

    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class AttSanadViewReport
    {
        /// <summary>
        /// ID and Sum have private setters, so only ConvertToViewReportAsync fills them from the
        /// source record.
        /// </summary>
        public int ID { get; private set; }
        public int No { get; set; }
        public DateTime DateM { get; set; }
        public short UID { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Sum is copied straight from the source, while Sum_Debit and Sum_Credit come from
        /// separate async calls, and nothing here checks that they agree.
        /// </summary>
        public decimal Sum { get; private set; }
        public List<ATTSanadDetViewReport> lstSanadDets { get; set; }
        public string UserName { get; set; }
        public decimal Sum_Debit { get; set; }
        public decimal Sum_Credit { get; set; }

        /// <summary>
        /// The four awaited calls run one after another and each receives the same token. If any of
        /// them throws or is cancelled, no partial report is returned.
        /// </summary>
        public static async Task<AttSanadViewReport> ConvertToViewReportAsync(AttSanad pAttSanad, CancellationToken token = default)
        {
            try
            {
                AttSanadViewReport xAttSanadViewReport = new AttSanadViewReport();
                xAttSanadViewReport.ID = pAttSanad.Id;
                xAttSanadViewReport.No = pAttSanad.No;
                xAttSanadViewReport.DateM = pAttSanad.DateM;
                xAttSanadViewReport.UID = pAttSanad.Uid;
                xAttSanadViewReport.Description = pAttSanad.Description;
                xAttSanadViewReport.Sum = pAttSanad.Sum;
                xAttSanadViewReport.UserName = await pAttSanad.GetUserNameAsync(token);
                xAttSanadViewReport.Sum_Debit = await pAttSanad.GetSumDebitAsync(token);
                xAttSanadViewReport.Sum_Credit = await pAttSanad.GetSumCreditAsync(token);
                // ConvertAll builds a new list with one ATTSanadDetViewReport per detail row, in
                // source order.
                xAttSanadViewReport.lstSanadDets = (await pAttSanad.GetLstSanadDetsAsync(token)).ConvertAll<ATTSanadDetViewReport>(ATTSanadDetViewReport.ConvertToViewReport);
                return xAttSanadViewReport;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown with a bare throw, so the caller still
                // gets the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

    }
}
