/*
 * Shows a Persian month calendar that marks holidays and days carrying notes, and lets the current
 * cashier add or clear notes on a day. Setting ContextGuid starts a background load that reads the
 * current year's calendar rows from the local store, or fetches them from a web service and saves
 * them when the store has none. The rows are kept in LstCalender, which FillFormAsync turns into
 * holiday and bolded marks on the calendar through BeginInvoke. Clicking a day fills the shared
 * context menu with that day's occasion, this cashier's notes and that day's cheque and instalment
 * items, and closing the menu restores its three fixed entries. Each load or click cancels the
 * previous token, so only the latest run keeps changing the UI.
 */
using BehComponents;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Attendance.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.Forms
{
    /// <summary>
    /// A user control that also takes a context string and reports disposal through its own
    /// IsDisposed, which the async methods below check after every await.
    /// </summary>
    public class UcCalenderDesktop : UserControl, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.INpDisposable
    {
        public UcCalenderDesktop()
        {
            try
            {
                // If this throws, the error is only logged and the child controls may stay null;
                // Current returns an empty TaghvimBusiness when monthCalender is null.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }


        }

        /// <summary>
        /// Set at the start of Dispose so background tasks that are still running see IsDisposed as
        /// true even before base.Dispose has finished.
        /// </summary>
        private bool _isDisposed = false;
        
        /// <summary>
        /// Cancels the running calendar load; ContextGuid's setter and both note menu handlers
        /// cancel it and replace it with a new source before each reload.
        /// </summary>
        private CancellationTokenSource Token = new CancellationTokenSource();
        /// <summary>
        /// Cancels the context-menu build for the previous day click; each click cancels it and
        /// creates a new one.
        /// </summary>
        private CancellationTokenSource TokenHover = new CancellationTokenSource();
        private List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness> CashListBedahi = new List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness>();

        private System.ComponentModel.IContainer components = null;
        private BehComponents.MonthCalendarX monthCalender;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuAddNote;
        private System.Windows.Forms.ToolStripMenuItem menuReadNote;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
       
        #region Props
        /// <summary>
        /// Rows for the loaded range, keyed by DateM; written from the thread-pool load task and
        /// read by UI handlers, and null until a load succeeds or after the API reports an error.
        /// </summary>
        private IEnumerable<TaghvimBusiness> LstCalender { get; set; }

        /// <summary>
        /// Recomputed on every read, so two reads can give different rows if the selection or
        /// LstCalender changes between them.
        /// </summary>
        private TaghvimBusiness Current {
            get
            {
                if (monthCalender == null)
                {
                    return  new TaghvimBusiness(ContextGuid) ;
                }
                else
                return LstCalender.FirstOrDefault((p) => p.DateM.Date == monthCalender.GetSelectedDateInDateTime().Date);
            }
            
        }

        string contextGuid;

        /// <summary>
        /// ContextGuidContext,
        /// مناسبت ها و تعطیلی ها و همین طور یاداشت ها برای هر سال بار ذاری می شود
        /// </summary>
        public string ContextGuid
        {
            get
            {
                return contextGuid;
            }

            set
            {
                // The value is stored before it is checked, so an empty or uncached context still
                // replaces the old one but starts no load.
                contextGuid = value;
                
                if (string.IsNullOrEmpty(contextGuid)|| ClsCache.GetCache(contextGuid)==null )
                {
                    return;
                }

                // Cancelling first stops any earlier load from filling the calendar with data for
                // the previous context.
                Token?.Cancel();
                // The new source cancels itself after 60000 ms, so a load that runs longer than a
                // minute stops at its next token check.
                Token = new CancellationTokenSource(60000);
                var tkn = Token.Token;
                // Runs on the thread pool and is not awaited; the UI update happens later through
                // BeginInvoke in FillFormAsync.
                _ = Task.Run(() => BindingSourceAsync(tkn));
            }
        }
        #endregion Props
        #region GetCurrOnHover

        /// <summary>
        /// Finds the row for a clicked day number within the month and year selected in the
        /// calendar, or null when nothing is loaded, the token is cancelled or a step throws.
        /// </summary>
        public TaghvimBusiness GetCurrentOnHover(int day, CancellationToken token) 
        {
            try
            {
                if (LstCalender == null)
                {
                    return null;
                }

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return null;
                }
                // Builds a Shamsi date string from the selected year and month and the given day,
                // e.g. year Y, month M and day 12 give "Y/M/12", then converts it to a Gregorian
                // DateTime.
                DateTime DtNnow = Calendar.ShamsiToMiladi($@"{ monthCalender.GetSelectedDateInPersianDateTime().Year}/{ monthCalender.GetSelectedDateInPersianDateTime().Month}/{day}");


                if (token.IsCancellationRequested)
                {
                    return null;
                }
                // SingleOrDefault throws when two rows share the date; the catch below then turns
                // that into null.
                return LstCalender.Where((p) => p.DateM.Date == DtNnow).SingleOrDefault();

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return null;
            }
        }
        #endregion GetCurrOnHover
        #region FillTaghvimData
        /// <summary>
        /// Fallback used when the local store has no rows: fetches all entries from the web
        /// service, maps them for the current context, saves them and keeps the mapped list in
        /// LstCalender.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> GetAndAveFromApi(string contextGuid, CancellationToken token)
        {
            if (IsDisposed)
            {
                return null;
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var webTaghvims = new WebTaghvim();
                var lstWebTaghvims = await WebTaghvim.GetAllAsync(token);
                // A service error clears LstCalender but returns a result with no error, so the
                // caller still runs FillFormAsync, which then removes the marks.
                if (lstWebTaghvims.HasError)
                {
                    LstCalender = null;
                    return ret;
                }
                LstCalender = await EntityCache.Mapping.Attandance.TaghvimMapper.Instance.MapListAsync(ContextGuid, lstWebTaghvims.value);
                // The save result is merged into ret as a success value, so a failed save does not
                // stop the caller from filling the form.
                ret.AddReturnedValue(await TaghvimBusiness.SaveRange(token, ContextGuid, LstCalender), ReturnedState.Success);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// برای فراخوانی  بدون اواز دادن با ترد - روند کاری چک می شود
        /// </summary>
        /// <param name="PTokenm"></param>
        /// <param name="pLstCalender">در صورت اینتری و شطیل شخصی، اگر مقدار داشت همان را استفاده می کنیم</param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> BindingSource(CancellationToken PTokenm, IEnumerable<TaghvimBusiness> pLstCalender = null)
        {


            // Unlike BindingSourceAsync, this path never reads the store or the API; it only shows
            // the list it is given.
            if (IsDisposed)
            {
                return null;
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (PTokenm.IsCancellationRequested)
                {
                    // A cancelled token marks ret as failed, which skips FillFormAsync below, yet
                    // the next line still replaces LstCalender.
                    ret.AddErrorTokenIsCancelled();
                }

                // Passing null clears the list, and FillFormAsync then removes the marks without
                // adding new ones.
                LstCalender = pLstCalender;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            if (!ret.HasError)
            {
                //فراخوانی async
                await FillFormAsync(PTokenm);
            }
            return ret;
        }

        /// <summary>
        /// Main load path started from ContextGuid's setter and after a note is saved: reads the
        /// current year's rows from the store, falls back to GetAndAveFromApi when there are none,
        /// then fills the calendar unless ret holds an error.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> BindingSourceAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();



            try
            {
                if (IsDisposed)
                {
                    // Returns null rather than a result, so callers awaiting it must allow null.
                    return null;
                }

                if (string.IsNullOrEmpty(ContextGuid))
                {
                    ret.AddError(EnSystem.AllSystems, "Context Not Set");
                }
                if (ret.HasError)
                {
                    return ret    ;
                }
                if (token.IsCancellationRequested)
                {
                    // Cancellation is only recorded here; the queries below still run with the
                    // cancelled token, and the error stops FillFormAsync in the finally block.
                    ret.AddErrorTokenIsCancelled();
                }
                // The range covers the current Gregorian year from 1 January to 29 December, both
                // at midnight.
                var start = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0, 0);
                var end = new DateTime(DateTime.Now.Year, 12, 29, 0, 0, 0, 0);
             
                //داده های از دیتابیس سیستم  می آید
                var q = await TaghvimBusiness.GetAllAsync(ContextGuid,start, end, token);
                if (q != null && q.Any())
                {
                    LstCalender = q;
                }
                else 
                {
                    // Reached when the query returns null or no rows; the API result is merged
                    // into ret.
                    ret.AddReturnedValue(await GetAndAveFromApi(ContextGuid, token));
                }
            }
            

            catch (Exception ex)
            {

                // An exception is logged but not added to ret, so the finally block still calls
                // FillFormAsync with whatever LstCalender holds.
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // Runs after a return as well as on normal exit, so every path that leaves ret
                // without an error redraws the calendar.
                if (!ret.HasError)
                {
                    await FillFormAsync(token);
                }
            }



        return ret;
        }

        #endregion FillTaghvimData
        #region EnventOfTaghvim
        /// <summary>
        /// Handler for the calendar's selected-date event; it checks disposal and whether
        /// LstCalender is loaded before returning.
        /// </summary>
        private void monthCalender_SelectedDateChanged(DateTime selectedDateTime, PersianDateTime selectedPersianDateTime)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (IsDisposed)
                {
                    return;
                }



                if (LstCalender == null)
                {
                    ret.AddError(EnSystem.AllSystems, "Calender Not Initialize");
                    return;
                }

              

                
            }

            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
           


        }

        /// <summary>
        /// Appends the clicked day's items to contextMenuStrip1 after its fixed entries: first the
        /// occasion text, then one item per note returned for this cashier, then the cheque and
        /// instalment items for the selected date.
        /// </summary>
        private async Task SetToolTipsAsync(TaghvimBusiness pCurrent, CancellationToken token)
        {
           
                var index = 0;
                // Records how far the method got; its value is sent with any logged exception to
                // show the failing step.
                var line = 0;
                try
                {
                    var lstMenuStrip = new List<ToolStripMenuItem>();
                    line = 1;
                    // Checked again after each await, so a click that has been replaced by a newer
                    // one stops adding items to the shared menu.
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {

                        return;
                    }

                    line = 2;
                    index = 0;
                    line = 3;
                    if (!string.IsNullOrEmpty(pCurrent?.Monasebat??""))
                    {
                        line = 4;
                        // Added only when the day has a non-empty occasion text.
                        var monsebatMenuItem = new ToolStripMenuItem() { Name = "MonsebatItem", AutoSize = true, BackColor = Color.LightBlue, Text = pCurrent?.Monasebat ?? "" };
                        line = 5;
                        contextMenuStrip1.Items.Add(monsebatMenuItem);
                        line = 6;
                    }

                    line = 7;
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {

                        return;
                    }
                    line = 8;
                    // Returns one entry per matched note in the description, or an empty list when
                    // there are none.
                    var lstNotes = await DescriptionSpliterReturnAsync(pCurrent?.Description ?? "", token);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {

                        return;
                    }
                    foreach (var note in lstNotes)
                    {
                        line = 9;
                        // Each note item gets a name with a running index, e.g. the first two are
                        // Note0 and Note1.
                        var noteMenuItem = new ToolStripMenuItem() { Name = "Note" + index.ToString(), AutoSize = true, BackColor = Color.LightSeaGreen, Text = note };
                        line = 10;
                        contextMenuStrip1.Items.Add(noteMenuItem);
                        line = 11;
                        index++;
                        if (this.IsDisposed || token.IsCancellationRequested)
                        {

                            return ;
                        }
                        line = 12;
                    }

                    line = 13;
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {

                        return;
                    }

                    line = 14;
                // Returns an empty list on cancellation or error, so the AddRange below adds
                // nothing in those cases.
                var lstBedehi = await GetListBedehi(token);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {

                        return;
                    }
                var asd = contextMenuStrip1.Items;
                    asd.AddRange(CreateBedahiToolStrip(lstBedehi).ToArray()); 
                        
                    


                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                }



          

        }

        /// <summary>
        /// Copies LstCalender onto the calendar: days with STRasmi set become Persian holidays, and
        /// days with a non-blank Description become Persian annually bolded dates.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FillFormAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            // تکه کد های که داره تو بحرانی کار می کنه برای گاهی یه مشکلی داره تای کنترل فرم در دسترس نیست
            int line = 0;


            try
            {

                line = 1;
                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists, giving up when the control is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    line = 2;
                    await Task.Delay(100);
                    line = 3;

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    line = 4;
                }

                line = 5;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                line = 6;
                IEnumerable<TaghvimBusiness> lstTempTatili = null;
                line = 7;
                IEnumerable<TaghvimBusiness> lstTempDescription = null;
                line = 8;
                if (LstCalender != null)
                {
                    line = 9;
                    // Where is deferred, so the filter runs inside the UI callback against the
                    // list as it is when that callback runs.
                    lstTempTatili = LstCalender?.Where(p => p.STRasmi);

                    line = 10;
                    // A row whose Description is null or blank is skipped.
                    lstTempDescription = LstCalender?.Where(p => !string.IsNullOrEmpty(p.Description?.Trim()));
                    line = 11;
                }

                line = 12;
                line = 13;
                if (this.IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                line = 14;
                // Posts the marking work to the UI thread and does not wait for it; ret is
                // returned before the callback runs, and errors the callback adds to ret are not
                // seen by the caller.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {

                        if (this.IsDisposed || token.IsCancellationRequested)
                        {
                            ret.AddErrorTokenIsCancelled();
                            return;
                        }

                        line = 16;
                        {


                            try
                            {
                                line = 17;
                                // Removes the Persian annually bolded dates and English holiday
                                // dates before new marks are added.
                                monthCalender.PersianAnnuallyBoldedDates_RemoveAll();
                                monthCalender.EnglishHolidayDates_RemoveAll();

                                line = 20;
                                if (this.IsDisposed || token.IsCancellationRequested)
                                {
                                    line = 21;
                                    ret.AddErrorTokenIsCancelled();
                                    return;
                                }

                                line = 30;
                                if (lstTempTatili?.Any() == true)
                                {
                                    foreach (var miladiDayholiday in lstTempTatili)
                                    {
                                        line = 40;
                                        // DateM is Gregorian; PersianDateTime converts it to the
                                        // Persian date the calendar marks.
                                        var BehDayConverter = new PersianDateTime(miladiDayholiday.DateM);
                                        //requires BehComponent
                                        monthCalender.PersianHolidayDates_Add(BehDayConverter);
                                    }
                                }

                                line = 50;
                                if (lstTempDescription?.Any() == true)
                                {
                                    foreach (var miladiDayAnnually in lstTempDescription)
                                    {
                                        line = 60;
                                        var BehDayConverterAnually = new PersianDateTime(miladiDayAnnually.DateM);
                                        //requires BehComponent
                                        if (!string.IsNullOrEmpty(miladiDayAnnually.Description))
                                        {
                                            // Annual bolding repeats on the same Persian day and
                                            // month in every year shown.
                                            monthCalender.PersianAnnuallyBoldedDates_Add(BehDayConverterAnually);

                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {

                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"11//Line:{line}");
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        Serilog.Log.Error(ex, "");
                    }

                }));
            }
            catch (Exception ex2)
            {

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex2, $"22//Line:{line}");
                ret.AddError(EnSystem.AllSystems, ex2.Message);
            }
            return ret;
        }

  
        /// <param name="Description"></param>
        /// <returns></returns>

      
        private async Task<string> DescriptionSpliterAsync(string Description, CancellationToken token)
        {
            var ReturnString="";
            try
            {

                var pCashierGuid = (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(
                ContextGuid)).Guid;

                string Pattern = @"\[(?<CashierGuids>)[a-fA-F0-9-]+\]\[(?<Text>)[^\[\]]+\]\#*";
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(Pattern, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                var Matches = regex.Matches(Description);
                if (Matches.Count > 0)
                {
                    ReturnString = "----------------یادداشتهای روزانه--------------------- ";
                    foreach (var item in Matches)
                    {
                        var spliter = item.ToString().Split(new char[] { '[' });

                        if (Guid.Parse(spliter[1].Replace("]", "").Trim()) == pCashierGuid)
                        {
                            ReturnString = ReturnString + $" \r\n { spliter[2].Replace("]", "").Trim() } ";
                        }
                        else
                        {
                            ReturnString ="";
                        }

                    }

                    return ReturnString;
                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
            return ReturnString;
        }

        /// <summary>
        /// Parses a description made of "[cashier][text]" pairs, the form MenuAddNote_Click writes,
        /// and returns one string per pair.
        /// </summary>
        private async Task<List<string>> DescriptionSpliterReturnAsync(string Description, CancellationToken token)
        {
            var ReturnString = new List<string>();
            try
            {

                // Each call looks up the current cashier, so the same description can give
                // different notes for different cashiers.
                var pCashierGuid = (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(
                ContextGuid)).Guid;

                // The pattern matches a bracketed run of hex digits and dashes followed by
                // bracketed text with no brackets inside, with any trailing '#' characters
                // included in the match.
                string Pattern = @"\[(?<CashierGuids>)[a-fA-F0-9-]+\]\[(?<Text>)[^\[\]]+\]\#*";
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(Pattern, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                var Matches = regex.Matches(Description);
                if (Matches.Count > 0)
                {

                    foreach (var item in Matches)
                    {
                        // Splitting on '[' gives an empty first part, then "guid]" and "text]";
                        // the closing brackets are removed below.
                        var spliter = item.ToString().Split(new char[] { '[' });

                        // Guid.Parse throws for a hex run that is not a valid GUID; the catch then
                        // logs it and returns the entries collected so far.
                        if ( Guid.Parse(spliter[1].Replace("]", "").Trim()) == pCashierGuid)
                        {
                            ReturnString.Add($"{ spliter[2].Replace("]", "").Trim() } ");
                        }
                        else
                        {
                            // Notes written by another cashier give an empty string, so the list
                            // has one entry per match and those entries show as blank menu items.
                            ReturnString.Add("");
                        }
                    }

                    return ReturnString;
                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
            return ReturnString;
        }
        #endregion EnventOfTaghvim
        #region EvenOfControl
        /// <summary>
        /// Runs once: a second call sees IsDisposed true and returns, and cancelling Token stops
        /// any running load before the base control is released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {

                if (IsDisposed)
                {
                    return;
                }
                _isDisposed = true;
                components?.Dispose();

                Token?.Cancel();
                Token = null;
                LstCalender = null;
                base.Dispose(disposing);


            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Combines the local flag with Control.IsDisposed, so code here sees the control as
        /// disposed from the start of Dispose.
        /// </summary>
        public bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }


        #endregion EvenOfControl

        #region EvenOfDynamicControl

        /// <summary>
        /// Asks for a note and appends it to the selected day's Description in the form
        /// "[cashierGuid][note]", saves the row, and reloads the calendar when the result holds no
        /// error.
        /// </summary>
        private async void MenuAddNote_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                 
                var pCashierGuid = (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(
                ContextGuid)).Guid;


                // اگر کاربر مقدار درست من مقدار مد نظر را وارد کند
                var NoteText = "";


                // With an empty note the method returns, but the finally block still runs and
                // starts a reload because ret has no error.
                if (Assistance.InputBoxCSharp.ShowInputDialog(ref NoteText, "لطفا یادداشت خود را وراد کنید") == System.Windows.Forms.DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(NoteText ))
                    {
                        return;
                    }

                    string InputTextToSave;
                    //در صورتی که مقدار درست وارد شده باشد  و بیشتر از صفر باشد

                    InputTextToSave = "[" + pCashierGuid.ToString()+ "]" + "[" + NoteText + "]";

                    var dtSelected = monthCalender.GetSelectedDateInDateTime();
                    // The day must exist in LstCalender. Otherwise Cur is null and an error is
                    // shown to the user.
                    var Cur = LstCalender?.Where((p) => p.DateM.Date == dtSelected.Date).SingleOrDefault();
                    if (Cur == null)
                    {
                        ret.AddError(EnSystem.AllSystems, "Selected Day Not Found In Calender");
                        // This error is shown to the user in the finally block, and no reload is
                        // started.
                        return;
                    }
                    {
                        //متن یادداشت از قبل وجود دارددر این صورت ان را نیز در کنار می فرستیم
                        Cur.Description = Cur.Description + InputTextToSave;

                        //در آخر عملیات عملیات سیو  و عملیات در مقادیر اولیه بار ذاری  می شود
                        ret = await Cur.SaveAsync(0);
                    }

                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // Any exit without an error, including a cancelled dialog or a logged exception,
                // cancels Token and reloads through BindingSourceAsync with a 60-second limit.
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
                        _ = Task.Run(() => BindingSourceAsync(tkn));
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, clears the whole Description of the selected day, including notes of
        /// every cashier, saves it and reloads on success.
        /// </summary>
        private async void menuReadNote_Click(object sender, EventArgs e)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (MessageBox.Show(this, "ایا از حذف متن یادآوری مطمئن هستید", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
                {
                    Current.Description = "";

                    // Current is read again here, so this saves the row found for the selected
                    // date at this moment.
                    ret.AddReturnedValue(await Current.SaveAsync(10));
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            if (! IsDisposed)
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
                    _ = Task.Run(() => BindingSourceAsync(tkn));
                }
            }
            

        }
        /// <summary>
        /// Loads cheque and group-loan instalment items for the selected calendar date, returning
        /// an empty list on cancellation or error.
        /// </summary>
        private async  Task<List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness>> GetListBedehi(CancellationToken token)
        {

            try
            {
                // Date1 is midnight of the selected day and Date2 is that time plus 23 hours and
                // 59 seconds.
                var fil = new PacketParser.Filters.BedehiTalabFilter()
                {
                    Date1 = monthCalender.GetSelectedDateInDateTime().Date,
                    Date2 = monthCalender.GetSelectedDateInDateTime().Date.AddHours(23).AddSeconds(59),
                    Search = "",
                    TypeList = new List<PacketParser.Entities.EnBedehiTalabType> { EnBedehiTalabType.ReceivePostalChequeBedehi, EnBedehiTalabType.ReceivePostalChequeTalb, EnBedehiTalabType.GroupLoanMemberAghstBedehi, EnBedehiTalabType.GroupLoanAghstBedehi }
                };
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return new List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness>();
                }
             
                return await EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness.GetAllAsync(ContextGuid, fil);

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                return new List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness>();
            }

        }
        /// <summary>
        /// Turns the loaded items into menu items with colors and text set by each item's Type,
        /// counting items of each type for their names.
        /// </summary>
        private List<System.Windows.Forms.ToolStripItem>  CreateBedahiToolStrip(List<EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness> BedList)
        {
            var lst = new List<ToolStripItem>();
            try
            {
              

                // Counters start at 1 and are used in item names, e.g. the first payable cheque is
                // named CheckSh1.
                var ShPeck = 1;
                var MPeck = 1;
                var Aghst = 1;
                var ShAghsat = 1;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(); ;
                foreach (var item in BedList)
                {
                    switch (item.Type)
                    {
                        case PacketParser.Entities.EnBedehiTalabType.ReceivePostalChequeBedehi:

                            // For payable cheques, counts 1 and 2 give a detail item with the
                            // price formatted with no decimals, and count 3 gives a single "more"
                            // item; e.g. three payable cheques yield two detail items and one
                            // "more" item.
                            if (ShPeck < 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "CheckSh" + ShPeck.ToString(), AutoSize = true, BackColor = Color.LightGoldenrodYellow, Text = "چک پرداختی به  مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }
                            if (ShPeck == 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "CheckSh" + ShPeck.ToString(), AutoSize = true, BackColor = Color.LightGoldenrodYellow, Text = "نمایش موارد بیشتر  ..." };
                            }

                            lst.Add(menuItem);
                            ShPeck = ShPeck + 1;
                            break;

                        case PacketParser.Entities.EnBedehiTalabType.ReceivePostalChequeTalb:
                            if (ShPeck < 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "CheckM" + MPeck.ToString(), AutoSize = true, BackColor = Color.LightCoral, Text = "چک دریافتی به  مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }
                            if (ShPeck == 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "CheckM" + MPeck.ToString(), AutoSize = true, BackColor = Color.LightCoral, Text = "نمایش موارد بیشتر  ..." };
                            }



                            MPeck = MPeck + 1;
                            lst.Add(menuItem);
                            break;
                        case PacketParser.Entities.EnBedehiTalabType.GroupLoanAghstBedehi:
                            if (ShPeck < 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "AghsatM" + Aghst.ToString(), AutoSize = true, BackColor = Color.LightCoral, Text = "قسط مشتری به مبلغ " + item.Price.ToString("0") + " مربوط به " + item.TafsilName + " ..." };
                            }
                            if (ShPeck == 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "AghsatM" + Aghst.ToString(), AutoSize = true, BackColor = Color.LightCoral, Text = "نمایش موارد بیشتر  ..." };
                            }
                            Aghst = Aghst + 1;
                            lst.Add(menuItem);
                            break;

                        case PacketParser.Entities.EnBedehiTalabType.GroupLoanMemberAghstBedehi:
                            if (ShPeck < 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "AghsatSh" + ShAghsat.ToString(), AutoSize = true, BackColor = Color.LightCoral, Text = $"قسط شخصی به مبلغ  {item.Price} مربوط به {item.TafsilName} ..." };
                            }
                            if (ShPeck == 3)
                            {
                                menuItem = new ToolStripMenuItem() { Name = "AghsatSh" + ShAghsat.ToString(), AutoSize = true, BackColor = Color.LightSalmon, Text = "نمایش موارد بیشتر  ..." };
                            }
                            lst.Add(menuItem);
                            ShAghsat = ShAghsat + 1;
                            break;
                        default:
                            break;
                    }

                  

                }

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
            return lst;
        }
        /// <summary>
        /// Cancels the menu build for any earlier click, builds the menu for the clicked day with a
        /// new token, and shows it 10 pixels to the right of the click point.
        /// </summary>
        private async void monthCalender_DayMouseClick(MonthCalendarX.DayMouseEventArgs e)
        {
            try
            {
                if (this.IsDisposed)
                { return; }

                TokenHover?.Cancel();

                TokenHover = new CancellationTokenSource();
                var tkn = TokenHover.Token;
                // Clicks on cells with no day value leave the menu unchanged.
                if (e.ValueOfDay == null)
                {
                    return;
                }
                // ValueOfDay is read as the day number within the selected month and passed to
                // GetCurrentOnHover.
                await SetToolTipsAsync(GetCurrentOnHover(e.ValueOfDay.ToString().ParseToInt(), tkn), tkn);
                if (TokenHover.IsCancellationRequested)
                {
                    return;
                }

                contextMenuStrip1.Show(monthCalender, (e.X_InCalendar + 10), e.Y_InCalendar);
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Restores the menu to its fixed entries after each close, so the next click starts from
        /// the add-note item, the clear-note item and the separator.
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {

            // Three items means only the fixed entries are present, so nothing needs to be
            // rebuilt.
            if (contextMenuStrip1.Items.Count == 3)
            { return; }
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {MenuAddNote,menuReadNote,toolStripSeparator1});
        }
        #endregion EvenOfDynamicControl

        private void monthCalender_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Places the calendar, docked to fill, in a panel that fills this control, attaches the
        /// context menu to it and wires the date, click and close events used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.monthCalender = new BehComponents.MonthCalendarX();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuAddNote = new System.Windows.Forms.ToolStripMenuItem();
            this.menuReadNote = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.panel2 = new System.Windows.Forms.Panel();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.monthCalender.AutoSize = true;
            this.monthCalender.BackColor = System.Drawing.Color.Transparent;
            this.monthCalender.BoldedDayForeColor = System.Drawing.Color.LightSeaGreen;
            this.monthCalender.BorderColor = System.Drawing.Color.Transparent;
            this.monthCalender.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.monthCalender.CalendarType = (BehComponents.CalendarTypes)1;
            this.monthCalender.ContextMenuStrip = this.contextMenuStrip1;
            this.monthCalender.DayRectTickness = 2F;
            this.monthCalender.DaysBackColor = System.Drawing.Color.Transparent;
            this.monthCalender.DaysFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.monthCalender.DaysForeColor = System.Drawing.Color.Blue;
            this.monthCalender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monthCalender.EnglishAnnuallyBoldedDates = new System.DateTime[0];
            this.monthCalender.EnglishBoldedDates = new System.DateTime[0];
            this.monthCalender.EnglishHolidayDates = new System.DateTime[0];
            this.monthCalender.EnglishMonthlyBoldedDates = new System.DateTime[0];
            this.monthCalender.HolidayForeColor = System.Drawing.Color.Red;
            this.monthCalender.HolidayWeekly = (BehComponents.MonthCalendarX.DayOfWeekForHoliday)1;
            this.monthCalender.LineWeekColor = System.Drawing.Color.Black;
            this.monthCalender.Location = new System.Drawing.Point(0, 0);
            this.monthCalender.Name = "monthCalender";
            this.monthCalender.PersianAnnuallyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalender.PersianBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalender.PersianHolidayDates = new BehComponents.PersianDateTime[0];
            this.monthCalender.PersianMonthlyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalender.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.monthCalender.ShowToday = true;
            this.monthCalender.ShowTodayRect = true;
            this.monthCalender.ShowToolTips = true;
            this.monthCalender.ShowTrailing = true;
            this.monthCalender.Size = new System.Drawing.Size(311, 325);
            this.monthCalender.Style_DaysButton = (BehComponents.ButtonX.ButtonStyles)1;
            this.monthCalender.Style_GotoTodayButton = (BehComponents.ButtonX.ButtonStyles)2;
            this.monthCalender.Style_MonthButton = (BehComponents.ButtonX.ButtonStyles)1;
            this.monthCalender.Style_NextMonthButton = (BehComponents.ButtonX.ButtonStyles)1;
            this.monthCalender.Style_PreviousMonthButton = (BehComponents.ButtonX.ButtonStyles)1;
            this.monthCalender.Style_YearButton = (BehComponents.ButtonX.ButtonStyles)1;
            this.monthCalender.TabIndex = 1;
            this.monthCalender.TitleBackColor = System.Drawing.Color.Transparent;
            this.monthCalender.TitleFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalender.TitleForeColor = System.Drawing.Color.Black;
            this.monthCalender.TodayBackColor = System.Drawing.Color.Transparent;
            this.monthCalender.TodayFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.monthCalender.TodayForeColor = System.Drawing.Color.Black;
            this.monthCalender.TodayRectColor = System.Drawing.Color.Black;
            this.monthCalender.TodayRectTickness = 2F;
            this.monthCalender.TrailingForeColor = System.Drawing.Color.Peru;
            this.monthCalender.WeekDaysBackColor = System.Drawing.Color.Transparent;
            this.monthCalender.WeekDaysFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalender.WeekDaysForeColor = System.Drawing.Color.Black;
            this.monthCalender.WeekStartsOn = (BehComponents.MonthCalendarX.WeekDays)0;
            this.monthCalender.SelectedDateChanged += new BehComponents.MonthCalendarX.OnSelectedDateChanged(this.monthCalender_SelectedDateChanged);
            this.monthCalender.DayMouseClick += new BehComponents.MonthCalendarX.OnDayMouseClick(this.monthCalender_DayMouseClick);
            this.monthCalender.Load += new System.EventHandler(this.monthCalender_Load);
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
            this.MenuAddNote.Name = "MenuAddNote";
            this.MenuAddNote.Size = new System.Drawing.Size(178, 22);
            this.MenuAddNote.Text = "اضافه کردن یادداشت جدید";
            this.MenuAddNote.Click += new System.EventHandler(this.MenuAddNote_Click);
            this.menuReadNote.Name = "menuReadNote";
            this.menuReadNote.Size = new System.Drawing.Size(178, 22);
            this.menuReadNote.Text = "حذف یادداشت";
            this.menuReadNote.Click += new System.EventHandler(this.menuReadNote_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            this.panel2.Controls.Add(this.monthCalender);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(311, 325);
            this.panel2.TabIndex = 4;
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
