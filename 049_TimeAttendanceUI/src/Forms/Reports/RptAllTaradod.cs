/*
 * Builds an attendance report for a date range and a set of people, then shows it in a print form.
 * ReportAsync loads the people, creates and fills one TaradodFull per person into the shared list,
 * and then calls PrintRptAsync. PrintRptAsync turns each entry into report rows and opens
 * FrmPrint. Cancellation is checked between steps and ends the work quietly without printing.
 * Exceptions in either method are logged rather than rethrown.
 */
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.View.Taradod;
using TimeAttendancePrint.UI;

namespace TimeAttendanceUI.Forms.Reports
{
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

    #region Taradod stuff

    public class RptAllTaradod : IHasContext
    {
        #region Properties, Indexers

        public string ContextGuid { get; set; }

        #endregion Properties, Indexers

        #region Constructors

        public RptAllTaradod(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Shared by ReportAsync, which fills it, and PrintRptAsync, which reads it. It is cleared
        /// at the start of each report so that rows from an earlier call are not printed again.
        /// </summary>
        private readonly List<TaradodFull> _lsTaradodFulls = new List<TaradodFull>();

        #endregion Fields

        #region Methods

        public async Task ReportAsync(IWin32Window owner, DateTime startDateTime, DateTime endDateTime, List<int> personIDs, CancellationToken token)
        {
            try
            {
                this._lsTaradodFulls.Clear();
                List<Person> lstPersons = await Person.GetAllAsync(this.ContextGuid, personIDs, true, token);
                // An empty ID list applies no filter, so every person returned is used. With IDs
                // {3, 7}, only the people whose Id is 3 or 7 are kept.
                if (personIDs.Count > 0)
                {
                    lstPersons = lstPersons.Where(p => personIDs.Contains(p.Id)).ToList();
                }
                foreach (Person person in lstPersons)
                {
                    // Returning here skips printing and leaves the list holding only the people
                    // processed so far.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Creation receives a default token, so cancellation is observed only by the
                    // fill call and the checks around it.
                    TaradodFull taradodFull = await TaradodFull.CreateAsync(this.ContextGuid, startDateTime, endDateTime, person, (TaskCompletionSource<bool>)null, false, default(CancellationToken));
                    await taradodFull.FillTaradodFullPropertysAsync(token);
                    this._lsTaradodFulls.Add(taradodFull);
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }
                await this.PrintRptAsync(owner, token);
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the caller sees a normal completion even when the
                // report failed.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task PrintRptAsync(IWin32Window owner, CancellationToken token)
        {
            try
            {
                List<object> lst = new List<object>();
                foreach (TaradodFull taradodFull in this._lsTaradodFulls)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    List<ForReportTaradodFull> forReportTaradodFulls = await ForReportTaradodFull.FillListAsync(this.ContextGuid, taradodFull, default(CancellationToken));
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    // Rows are appended in person order, giving one flat list that covers every
                    // person.
                    lst.AddRange(forReportTaradodFulls);
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }
                FrmPrint frmPrint = new FrmPrint(this.ContextGuid, EnumPrintShow.TaradodFull, lst, null, 0, "", null);
                await frmPrint.ShowAsync(owner);
                // The form is disposed only after ShowAsync has completed.
                frmPrint.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Methods
    }

    #endregion Taradod stuff
}
