/*
 * Shows a Persian-mode month calendar that marks the year's holidays and the days that have notes,
 * and opens a per-day menu of notes and cheque and instalment entries. Setting ContextGuid cancels
 * any earlier load and starts BindingSourceAsync in the background. That method reads local
 * entries or falls back to the web calendar, then FillFormAsync waits for the window handle and
 * moves the marking onto the UI thread. LstCalender is the shared list that every lookup reads.
 * Clicking a day appends items to the context menu before showing it, and closing the menu
 * restores its three fixed items. Adding or deleting a note saves the entry and reloads through
 * the same token path, while a one-second timer follows the date past midnight.
 */
using BehComponents;
using EntityCache.Attendance.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping.Attandance;
using FormCustom.Assistance;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using PacketParser.Events;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace FormCustom.Forms
{
    public class UcCalendarDesktop : UserControl, IHasContext, INpDisposable
    {
        /// <summary>
        /// Combines the control's own flag, which is set at the start of Dispose, with the base
        /// flag. Background callbacks that test it therefore stop as soon as disposal begins,
        /// before base.Dispose has run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        private bool _isDisposed;
        private System.Timers.Timer _timer;
        /// <summary>
        /// The date the timer last saw. Each tick compares the clock with it to detect a new day.
        /// </summary>
        private DateTime _today = DateTime.Now.Date;

        private IContainer components;
        private MonthCalendarX monthCalendar;
        private Panel panel2;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem MenuAddNote;
        private ToolStripMenuItem menuReadNote;
        private ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms, not on the UI
        /// thread, so OnTimerElapsed passes its calendar change through BeginInvoke.
        /// </summary>
        private void InitializeTimer()
        {
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += OnTimerElapsed;
            _timer.AutoReset = true;
            _timer.Enabled = true;
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (IsDisposed) return;

            // Just after midnight, currentDate is the new day while lastToday still holds the
            // previous one. _today is updated on every tick, so the rollover test is true for
            // exactly one tick per day change.
            DateTime currentDate = DateTime.Now.Date;
            DateTime calendarDate = monthCalendar.GetSelectedDateInDateTime().Date;
            DateTime lastToday = _today;
            _today = currentDate;

            // Only a change of day moves the selection, and only while it still shows the day
            // that ended; a day the user picked stays selected.
            if (currentDate != lastToday && calendarDate == lastToday)
            {
                // BeginInvoke queues the change on the UI thread. IsDisposed is tested again
                // inside because the control can be disposed between queueing and running.
                this.BeginInvoke(new Action(() =>
                {
                    if (IsDisposed) return;
                    try
                    {
                        monthCalendar.SetSelectedDate(currentDate);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
        }
        /// <summary>
        /// Setting _isDisposed first makes a repeated call return at once and stops pending
        /// callbacks. The timer is stopped and released, and the load token is cancelled so a
        /// BindingSourceAsync still running sees cancellation. An exception in any step is logged
        /// and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();

                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
                Token?.Cancel();
                Token = null;
                // With the list cleared, GetCurrentOnHover returns null from then on.
                LstCalender = null;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// The calendar entries currently bound, matched by readers on DateM.Date. It is null until
        /// a load finishes, set to null when the web fetch reports an error, and replaced on every
        /// reload.
        /// </summary>
        private IEnumerable<CalendarBusiness> LstCalender { get; set; }
        /// <summary>
        /// Cancels the running load. It is replaced, with a 60-second timeout, on each ContextGuid
        /// set and after each note edit, so only the newest load keeps going.
        /// </summary>
        private CancellationTokenSource Token = new CancellationTokenSource();
        /// <summary>
        /// Returns the entry whose DateM date equals the calendar's selected date, or null when
        /// none matches. Before the calendar exists it returns a fresh entry for the context.
        /// Otherwise it reads LstCalender directly, so the list has to be loaded.
        /// </summary>
        private CalendarBusiness Current
        {
            get
            {
                if (monthCalendar == null) return new CalendarBusiness(ContextGuid);
                return LstCalender.FirstOrDefault(p => p.DateM.Date == monthCalendar.GetSelectedDateInDateTime().Date);
            }
        }
        /// <summary>
        /// Cancelled and replaced on each day click, so the previous click's menu build stops.
        /// </summary>
        private CancellationTokenSource TokenHover = new CancellationTokenSource();
        private List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness> CashListBedahi = new List<BedehiTalabReportBusiness>();
        private string contextGuid;

        /// <summary>
        /// Builds the designer controls, applies translation, then starts the rollover timer. A
        /// failure in any step is logged, and construction still completes.
        /// </summary>
        public UcCalendarDesktop()
        {
            try
            {
                InitializeComponent();
                ControlUtilities.Transelate(this, null);
                InitializeTimer();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// The value is stored even when it is empty. A load starts only when it is non-empty and a
        /// cache exists for it.
        /// </summary>
        public string ContextGuid
        {
            get => contextGuid;
            set
            {
                contextGuid = value;
                if (string.IsNullOrEmpty(contextGuid)) return;
                if (EntityCache.ClsCache.GetCache(contextGuid) == null) return;

                // The previous load is cancelled first. The new token is copied to a local so the
                // lambda keeps this load's token even after Token is replaced.
                Token?.Cancel();
                Token = new CancellationTokenSource(60000);
                var tkn = Token.Token;
                PacketParser.SafeTask.Run(() => BindingSourceAsync(tkn));
            }
        }
        /// <summary>
        /// Turns a day number in the selected month into a Gregorian date and returns the matching
        /// entry. With the selection in month 7 of year Y and day 15, it converts the string
        /// "Y/7/15" through ShamsiToMiladi and compares the result with each entry's DateM.Date. It
        /// returns null when the list is not loaded, on cancellation or disposal, when nothing
        /// matches, or when a step throws, which includes SingleOrDefault finding two entries; the
        /// exception is then logged.
        /// </summary>
        public CalendarBusiness GetCurrentOnHover(int day, CancellationToken token)
        {
            try
            {
                if (LstCalender == null) return null;

                if (token.IsCancellationRequested || IsDisposed) return null;
                var DtNnow = PacketParser.Calendar.ShamsiToMiladi(string.Format("{0}/{1}/{2}", monthCalendar.GetSelectedDateInPersianDateTime().Year, monthCalendar.GetSelectedDateInPersianDateTime().Month, day));

                if (token.IsCancellationRequested) return null;
                return LstCalender.Where(p => p.DateM.Date == DtNnow).SingleOrDefault();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }  
        /// <summary>
        /// Fetches all calendar entries from the web service, maps them to CalendarBusiness for the
        /// context, makes them the bound list and saves the whole range locally. A later
        /// BindingSourceAsync then finds them without fetching again. When the fetch reports an
        /// error, the list is cleared and a result with no error is returned, so the caller's
        /// FillFormAsync still runs and removes the marks. Exceptions are logged and also return a
        /// result with no error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> GetAndAveFromApi(string contextGuid, CancellationToken token)
        {
            if (IsDisposed) return null;
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var calendar = new WebCalendar();
                var oldCalendar2 = await WebCalendar.GetAllAsync(token);
                if (oldCalendar2.HasError)
                {
                    LstCalender = null;
                    return ret;
                }
                var data = await CalendarMapper.Instance.MapListAsync(ContextGuid, oldCalendar2.value, null, "");
                LstCalender = data;

                ret.AddReturnedValue(await CalendarBusiness.SaveRangeAsync(contextGuid, LstCalender, token: token, ""));
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Public entry for binding a list the caller supplies instead of loading one. A cancelled
        /// token records an error that skips FillFormAsync, but the list is assigned even then. A
        /// null argument clears the list, and FillFormAsync then draws no holiday or note marks. It
        /// returns null once disposed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BindingSource(CancellationToken PTokenm, IEnumerable<CalendarBusiness> pLstCalender = null)
        {
            if (IsDisposed) return null;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (PTokenm.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                LstCalender = pLstCalender;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            if (!ret.HasError)
            {
                await FillFormAsync(PTokenm);
            }

            return ret;
        }
        /// <summary>
        /// Background load started by the ContextGuid setter and by both note handlers. It reads
        /// holiday entries from local storage for the current Gregorian year, from 1 January to 29
        /// December as built below, and falls back to GetAndAveFromApi only when that returns
        /// nothing. FillFormAsync runs in finally, so the calendar is redrawn after an exception
        /// too, unless an error was recorded. The early null return on disposal also passes through
        /// finally, and FillFormAsync then stops on its own IsDisposed test.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BindingSourceAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed) return null;
                if (string.IsNullOrEmpty(ContextGuid)) { ret.AddError(EnSystem.Default, "Context Not Set"); };
                if (ret.HasError) return ret;
                // A cancelled token records an error, yet the code still goes on to the load. The
                // recorded error then keeps finally from calling FillFormAsync.
                if (token.IsCancellationRequested) ret.AddErrorTokenIsCancelled();
                var firstDay = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0, 0);
                var lastDay = new DateTime(DateTime.Now.Year, 12, 29, 0, 0, 0, 0);
                var LstCalenderLocal = await CalendarBusiness.GetAllAsync(ContextGuid, firstDay, lastDay, onlyHolidays: true, token: token);
                // A null or empty local result counts as never loaded and triggers the web fetch.
                if (LstCalenderLocal != null && LstCalenderLocal.Any())
                {
                    this.LstCalender = LstCalenderLocal;
                }
                else
                {
                    ret.AddReturnedValue(await GetAndAveFromApi(ContextGuid, token));
                }
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                if (!ret.HasError)
                {
                    await FillFormAsync(token);
                }
            }
            return ret;
        }
        private void monthCalender_SelectedDateChanged(DateTime selectedDateTime, PersianDateTime selectedPersianDateTime)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (IsDisposed) return;
                if (LstCalender == null)
                {
                    ret.AddError(EnSystem.Default, "Calender Not Initialize");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }


        }

        /// <summary>
        /// Appends items to the context menu after its fixed items, in this order: a light-blue
        /// item for the day's occasion text, one item per note, then debt and receivable items for
        /// the selected date. IsDisposed and the token are tested between awaits so a superseded
        /// click stops adding. When pCurrent is null, the occasion and notes are skipped, but
        /// GetListBedehi still queries the calendar's selected date. Line records the last step
        /// reached and is logged with any exception. The handler calls it from the UI thread, so
        /// its continuations resume there.
        /// </summary>
        private async Task SetToolTipsAsync(CalendarBusiness pCurrent, CancellationToken token)
        {
            int Line = 0;
            try
            {
                Line = 1;
                if (IsDisposed || token.IsCancellationRequested) return;
                Line = 2;
                int y = 0;
                Line = 3;

                if (!string.IsNullOrEmpty(pCurrent?.Monasebat ?? ""))
                {
                    Line = 4;
                    var monsebatItem = new ToolStripMenuItem() { Name = "MonsebatItem", AutoSize = true, BackColor = Color.LightBlue, Text = pCurrent?.Monasebat ?? "" };
                    Line = 5;
                    contextMenuStrip1.Items.Add(monsebatItem);
                    Line = 6;
                }

                Line = 7;
                if (IsDisposed || token.IsCancellationRequested) return;
                Line = 8;

                var notes = await DescriptionSpliterReturnAsync(pCurrent?.Description ?? "", token);
                if (IsDisposed || token.IsCancellationRequested) return;
                // DescriptionSpliterReturnAsync returns an empty string for each note by another
                // cashier, and each such string also becomes an item here. Names run Note0, Note1,
                // and so on.
                foreach (var item2 in notes)
                {
                    Line = 9;
                    var newItem2 = new ToolStripMenuItem() { Name = "Note" + y, AutoSize = true, BackColor = Color.LightSeaGreen, Text = item2 };
                    Line = 10;
                    contextMenuStrip1.Items.Add(newItem2);
                    Line = 11;
                    y++;
                    if (IsDisposed || token.IsCancellationRequested) return;
                    Line = 12;
                }

                Line = 13;
                if (IsDisposed || token.IsCancellationRequested) return;
                Line = 14;
                var cm=contextMenuStrip1.Items;
                // The debt query waits until after the notes, which keeps the order occasion,
                // notes, debts. AddRange then inserts all debt items at once.
                var bedehi = await GetListBedehi(token);
                if (IsDisposed || token.IsCancellationRequested) return;
                cm.AddRange(CreateBedahiToolStrip(bedehi).ToArray());
        }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "#Line_" + Line);
            }

        }
        /// <summary>
        /// Redraws the calendar's marks from LstCalender. It polls every 100 ms until the window
        /// handle exists, because BeginInvoke needs one. It builds the two filters off the UI
        /// thread, then clears and adds marks inside BeginInvoke. The result is returned before the
        /// queued work runs, so a cancellation recorded inside the lambda does not reach the
        /// caller.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FillFormAsync(CancellationToken token)
        {
            IEnumerable<CalendarBusiness> lstTempTatili = null;
            PersianDateTime BehDayConverter;
            IEnumerable<CalendarBusiness> lstTempDescription = null;

            var ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 1;

                // If the handle is never created, disposal or cancellation is the only way out of
                // this wait. Loads started through ContextGuid or the note handlers carry a
                // 60-second timeout.
                while (!this.IsHandleCreated)
                {
                    line = 2;
                    await Task.Delay(100);
                    line = 3;
                    if (IsDisposed || token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    line = 4;
                }
                line = 5;

                if (IsDisposed || token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                line = 6;
                lstTempTatili = null;
                line = 7;
                lstTempDescription = null;
                line = 8;
                if (LstCalender != null)
                {
                    line = 9;
                    // These Where queries are deferred. They run only when the UI-thread code
                    // enumerates them, over the list referenced at this point even if LstCalender
                    // is replaced later.
                    lstTempTatili = LstCalender?.Where(p => p.STRasmi);
                    line = 10;
                    lstTempDescription = LstCalender?.Where(p => !string.IsNullOrEmpty(p.Description?.Trim()));
                    line = 11;
                }
                line = 12;
                line = 13;
                if (IsDisposed || token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                line = 14;
                this.BeginInvoke(new Action(() =>
                {
try
                {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return;
                }
                line = 16;

                
                try
                {
                line = 17;
                // The annual bold marks and the English holiday marks are removed before anything
                // is added, so a day whose description was cleared loses its bold mark.
                monthCalendar.PersianAnnuallyBoldedDates_RemoveAll();
                monthCalendar.EnglishHolidayDates_RemoveAll();

                    line = 20;
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        line = 21;

                        ret.AddErrorTokenIsCancelled();
                        return;
                    }


                    line = 30;
                    // Each official holiday's Gregorian DateM is converted to a PersianDateTime
                    // and added as a Persian holiday date, which is drawn with the designer's
                    // HolidayForeColor.
                    if (lstTempTatili?.Any()==true)
                    {
                        foreach (var item2 in lstTempTatili)
                        {
                            line = 40;
                            BehDayConverter = new PersianDateTime(item2.DateM);
                            monthCalendar.PersianHolidayDates_Add(BehDayConverter);
                        }
                    }
                    line = 50;
                    // Days with descriptions become annual bold dates, drawn with
                    // BoldedDayForeColor. Descriptions made only of spaces were already excluded
                    // by the Trim test in the filter.
                    if (lstTempDescription?.Any() == true)
                    {
                        foreach (var item2 in lstTempDescription)
                        {

                            line = 60;
                            BehDayConverter = new PersianDateTime(item2.DateM);
                            if (!string.IsNullOrEmpty(item2.Description))
                            {
                                monthCalendar.PersianAnnuallyBoldedDates_Add(BehDayConverter);

                            }

                        }

                    }


                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "11//Line:" + line);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

            }
                }));


            }
            catch (Exception ex)
            {
                // This catch covers only the steps before BeginInvoke, because the queued lambda
                // catches its own exceptions. The "11" and "22" prefixes tell the two log entries
                // apart.
                WebErrorLog.Instance.StartLog(ex, "22//Line:" + line);
                ret.AddError(EnSystem.Default, ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Builds one display string from the notes in a description. Notes are stored as
        /// "[guid][text]" pairs, optionally followed by '#'. The named groups capture nothing, so
        /// each match's text is split on '[': "[G][Call bank]" gives "", "G]", "Call bank]". Text
        /// from the current cashier is appended after a header line. A match from another cashier
        /// sets the string to empty, so the result holds only matches after the last such note.
        /// Guid.Parse or cashier lookup failures are logged, and the string built so far is
        /// returned.
        /// </summary>
        private async Task<string> DescriptionSpliterAsync(string Description, CancellationToken token)
        {
            string ReturnString = "";
            try
            {
                var CashierCurrent = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                Regex RG = new Regex(@"\[(?<CashierGuids>)[a-fA-F0-9-]+\]\[(?<Text>)[^\[\]]+\]\#*", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                MatchCollection matchVehicle = RG.Matches(Description);
                if (matchVehicle.Count > 0)
                {
                    ReturnString = "----------------یادداشتهای روزانه--------------------- ";
                    foreach (var item in matchVehicle)
                    {
                        var ChildItem = item.ToString().Split('[');
                        if (Guid.Parse(ChildItem[1].Replace("]", "").Trim()) == CashierCurrent.Guid)
                        {
                            ReturnString = ReturnString + " \r\n " + ChildItem[2].Replace("]", "").Trim() + " ";
                        }
                        else
                        {
                            ReturnString = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return ReturnString;
        }
        /// <summary>
        /// Uses the same parsing as DescriptionSpliterAsync but returns one string per match, in
        /// order. A match from the current cashier gives its trimmed text plus a trailing space; a
        /// match from any other cashier gives an empty string. An empty description gives an empty
        /// list. On an exception, the strings gathered so far are returned after logging.
        /// </summary>
        private async Task<List<string>> DescriptionSpliterReturnAsync(string Description, CancellationToken token)
        {
            List<string> ReturnString = new List<string>();
            try
            {
                var CashierCurrent = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                Regex RG = new Regex(@"\[(?<CashierGuids>)[a-fA-F0-9-]+\]\[(?<Text>)[^\[\]]+\]\#*", RegexOptions.Compiled | RegexOptions.IgnoreCase);
                MatchCollection matchVehicle = RG.Matches(Description);
                if (matchVehicle.Count > 0)
                {
                    foreach (var item in matchVehicle)
                    {
                        var ChildItem = item.ToString().Split('[');
                        if (Guid.Parse(ChildItem[1].Replace("]", "").Trim()) == CashierCurrent.Guid)
                        {
                            ReturnString.Add(ChildItem[2].Replace("]", "").Trim() + " ");
                        }
                        else
                        {
                            ReturnString.Add("");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return ReturnString;
        }

        #region Context

        /// <summary>
        /// An async void handler. It asks for note text, appends it to the selected day's
        /// description and saves it. Returning early for empty input, or a cancelled dialog, still
        /// reaches finally, and since no error was recorded a reload starts.
        /// </summary>
        private async void MenuAddNote_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var Cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                string input = "";
                if (InputBoxCSharp.ShowInputDialog(ref input, "لطفا یادداشت خود را وراد کنید") == DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(input)) return;
                    // With cashier G and input "Call bank", "[G][Call bank]" is appended with no
                    // separator. Successive notes sit side by side, and the regex in the splitters
                    // separates them again.
                    var text = "[" + Cashier.Guid.ToString() + "][" + input + "]";
                    var dtSelected = monthCalendar.GetSelectedDateInDateTime();
                    // SingleOrDefault throws if two entries share the date. It returns null when
                    // the selected day has no entry, and an error is then shown to the user.
                    CalendarBusiness CurrentCalendar = LstCalender?.SingleOrDefault(p => p.DateM.Date == dtSelected.Date);
                    if (CurrentCalendar == null)
                    {
                        ret.AddError(EnSystem.Default, "Selected Day Not Found In Calender");
                        return;
                    }
                    // A null Description concatenates as empty, so the first note becomes the
                    // whole description.
                    CurrentCalendar.Description = CurrentCalendar.Description + text;


                    ret = await CurrentCalendar.SaveAsync();
                }


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

            }
            finally
            {
                // Nothing runs once disposed. Otherwise errors are shown to the user, and success
                // restarts the background load the same way the ContextGuid setter does.
                if (!IsDisposed)
                {
                    if (ret.HasError)
                    {
                        this.ShowReturnedSavedFuncInfoForUserControl(ret);
                    }
                    else
                    {
                        Token?.Cancel();
                        Token = new CancellationTokenSource(60000);
                        var tkn = Token.Token;
                        PacketParser.SafeTask.Run(() => BindingSourceAsync(tkn));
                    }
                }

            }
        }

        /// <summary>
        /// After a Yes answer, clears the selected day's entire description, including notes from
        /// every cashier, and saves it. Current is looked up twice, each time by the selected date.
        /// </summary>
        private async void menuReadNote_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (MessageBox.Show(this, Utilities.GetTranslate("ایا از حذف متن یادآوری مطمئن هستید"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Current.Description = "";
                    ret.AddReturnedValue(await Current.SaveAsync());
                }
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // This check sits after the catch rather than in a finally. A logged exception leaves
            // ret without an error, so the list is reloaded then as well.
            if (!IsDisposed)
            {
                if (ret.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(ret);
                }
                else
                {
                    Token?.Cancel();
                    Token = new CancellationTokenSource(60000);
                    var tkn = Token.Token;
                    PacketParser.SafeTask.Run(() => BindingSourceAsync(tkn));
                }
            }
        }

        /// <summary>
        /// Queries paid and received cheques and both instalment types for the selected calendar
        /// day. For day D the filter spans D 00:00:00 to D 23:59:59. A cancellation and any other
        /// failure both give an empty list, and only the other failures are logged.
        /// </summary>
        private async Task<List<BedehiTalabReportBusiness>> GetListBedehi(CancellationToken token)
        {
            List<BedehiTalabReportBusiness> returnValue;
            try
            {
                var TelabFilterit = new BedehiTalabFilter
                {
                    Date1 = monthCalendar.GetSelectedDateInDateTime().Date,
                    Date2 = monthCalendar.GetSelectedDateInDateTime().Date.AddHours(23).AddMinutes(59).AddSeconds(59),
                    Search = "",
                    TypeList = new List<EnBedehiTalabType>()
                    {
                        EnBedehiTalabType.CheckSh,
                        EnBedehiTalabType.CheckM,
                        EnBedehiTalabType.AghsatSh,
                        EnBedehiTalabType.AghsatM
                    }
                };

                if (IsDisposed || token.IsCancellationRequested) return new List<BedehiTalabReportBusiness>();

                returnValue = await BedehiTalabReportBusiness.GetAllAsync(ContextGuid, TelabFilterit, token: token);
            }
            catch (OperationCanceledException)
            {
                returnValue = new List<BedehiTalabReportBusiness>();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                returnValue = new List<BedehiTalabReportBusiness>();
            }
            return returnValue;

        }

        /// <summary>
        /// Turns report rows into menu items by type, in list order. CheckSh, CheckM and AghsatM
        /// format Price with "0", which gives no decimals. AghsatSh inserts Price with its default
        /// format.
        /// </summary>
        private List<ToolStripItem> CreateBedahiToolStrip(List<BedehiTalabReportBusiness> BedList)
        {
            List<ToolStripItem> ReturnValue = new List<ToolStripItem>();
            try
            {
                int AghsatMCounter = 1;
                int CheckCounter = 1;
                int AghsatSandoghiCounter = 1;
                int AghsatShCounter = 1;
                ToolStripMenuItem Item = new ToolStripMenuItem();
                foreach (var item in BedList)
                {
                    switch (item.Type)
                    {
                        case EnBedehiTalabType.CheckSh:
                            // Only the first two items get full detail, and the third becomes a
                            // "show more" entry. Every case tests CheckCounter, which only this
                            // CheckSh case advances.
                            if (CheckCounter < 3)
                            {
                                Item = new ToolStripMenuItem { Name = "CheckSh" + CheckCounter, AutoSize = true, BackColor = System.Drawing.Color.LightGoldenrodYellow, Text = "چک پرداختی به  مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }
                            if (CheckCounter == 3)
                            {
                                Item = new ToolStripMenuItem { Name = "CheckSh" + CheckCounter, AutoSize = true, BackColor = System.Drawing.Color.LightGoldenrodYellow, Text = "نمایش موارد بیشتر  ..." };
                            }
                            ReturnValue.Add(Item);
                            CheckCounter++;
                            break;
                        // CheckM item names are numbered by AghsatSandoghiCounter, which only this
                        // case advances.
                        case EnBedehiTalabType.CheckM:
                            if (CheckCounter < 3)
                            {
                                Item = new ToolStripMenuItem { Name = "CheckM" + AghsatSandoghiCounter, AutoSize = true, BackColor = System.Drawing.Color.LightCoral, Text = "چک دریافتی به  مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }  if (CheckCounter == 3)
                            {
                                Item = new ToolStripMenuItem { Name = "CheckM" + AghsatSandoghiCounter, AutoSize = true, BackColor = System.Drawing.Color.LightCoral, Text = "نمایش موارد بیشتر  ..." };
                            }
                            ReturnValue.Add(Item); AghsatSandoghiCounter++;
                            break;
                        case EnBedehiTalabType.AghsatM:
                            if (CheckCounter < 3)
                            {
                                Item = new ToolStripMenuItem { Name = "AghsatM" + AghsatMCounter, AutoSize = true, BackColor = System.Drawing.Color.LightCoral, Text = "قسط مشتری به مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }
                            if (CheckCounter == 3)
                            {
                                Item = new ToolStripMenuItem { Name = "AghsatM" + AghsatMCounter, AutoSize = true, BackColor = System.Drawing.Color.LightCoral, Text = "نمایش موارد بیشتر  ..." };
                            }
                            AghsatMCounter++;
                            ReturnValue.Add(Item);
                            break;
                        case EnBedehiTalabType.AghsatSh:
                            if (CheckCounter < 3)
                            {
                                Item = new ToolStripMenuItem { Name = "AghsatSh" + AghsatShCounter, AutoSize = true, BackColor = System.Drawing.Color.LightCoral, Text = $"قسط شخصی به مبلغ  {item.Price} مربوط به {item.TafsilName} ..." };
                            }

                            if (CheckCounter == 3)
                            {
                                Item = new ToolStripMenuItem { Name = "AghsatSh" + AghsatShCounter, AutoSize = true, BackColor = System.Drawing.Color.LightSalmon, Text = "نمایش موارد بیشتر  ..." };
                            }
                            ReturnValue.Add(Item);
                            AghsatShCounter++;
                            break;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return ReturnValue;
        }
        /// <summary>
        /// Cancels the previous click's build, then builds the clicked day's items and shows the
        /// menu 10 px right of the click. ValueOfDay is turned into text and parsed as the day
        /// number in the selected month. The token is copied to tkn before awaiting, so
        /// SetToolTipsAsync stops adding once a newer click cancels it.
        /// </summary>
        private async void monthCalender_DayMouseClick(MonthCalendarX.DayMouseEventArgs e)
        {
            try
            {
                if (IsDisposed) return;
                TokenHover?.Cancel();
                TokenHover = new CancellationTokenSource();
                CancellationToken tkn = TokenHover.Token;
                if (e.ValueOfDay == null) return;
                await SetToolTipsAsync(GetCurrentOnHover(((object)e.ValueOfDay).ToString().ParseToInt(), tkn), tkn);
                if (TokenHover.IsCancellationRequested) return;

                this.contextMenuStrip1.Show(monthCalendar, new Point(e.X_InCalendar + 10, e.Y_InCalendar));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        #endregion

        /// <summary>
        /// Resets the menu to its three fixed items, add note, delete note and separator, once
        /// per-day items have been appended. A count of exactly 3 is taken to mean only those
        /// remain. Clear removes them too, so they are added back in designer order.
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            try
            {
                if (this.contextMenuStrip1.Items.Count == 3) return;
                this.contextMenuStrip1.Items.Clear();
                this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { MenuAddNote, menuReadNote, toolStripSeparator1 });

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

            }
           
        }

        /// <summary>
        /// Designer layout: a Persian-mode MonthCalendarX fills the control, with Friday as the
        /// weekly holiday and Saturday as the first weekday. The three-item context menu is
        /// attached to it. The day-click, date-change and menu-closed handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.monthCalendar = new BehComponents.MonthCalendarX();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuAddNote = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReadNote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.panel2 = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // monthCalendar
            // 
            this.monthCalendar.AutoSize = true;
            this.monthCalendar.BackColor = System.Drawing.Color.Transparent;
            this.monthCalendar.BoldedDayForeColor = System.Drawing.Color.LightSeaGreen;
            this.monthCalendar.BorderColor = System.Drawing.Color.Transparent;
            this.monthCalendar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.monthCalendar.CalendarType = BehComponents.CalendarTypes.Persian;
            this.monthCalendar.ContextMenuStrip = this.contextMenuStrip1;
            this.monthCalendar.DayRectTickness = 2F;
            this.monthCalendar.DaysBackColor = System.Drawing.Color.Transparent;
            this.monthCalendar.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthCalendar.DaysForeColor = System.Drawing.Color.Blue;
            this.monthCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monthCalendar.EnglishAnnuallyBoldedDates = new System.DateTime[0];
            this.monthCalendar.EnglishBoldedDates = new System.DateTime[0];
            this.monthCalendar.EnglishHolidayDates = new System.DateTime[0];
            this.monthCalendar.EnglishMonthlyBoldedDates = new System.DateTime[0];
            this.monthCalendar.HolidayForeColor = System.Drawing.Color.Red;
            this.monthCalendar.HolidayWeekly = BehComponents.MonthCalendarX.DayOfWeekForHoliday.Friday;
            this.monthCalendar.LineWeekColor = System.Drawing.Color.Black;
            this.monthCalendar.Location = new System.Drawing.Point(0, 0);
            this.monthCalendar.Name = "monthCalender";
            this.monthCalendar.PersianAnnuallyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendar.PersianBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendar.PersianHolidayDates = new BehComponents.PersianDateTime[0];
            this.monthCalendar.PersianMonthlyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.monthCalendar.ShowToday = true;
            this.monthCalendar.ShowTodayRect = true;
            this.monthCalendar.ShowToolTips = true;
            this.monthCalendar.ShowTrailing = true;
            this.monthCalendar.Size = new System.Drawing.Size(311, 325);
            this.monthCalendar.Style_DaysButton = BehComponents.ButtonX.ButtonStyles.Simple;
            this.monthCalendar.Style_GotoTodayButton = BehComponents.ButtonX.ButtonStyles.Flat;
            this.monthCalendar.Style_MonthButton = BehComponents.ButtonX.ButtonStyles.Simple;
            this.monthCalendar.Style_NextMonthButton = BehComponents.ButtonX.ButtonStyles.Simple;
            this.monthCalendar.Style_PreviousMonthButton = BehComponents.ButtonX.ButtonStyles.Simple;
            this.monthCalendar.Style_YearButton = BehComponents.ButtonX.ButtonStyles.Simple;
            this.monthCalendar.TabIndex = 1;
            this.monthCalendar.TitleBackColor = System.Drawing.Color.Transparent;
            this.monthCalendar.TitleFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalendar.TitleForeColor = System.Drawing.Color.Black;
            this.monthCalendar.TodayBackColor = System.Drawing.Color.Transparent;
            this.monthCalendar.TodayFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalendar.TodayForeColor = System.Drawing.Color.Black;
            this.monthCalendar.TodayRectColor = System.Drawing.Color.Black;
            this.monthCalendar.TodayRectTickness = 2F;
            this.monthCalendar.TrailingForeColor = System.Drawing.Color.Peru;
            this.monthCalendar.WeekDaysBackColor = System.Drawing.Color.Transparent;
            this.monthCalendar.WeekDaysFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalendar.WeekDaysForeColor = System.Drawing.Color.Black;
            this.monthCalendar.WeekStartsOn = BehComponents.MonthCalendarX.WeekDays.Saturday;
            this.monthCalendar.SelectedDateChanged += new BehComponents.MonthCalendarX.OnSelectedDateChanged(this.monthCalender_SelectedDateChanged);
            this.monthCalendar.DayMouseClick += new BehComponents.MonthCalendarX.OnDayMouseClick(this.monthCalender_DayMouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuAddNote,
            this.menuReadNote,
            this.toolStripSeparator1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.ShowItemToolTips = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(179, 54);
            this.contextMenuStrip1.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip1_Closed);
            // 
            // MenuAddNote
            // 
            this.MenuAddNote.Name = "MenuAddNote";
            this.MenuAddNote.Size = new System.Drawing.Size(178, 22);
            this.MenuAddNote.Text = "اضافه کردن یادداشت جدید";
            this.MenuAddNote.Click += new System.EventHandler(this.MenuAddNote_Click);
            // 
            // menuReadNote
            // 
            this.menuReadNote.Name = "menuReadNote";
            this.menuReadNote.Size = new System.Drawing.Size(178, 22);
            this.menuReadNote.Text = "حذف یادداشت";
            this.menuReadNote.Click += new System.EventHandler(this.menuReadNote_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.monthCalendar);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(311, 325);
            this.panel2.TabIndex = 4;
            // 
            // UcCalendarDesktop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.panel2);
            this.Name = "UcCalenderDesktop";
            this.Size = new System.Drawing.Size(311, 325);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    
}
