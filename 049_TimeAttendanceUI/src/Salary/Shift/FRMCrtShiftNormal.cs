/*
 * A form for editing one normal shift detail. It loads the normal-type shift codings into a combo
 * box and shows the chosen coding's entry and exit windows, tolerances, penalty and overtime cap
 * in read-only labels. It also edits the working weekdays, the Friday rule, the holiday option,
 * the date range and the description. The constructor starts LoadDataAsync under a Waiter, which
 * fills trDictionary with translations, binds the combo and copies the held ShiftDet into the
 * controls. Later combo changes and the select button go through FillPanelTaradodAsync into
 * FillGroupPanelTaradod. ReadFormData writes the controls back into that same ShiftDet, and
 * Dispose cancels the pending token sources.
 */
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORShift;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift;

/// <summary>
/// The form has no border of its own and exposes PanelEx1 publicly, along with a few controls
/// marked internal.
/// </summary>
public class FrmCrtShiftNormal : BaseForm
{
    /// <summary>
    /// Font passed on to the shift coding list dialog opened by BtnSelectShiftCoding_Click; this
    /// form does not apply it to its own controls.
    /// </summary>
    private Font _font;
    /// <summary>
    /// The single ShiftDet this form edits. The constructor creates it, FillPanelTaradod shows it
    /// and FillPanelTaradodAsync switches its coding. ReadFormData updates and returns this same
    /// instance.
    /// </summary>
    private readonly ShiftDet _clsShiftDet;
    /// <summary>
    /// Maps bracketed source text to its translation. TranslateFormAsync fills it, and
    /// FillGroupPanelTaradod and SetTooltip read it again later; when a key is missing, each reader
    /// keeps the built-in Persian text instead.
    /// </summary>
    private Dictionary<string, string> trDictionary = [];
    private CancellationTokenSource translateTokenSource;

    /// <summary>
    /// Source of the token handed to LoadDataAsync and on to the combo query; Dispose cancels it
    /// when the form goes away during a load.
    /// </summary>
    private CancellationTokenSource _loadDataToken;
    private CancellationTokenSource _searchToken;

    /// <summary>
    /// Set first thing in Dispose, so a second call (FormClosed calls Dispose and the framework may
    /// call it again) returns at once.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// Reports disposal when either this form's own flag or the base class says the form is
    /// disposed.
    /// </summary>
    public bool IsDisposed => this._isDisposed || base.IsDisposed;

    /// <summary> وضعیت حضور در روزهای تعطیل رسمی </summary>
    public bool WorkOnHaliday => ChbSTTatili.Checked;

    /// <summary>
    /// Runs at most once per instance because of the flag check. It cancels each token source
    /// before disposing it and then clears the field, so nothing later touches a disposed source.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // Cancel comes before Dispose so that a load still holding this token is signalled to
            // stop.
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;

            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;

            this.translateTokenSource?.Cancel();
            this.translateTokenSource?.Dispose();
            this.translateTokenSource = null;
            // components owns toolTip1, which InitializeComponent creates on this container, so
            // disposing it also releases the tooltip.
            this.components?.Dispose();

            // Called inside the try, so an exception from the base disposal is logged here and
            // never reaches FormClosed.
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            // Exceptions are logged through Serilog and swallowed; a caller never sees disposal
            // fail.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Works in two phases. First it puts every known key into trDictionary through
    /// Utilities.GetTranslate, then it copies the translations onto controls wherever a key is
    /// present.
    /// </summary>
    private async Task TranslateFormAsync()
    {
        try
        {
            // Recreates the cache if it was cleared, so the lookups below never run against null.
            this.trDictionary ??= [];

            // Each key is translated only when it is absent. A repeated call then skips
            // GetTranslate for known keys, and Add cannot throw on a duplicate.
            if (!this.trDictionary.TryGetValue("[شیفت عادی]", out _))
            {
                this.trDictionary.Add("[شیفت عادی]", Utilities.GetTranslate("[شیفت عادی]"));
            }

            if (!this.trDictionary.TryGetValue("[نوع تردد]", out _))
            {
                this.trDictionary.Add("[نوع تردد]", Utilities.GetTranslate("[نوع تردد]"));
            }

            if (!this.trDictionary.TryGetValue("[( در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها ]", out _))
            {
                this.trDictionary.Add("[( در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها ]", Utilities.GetTranslate("[( در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها ]"));
            }

            if (!this.trDictionary.TryGetValue("[تاریخ شروع]", out _))
            {
                this.trDictionary.Add("[تاریخ شروع]", Utilities.GetTranslate("[تاریخ شروع]"));
            }

            if (!this.trDictionary.TryGetValue("[تاریخ پایان]", out _))
            {
                this.trDictionary.Add("[تاریخ پایان]", Utilities.GetTranslate("[تاریخ پایان]"));
            }

            if (!trDictionary.TryGetValue("[ساعت پایان]", out _))
            {
                this.trDictionary.Add("[ساعت پایان]", Utilities.GetTranslate("[ساعت پایان]"));
            }

            if (!trDictionary.TryGetValue("[ساعت شروع]", out _))
            {
                this.trDictionary.Add("[ساعت شروع]", Utilities.GetTranslate("[ساعت شروع]"));
            }

            if (!trDictionary.TryGetValue("[شرح]", out _))
            {
                this.trDictionary.Add("[شرح]", Utilities.GetTranslate("[شرح]"));
            }

            if (!trDictionary.TryGetValue("[تاخیر در خروج ]", out _))
            {
                this.trDictionary.Add("[تاخیر در خروج ]", Utilities.GetTranslate("[تاخیر در خروج ]"));
            }

            if (!trDictionary.TryGetValue("[تاخیر در ورود]", out _))
            {
                this.trDictionary.Add("[تاخیر در ورود]", Utilities.GetTranslate("[تاخیر در ورود]"));
            }

            if (!trDictionary.TryGetValue("[تعجیل در ورود ]", out _))
            {
                this.trDictionary.Add("[تعجیل در ورود ]", Utilities.GetTranslate("[تعجیل در ورود ]"));
            }

            if (!trDictionary.TryGetValue("[تعجیل درخروج]", out _))
            {
                this.trDictionary.Add("[تعجیل درخروج]", Utilities.GetTranslate("[تعجیل درخروج]"));
            }

            if (!trDictionary.TryGetValue("[بازه ورود از]", out _))
            {
                this.trDictionary.Add("[بازه ورود از]", Utilities.GetTranslate("[بازه ورود از]"));
            }

            if (!trDictionary.TryGetValue("[بازه خروج از]", out _))
            {
                this.trDictionary.Add("[بازه خروج از]", Utilities.GetTranslate("[بازه خروج از]"));
            }

            if (!trDictionary.TryGetValue("[تا]", out _))
            {
                this.trDictionary.Add("[تا]", Utilities.GetTranslate("[تا]"));
            }

            #region RbOptionalKarkerd

            // Keys for the three Friday radio buttons, their tooltips and the next-day wording
            // used by FillGroupPanelTaradod and SetTooltip.
            if (!trDictionary.TryGetValue("[[روزهای جمعه]]", out _))
            {
                this.trDictionary.Add("[[روزهای جمعه]]", Utilities.GetTranslate("[[روزهای جمعه]]"));
            }

            if (!trDictionary.TryGetValue("[انتقال از روز قبل دارد]", out _))
            {
                this.trDictionary.Add("[انتقال از روز قبل دارد]", Utilities.GetTranslate("[انتقال از روز قبل دارد]"));
            }

            if (!trDictionary.TryGetValue("[انتقال از روز قبل دارد و حداکثر زمان خروج]", out _))
            {
                this.trDictionary.Add("[انتقال از روز قبل دارد و حداکثر زمان خروج]", Utilities.GetTranslate("[انتقال از روز قبل دارد و حداکثر زمان خروج]"));
            }

            // This key contains a CR LF pair and must match, character for character, the key
            // FillGroupPanelTaradod looks up; otherwise the next-day sentence stays untranslated.
            if (!trDictionary.TryGetValue("[میباشد \r\n و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود]", out _))
            {
                this.trDictionary.Add("[میباشد \r\n و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود]", Utilities.GetTranslate("[میباشد \r\n و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود]"));
            }

            // Read only by SetTooltip, which sets it as LblNextDay's tooltip.
            if (!trDictionary.TryGetValue("[ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.]", out _))
            {
                this.trDictionary.Add("[ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.]", Utilities.GetTranslate("[ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.]"));
            }

            if (!trDictionary.TryGetValue("[سقف اضافه کاری]", out _))
            {
                this.trDictionary.Add("[سقف اضافه کاری]", Utilities.GetTranslate("[سقف اضافه کاری]"));
            }

            if (!trDictionary.TryGetValue("[حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود]", out _))
            {
                this.trDictionary.Add("[حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود]", Utilities.GetTranslate("[حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود]"));
            }

            if (!trDictionary.TryGetValue("[در صورت حضور کارکرد محاسبه میشود]", out _))
            {
                this.trDictionary.Add("[در صورت حضور کارکرد محاسبه میشود]", Utilities.GetTranslate("[در صورت حضور کارکرد محاسبه میشود]"));
            }

            if (!trDictionary.TryGetValue("[حضور اختیاری در جمعه ها و عدم محاسبه کارکرد]", out _))
            {
                this.trDictionary.Add("[حضور اختیاری در جمعه ها و عدم محاسبه کارکرد]", Utilities.GetTranslate("[حضور اختیاری در جمعه ها و عدم محاسبه کارکرد]"));
            }

            if (!trDictionary.TryGetValue("[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود]", out _))
            {
                this.trDictionary.Add("[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود]", Utilities.GetTranslate("[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود]"));
            }

            if (!trDictionary.TryGetValue("[در صورت حضور، جمعه کاری محاسبه میشود]", out _))
            {
                this.trDictionary.Add("[در صورت حضور، جمعه کاری محاسبه میشود]", Utilities.GetTranslate("[در صورت حضور، جمعه کاری محاسبه میشود]"));
            }

            #endregion

            if (!trDictionary.TryGetValue("[مشخصات تردد]", out _))
            {
                this.trDictionary.Add("[مشخصات تردد]", Utilities.GetTranslate("[مشخصات تردد]"));
            }

            if (!trDictionary.TryGetValue("[جریمه ورود :]", out _))
            {
                this.trDictionary.Add("[جریمه ورود :]", Utilities.GetTranslate("[جریمه ورود :]"));
            }

            if (!trDictionary.TryGetValue("[شخص حداکثر میتواند تا این ساعت اضافه کاری کند]", out _))
            {
                this.trDictionary.Add("[شخص حداکثر میتواند تا این ساعت اضافه کاری کند]", Utilities.GetTranslate("[شخص حداکثر میتواند تا این ساعت اضافه کاری کند]"));
            }

            // Weekday keys run from Saturday to Thursday; Friday has no checkbox and is governed
            // by the radio buttons.
            if (!trDictionary.TryGetValue("[شنبه]", out _))
            {
                this.trDictionary.Add("[شنبه]", Utilities.GetTranslate("[شنبه]"));
            }

            if (!trDictionary.TryGetValue("[یکشنبه]", out _))
            {
                this.trDictionary.Add("[یکشنبه]", Utilities.GetTranslate("[یکشنبه]"));
            }

            if (!trDictionary.TryGetValue("[دوشنبه]", out _))
            {
                this.trDictionary.Add("[دوشنبه]", Utilities.GetTranslate("[دوشنبه]"));
            }

            if (!trDictionary.TryGetValue("[سه شنبه]", out _))
            {
                this.trDictionary.Add("[سه شنبه]", Utilities.GetTranslate("[سه شنبه]"));
            }

            if (!trDictionary.TryGetValue("[چهارشنبه]", out _))
            {
                this.trDictionary.Add("[چهارشنبه]", Utilities.GetTranslate("[چهارشنبه]"));
            }

            if (!trDictionary.TryGetValue("[پنجشنبه]", out _))
            {
                this.trDictionary.Add("[پنجشنبه]", Utilities.GetTranslate("[پنجشنبه]"));
            }

            // Control
            try
            {
                // The description is looked up by its current text, so it is replaced only when
                // that text is itself a key. The inner try logs a control failure separately while
                // the filled dictionary stays intact.
                if (this.trDictionary.TryGetValue(this.TxtDesc.Text, out string val))
                {
                    this.TxtDesc.Text = val;
                }

                #region RbOptionalKarkerd

                if (this.trDictionary.TryGetValue("[[روزهای جمعه]]", out val))
                {
                    this.labelX5.Text = val;
                }

                if (this.trDictionary.TryGetValue("[حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود]", out val))
                {
                    this.RbMustWork.Text = val;
                }

                if (this.trDictionary.TryGetValue("[در صورت حضور کارکرد محاسبه میشود]", out val))
                {
                    // The translated tooltip replaces the designer tooltip on the must-work
                    // button.
                    this.toolTip1.SetToolTip(this.RbMustWork, val);
                }

                if (this.trDictionary.TryGetValue("[حضور اختیاری در جمعه ها و عدم محاسبه کارکرد]", out val))
                {
                    this.RbOptionalNotKarkerd.Text = val;
                }

                if (this.trDictionary.TryGetValue("[در صورت حضور، جمعه کاری محاسبه میشود]", out val))
                {
                    // Both optional buttons receive the same translated tooltip, replacing the two
                    // different tooltips set in InitializeComponent.
                    this.toolTip1.SetToolTip(this.RbOptionalNotKarkerd, val);
                    this.toolTip1.SetToolTip(this.RbOptionalKarkerd, val);
                }

                if (this.trDictionary.TryGetValue("[حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود]", out val))
                {
                    this.RbOptionalKarkerd.Text = val;
                }

                #endregion

                if (this.trDictionary.TryGetValue("[نوع تردد]", out val))
                {
                    this.labelX39.Text = val;
                }

                if (this.trDictionary.TryGetValue("[( در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها ]", out val))
                {
                    this.ChbSTTatili.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تاریخ شروع]", out val))
                {
                    this.labelX2.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تاریخ پایان]", out val))
                {
                    this.labelX3.Text = val;
                }

                if (this.trDictionary.TryGetValue("[شرح]", out val))
                {
                    // The same translation goes to both the description label and the help button.
                    this.labelX1.Text = val;
                    this.BtnHelp.Text = val;
                }

                if (this.trDictionary.TryGetValue("[شنبه]", out val))
                {
                    this.ChbSat.Text = val;
                }

                if (this.trDictionary.TryGetValue("[یکشنبه]", out val))
                {
                    this.ChbSun.Text = val;
                }

                if (this.trDictionary.TryGetValue("[دوشنبه]", out val))
                {
                    this.ChbMon.Text = val;
                }

                if (this.trDictionary.TryGetValue("[سه شنبه]", out val))
                {
                    this.ChbTue.Text = val;
                }

                if (this.trDictionary.TryGetValue("[پنجشنبه]", out val))
                {
                    this.ChbThr.Text = val;
                }

                if (this.trDictionary.TryGetValue("[چهارشنبه]", out val))
                {
                    this.ChbWed.Text = val;
                }

                if (this.trDictionary.TryGetValue("[مشخصات تردد]", out val))
                {
                    this.groupPanelTaradod.Text = val;
                }

                if (this.trDictionary.TryGetValue("[جریمه ورود :]", out val))
                {
                    this.labelX7.Text = val;
                }

                if (this.trDictionary.TryGetValue("[شخص حداکثر میتواند تا این ساعت اضافه کاری کند]", out val))
                {
                    this.LblDescPeakOverTime.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تاخیر در خروج ]", out val))
                {
                    this.lblTakhirKh.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تعجیل در ورود ]", out val))
                {
                    this.labelX10.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تا]", out val))
                {
                    // The word "to" is shared by the entry-range row and the exit-range row.
                    this.labelX8.Text = val;
                    this.labelX16.Text = val;
                }

                if (this.trDictionary.TryGetValue("[سقف اضافه کاری]", out val))
                {
                    this.labelX4.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تعجیل درخروج]", out val))
                {
                    this.lblTajilKh.Text = val;
                }

                if (this.trDictionary.TryGetValue("[تاخیر در ورود]", out val))
                {
                    this.labelX11.Text = val;
                }

                if (this.trDictionary.TryGetValue("[بازه ورود از]", out val))
                {
                    this.labelX20.Text = val;
                }

                if (this.trDictionary.TryGetValue("[بازه خروج از]", out val))
                {
                    this.labelX13.Text = val;
                }

                if (this.trDictionary.TryGetValue("[انتقال از روز قبل دارد]", out val))
                {
                    // This sets only the short phrase. FillGroupPanelTaradod later rewrites
                    // LblNextDay with the full sentence when the coding has NextDay set, which is
                    // why LoadDataAsync translates before it fills the panel.
                    this.LblNextDay.Text = val;
                }

                if (this.trDictionary.TryGetValue("[ساعت پایان]", out val))
                {
                    this.LblEndTime.Text = val;
                }

                if (this.trDictionary.TryGetValue("[ساعت شروع]", out val))
                {
                    this.LblStartTime.Text = val;
                }
            }
            catch (Exception ex)
            {
                // Failures while applying text to controls are logged and do not abort the outer
                // method.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Builds the controls, sets up the ShiftDet for this context and starts loading without
    /// waiting for it. The Waiter receives the running LoadDataAsync task.
    /// </summary>
    public FrmCrtShiftNormal(string contextGuid, Font font)
        : base(contextGuid)
    {
        try
        {
            this._font = font;
            this.InitializeComponent();

            // A placeholder description shown until FillPanelTaradod overwrites it with
            // ShiftDet.Description.
            this.TxtDesc.Text = @"شیفت عادی";

            // Must run before the load starts, because every fill method reads _clsShiftDet.
            this._clsShiftDet = new ShiftDet(contextGuid);

            this._loadDataToken?.Cancel();
            this._loadDataToken = new();
            var token = this._loadDataToken.Token;

            // LoadDataAsync catches its own exceptions, so the Waiter only ever sees the task
            // complete.
            new Waiter(@"بارگذاری داده", this, this.LoadDataAsync(token));
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// LoadDataAsync
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            // The order matters. Translation must fill trDictionary before FillPanelTaradod builds
            // the next-day text. The combo must be bound before FillGroupPanelTaradod sets
            // SelectedValue, so that the id can be found among the items.
            await TranslateFormAsync();
            await this.CmbShiftCoding_LoadDatdAsync(token);
            this.FillPanelTaradod();
        }
        catch (Exception exception)
        {
            // A failure is logged through Serilog and the form stays open with whatever had been
            // filled by then.
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Copies the held ShiftDet into the controls: description, Saturday to Thursday checkboxes,
    /// the two dates, then the coding details. The Friday radio buttons and the holiday checkbox
    /// are not set here.
    /// </summary>
    private void FillPanelTaradod()
    {
        try
        {
            this.TxtDesc.Text = this._clsShiftDet.Description;

            this.ChbSat.Checked = this._clsShiftDet.Sat;
            this.ChbSun.Checked = this._clsShiftDet.Sun;
            this.ChbMon.Checked = this._clsShiftDet.Mon;
            this.ChbTue.Checked = this._clsShiftDet.Tue;
            this.ChbWed.Checked = this._clsShiftDet.Wed;
            this.ChbThr.Checked = this._clsShiftDet.Tur;

            // Stored dates are Gregorian; MiladiToCalendar turns them into text in the display
            // calendar of the current language setting.
            this.TXTStartDate.Text = LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(this._clsShiftDet.DateStartM);
            this.TxtFinishM.Text = LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(this._clsShiftDet.DateFinishM);

            this.TXTStartDate.Focus();

            // Fills the read-only labels from the coding currently attached to the ShiftDet.
            this.FillGroupPanelTaradod(this._clsShiftDet.ShiftCodeing);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Switches the ShiftDet to another coding and refreshes the labels. It is reached from the
    /// combo's selection handler and from the select button.
    /// </summary>
    private async Task FillPanelTaradodAsync(short shiftCoding_Id)
    {
        try
        {
            // Re-entry guard. Setting SelectedValue at the end can raise SelectedIndexChanged
            // again with the same id, and this check returns early once ShiftCodingId already
            // holds that id.
            if (this._clsShiftDet.ShiftCodingId == shiftCoding_Id)
            {
                return;
            }

            await this._clsShiftDet.SetShiftCodingIdAsync(shiftCoding_Id);

            var cls = ShiftCodeing.Clone(this._clsShiftDet.ShiftCodeing);

            // Resets the group title to fixed Persian text, replacing any translation
            // TranslateFormAsync applied to it.
            this.groupPanelTaradod.Text = @"شیفت عادی";
            this.FillGroupPanelTaradod(cls);

            this.CmbShiftCoding.SelectedValue = cls.Id;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Writes one coding's values into the labels. A null coding leaves every label unchanged.
    /// </summary>
    private void FillGroupPanelTaradod(ShiftCodeing pShiftCodeing)
    {
        try
        {
            if (pShiftCodeing == null)
            {
                return;
            }

            this.LblPeakOvertime.Text = Time.IntToTime(pShiftCodeing.PeakOvertime);

            // Converts the latest exit time to minutes since midnight. For example, 17:30 gives
            // 17*60+30 = 1050.
            var maxStartExit4Real = pShiftCodeing.KhorojEnd.Hour * 60 + pShiftCodeing.KhorojEnd.Minute;
            // The overtime note is shown only when PeakOvertime is greater than that minute count.
            // For example, 1080 against 1050 shows it, and 1050 hides it.
            this.LblDescPeakOverTime.Visible = pShiftCodeing.PeakOvertime > maxStartExit4Real;

            // Selects the id held by _clsShiftDet rather than pShiftCodeing.Id.
            this.CmbShiftCoding.SelectedValue = this._clsShiftDet.ShiftCodingId;

            // Each number is padded to two digits, so 5 and 30 display as "05 : 30".
            this.LblValStartTime.Text = string.Format("{0:00} : {1:00}", pShiftCodeing.M1, pShiftCodeing.H1);
            this.LblValEndTime.Text = string.Format("{0:00} : {1:00}", pShiftCodeing.M2, pShiftCodeing.H2);

            this.LblTajilStartTime.Text = pShiftCodeing.TajilV.ToString();
            this.LblTakhirStartTime.Text = pShiftCodeing.TakhirV.ToString();
            // The entry penalty value is shown only when ChkJarime is set; otherwise the label
            // shows three dashes.
            this.LblJarimeV.Text = pShiftCodeing.ChkJarime ? pShiftCodeing.JarimeV.ToString() : @"---";

            this.LblTajilEndTime.Text = pShiftCodeing.TajilKh.ToString();
            this.LblTakhirEndTime.Text = pShiftCodeing.TakhirKh.ToString();

            // The HH:mm pattern uses a 24-hour clock with leading zeros, so 7:05 in the evening
            // displays as 19:05.
            this.LblStartAzTime.Text = pShiftCodeing.VorodStart.ToString("HH:mm");
            this.LblStartTaTime.Text = pShiftCodeing.VorodEnd.ToString("HH:mm");

            this.LblEndAzTime.Text = pShiftCodeing.KhorojStart.ToString("HH:mm");
            this.LblEndTaTime.Text = pShiftCodeing.KhorojEnd.ToString("HH:mm");

            // Hidden first, so a coding without NextDay never keeps the label from a previous
            // coding.
            this.LblNextDay.Visible = false;
            if (pShiftCodeing.NextDay)
            {
                this.LblNextDay.Visible = true;
                // Built-in Persian sentence around the maximum exit time. It is used when either
                // translation key is missing.
                this.LblNextDay.Text = "انتقال از روز قبل دارد و حداکثر زمان خروج " + Time.IntToTime(pShiftCodeing.MaxTimeCanExit) + " میباشد \r\n و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود.";

                // Both translated halves must exist; a single missing half keeps the built-in
                // sentence.
                if (trDictionary.TryGetValue("[انتقال از روز قبل دارد و حداکثر زمان خروج]", out var val) &&
                    trDictionary.TryGetValue("[میباشد \r\n و از این ساعت به بعد بعنوان ورود در نظر گرفته میشود]", out var val2))
                {
                    this.LblNextDay.Text = val + @" " + Time.IntToTime(pShiftCodeing.MaxTimeCanExit) + @" " + val2;
                }
            }
            else
            {
                this.LblNextDay.Visible = false;
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Copies the controls into the held ShiftDet and returns that same instance. Callers therefore
    /// share the form's object, and later edits through ReadFormData change what they hold.
    /// </summary>
    public ShiftDet ReadFormData()
    {
        try
        {
            _clsShiftDet.Sat = ChbSat.Checked;
            _clsShiftDet.Sun = ChbSun.Checked;
            _clsShiftDet.Mon = ChbMon.Checked;
            _clsShiftDet.Tue = ChbTue.Checked;
            _clsShiftDet.Wed = ChbWed.Checked;
            // Thursday is stored in the property named Tur.
            _clsShiftDet.Tur = ChbThr.Checked;

            // Fri is set to true for the buttons that treat Friday as a work day and cleared when
            // the optional-without-work button is chosen. With no button chosen, Fri keeps
            // whatever value the loaded shift detail already had.
            if (this.RbOptionalKarkerd.Checked || this.RbMustWork.Checked)
            {
                _clsShiftDet.Fri = true;

            }
            else if (this.RbOptionalNotKarkerd.Checked)
            {
                _clsShiftDet.Fri = false;
            }
            // Exactly one FriType is chosen. When no radio button is checked it falls back to
            // EkhtiyariAndKarkard, which matches the button checked by default in
            // InitializeComponent.
            if (this.RbOptionalKarkerd.Checked)
            {
                this._clsShiftDet.FriType = ShiftDet.FriDayType.EkhtiyariAndKarkard;
            }
            else if (this.RbOptionalNotKarkerd.Checked)
            {
                this._clsShiftDet.FriType = ShiftDet.FriDayType.EkhtiyariAndAdamKarkard;
            }
            else if (this.RbMustWork.Checked)
            {
                this._clsShiftDet.FriType = ShiftDet.FriDayType.Elzami;
            }
            else
            {
                this._clsShiftDet.FriType = ShiftDet.FriDayType.EkhtiyariAndKarkard;
            }

            // The description passes through FixString before it is stored.
            _clsShiftDet.Description = PacketParser.Text.FixString(TxtDesc.Text);
            // The start is cut to midnight, so any time of day held by the date box is dropped.
            _clsShiftDet.DateStartM = TXTStartDate.MiladiDate.Date;
            // Moves the finish to the last second of its day. For example, midnight plus one day
            // minus one second gives 23:59:59 on the chosen date, so that whole day is inside the
            // range.
            _clsShiftDet.DateFinishM = TxtFinishM.MiladiDate.Date.AddDays(+1).AddSeconds(-1);
        }
        catch (Exception exception)
        {
            // On an exception, the fields not yet written keep their earlier values and the partly
            // updated object is still returned.
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return this._clsShiftDet;
    }
    /// <summary>
    /// Sets the tooltip on the next-day label, using the translation when trDictionary has it at
    /// that moment.
    /// </summary>
    private void SetTooltip()
    {
        try
        {
            // Built-in Persian text used when the translation key is absent.
            const string lblNextDayToolTipDefault = "ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.";
            if (this.trDictionary.TryGetValue("[ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.]", out var val))
            {
                this.toolTip1.SetToolTip(this.LblNextDay, val);
            }
            else
            {
                this.toolTip1.SetToolTip(this.LblNextDay, lblNextDayToolTipDefault);
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    #region MyRegion

    /// <summary>
    /// Binds the combo to every shift coding of the normal type for this context. The token
    /// defaults to none on the select-button path.
    /// </summary>
    private async Task CmbShiftCoding_LoadDatdAsync(CancellationToken token = default)
    {
        try
        {
            // Display and value members are set before DataSource, so the binding shows names and
            // SelectedValue yields the Id.
            this.CmbShiftCoding.DisplayMember = "NameShiftCodeing";
            this.CmbShiftCoding.ValueMember = "Id";

            // Assigning DataSource can raise SelectedIndexChanged, which leads into
            // FillPanelTaradodAsync for the first item.
            this.CmbShiftCoding.DataSource = await ShiftCodeing.GetAllAsync(ContextGuid, TypeShiftEnumType.Normal, token);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    #endregion

    #region Control Events

    /// <summary>
    /// Puts the focus on the start date and sets the next-day tooltip when the form is first shown.
    /// </summary>
    private void FRMCrtShiftNormal_Load(object sender, EventArgs e)
    {
        try
        {
            this.TXTStartDate.Focus();
            this.SetTooltip();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Handles the keyboard shortcuts Enter, Escape and F12.
    /// </summary>
    private void FRMCrtShiftNormal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                    e.Handled = true;
                    // Enter moves the focus forward to the next control that is a tab stop,
                    // including nested controls and wrapping round at the end, instead of being
                    // passed on.
                    this.SelectNextControl(this.ActiveControl, true, true, true, true);
                    break;
                case System.Windows.Forms.Keys.Escape:
                    e.Handled = true;
                    // Escape closes the form with a Cancel result; the FormClosed handler then
                    // disposes it.
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    break;
                // F12 is matched but has no action.
                case System.Windows.Forms.Keys.F12:
                    break;
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Opens the normal-type coding list as a modal dialog. After OK, it rebinds the combo and
    /// switches to the chosen row.
    /// </summary>
    private async void BtnSelectShiftCoding_Click(object sender, EventArgs e)
    {
        try
        {
            var frm = new FrmShiftCodeingList(ContextGuid, this._font, true, TypeShiftEnumType.Normal);

            // Any result other than OK leaves the coding and the labels as they were.
            if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // The combo is reloaded before selecting, so a coding created or changed inside the
            // dialog is among the items when its id is set.
            await this.CmbShiftCoding_LoadDatdAsync();
            await this.FillPanelTaradodAsync(frm.SelectedRow.Id);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Switches to the coding chosen in the combo. As an async void handler it must catch its own
    /// exceptions, which it logs.
    /// </summary>
    private async void CmbShiftCoding_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // SelectedValue is null while the list is empty or being rebound, and that case does
            // nothing.
            if (this.CmbShiftCoding.SelectedValue != null)
            {
                // The value goes through its string form to Int16. A value outside the range
                // -32768 to 32767 throws OverflowException, which is logged.
                await this.FillPanelTaradodAsync(Convert.ToInt16(this.CmbShiftCoding.SelectedValue.ToString()));
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Builds three lines of help text, one for each Friday option in the order of the radio
    /// buttons, and shows them modally with a bracketed title.
    /// </summary>
    private void BtnHelp_Click(object sender, EventArgs e)
    {
        try
        {
            var sbtxt = new System.Text.StringBuilder();
            sbtxt.AppendLine(@"[1- حضور اختیاری در جمعه ها، حتی در صورت عدم حضور جزء کارکرد میباشد و در صورت حضور جمعه کاری نیز لحاظ میشود]");
            sbtxt.AppendLine(@"[2- حضور اختیاری در جمعه ها، فقط در صورت حضور جزء کارکرد میباشد و در صورت حضور جمعه کاری لحاظ میشود]");
            sbtxt.AppendLine(@"[3- حضور در روز جمعه الزامی است و مشابه روزهای عادی محاسبه می شود و در صورت عدم حضور غیبت محسوب میشود]");

            var frm = new Salary.Shift.FrmHelpNextDay(ContextGuid, sbtxt.ToString(), @"[توضیحات روز جمعه]");
            frm.ShowDialog();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }
    #endregion


    /// <summary>
    /// Disposes the form as soon as it closes. The flag in Dispose makes any later call a no-op.
    /// </summary>
    private void FrmCrtShiftNormal_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
    {
        this.Dispose(true);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the control tree. Saturday to Thursday start checked and the first optional Friday
    /// button starts selected, so these are the values seen before FillPanelTaradod runs. It also
    /// wires the combo selection, both buttons and the Load, KeyDown and FormClosed handlers.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.groupPanel7 = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.labelX5 = new DevComponents.DotNetBar.LabelX();
        this.RbMustWork = new System.Windows.Forms.RadioButton();
        this.RbOptionalNotKarkerd = new System.Windows.Forms.RadioButton();
        this.RbOptionalKarkerd = new System.Windows.Forms.RadioButton();
        this.labelX39 = new DevComponents.DotNetBar.LabelX();
        this.ChbSTTatili = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.labelX2 = new DevComponents.DotNetBar.LabelX();
        this.ChbSat = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.TXTStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.ChbMon = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.labelX1 = new DevComponents.DotNetBar.LabelX();
        this.ChbSun = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.labelX3 = new DevComponents.DotNetBar.LabelX();
        this.ChbThr = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.TxtFinishM = new FormCustom.CurrencyTextBox.DateBoxFa();
        this.ChbTue = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.ChbWed = new DevComponents.DotNetBar.Controls.CheckBoxX();
        this.CmbShiftCoding = new DevComponents.DotNetBar.Controls.ComboBoxEx();
        this.BtnHelp = new DevComponents.DotNetBar.ButtonX();
        this.BtnSelectShiftCoding = new DevComponents.DotNetBar.ButtonX();
        this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
        this.groupPanelTaradod = new DevComponents.DotNetBar.Controls.GroupPanel();
        this.PanelNormal = new System.Windows.Forms.Panel();
        this.LblJarimeV = new DevComponents.DotNetBar.LabelX();
        this.labelX7 = new DevComponents.DotNetBar.LabelX();
        this.LblDescPeakOverTime = new DevComponents.DotNetBar.LabelX();
        this.LblTajilStartTime = new DevComponents.DotNetBar.LabelX();
        this.LblPeakOvertime = new DevComponents.DotNetBar.LabelX();
        this.LblTajilEndTime = new DevComponents.DotNetBar.LabelX();
        this.lblTakhirKh = new DevComponents.DotNetBar.LabelX();
        this.LblTakhirStartTime = new DevComponents.DotNetBar.LabelX();
        this.LblTakhirEndTime = new DevComponents.DotNetBar.LabelX();
        this.LblEndTaTime = new DevComponents.DotNetBar.LabelX();
        this.labelX8 = new DevComponents.DotNetBar.LabelX();
        this.labelX16 = new DevComponents.DotNetBar.LabelX();
        this.labelX10 = new DevComponents.DotNetBar.LabelX();
        this.labelX4 = new DevComponents.DotNetBar.LabelX();
        this.lblTajilKh = new DevComponents.DotNetBar.LabelX();
        this.labelX11 = new DevComponents.DotNetBar.LabelX();
        this.LblStartTaTime = new DevComponents.DotNetBar.LabelX();
        this.LblEndAzTime = new DevComponents.DotNetBar.LabelX();
        this.LblStartAzTime = new DevComponents.DotNetBar.LabelX();
        this.labelX20 = new DevComponents.DotNetBar.LabelX();
        this.labelX13 = new DevComponents.DotNetBar.LabelX();
        this.LblNextDay = new DevComponents.DotNetBar.LabelX();
        this.LblValEndTime = new DevComponents.DotNetBar.LabelX();
        this.LblValStartTime = new DevComponents.DotNetBar.LabelX();
        this.LblEndTime = new DevComponents.DotNetBar.LabelX();
        this.LblStartTime = new DevComponents.DotNetBar.LabelX();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.PanelEx1.SuspendLayout();
        this.groupPanel7.SuspendLayout();
        this.groupPanelTaradod.SuspendLayout();
        this.PanelNormal.SuspendLayout();
        this.SuspendLayout();
        // 
        // PanelEx1
        // 
        this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.PanelEx1.Controls.Add(this.groupPanel7);
        this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.PanelEx1.Font = new System.Drawing.Font("B Homa", 9.75F);
        this.PanelEx1.Location = new System.Drawing.Point(0, 0);
        this.PanelEx1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.PanelEx1.Name = "PanelEx1";
        this.PanelEx1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.PanelEx1.Size = new System.Drawing.Size(499, 500);
        this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
        this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
        this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.PanelEx1.Style.GradientAngle = 90;
        this.PanelEx1.TabIndex = 0;
        // 
        // groupPanel7
        // 
        this.groupPanel7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
        this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
        this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.groupPanel7.Controls.Add(this.labelX5);
        this.groupPanel7.Controls.Add(this.RbMustWork);
        this.groupPanel7.Controls.Add(this.RbOptionalNotKarkerd);
        this.groupPanel7.Controls.Add(this.RbOptionalKarkerd);
        this.groupPanel7.Controls.Add(this.labelX39);
        this.groupPanel7.Controls.Add(this.ChbSTTatili);
        this.groupPanel7.Controls.Add(this.labelX2);
        this.groupPanel7.Controls.Add(this.ChbSat);
        this.groupPanel7.Controls.Add(this.TXTStartDate);
        this.groupPanel7.Controls.Add(this.ChbMon);
        this.groupPanel7.Controls.Add(this.labelX1);
        this.groupPanel7.Controls.Add(this.ChbSun);
        this.groupPanel7.Controls.Add(this.labelX3);
        this.groupPanel7.Controls.Add(this.ChbThr);
        this.groupPanel7.Controls.Add(this.TxtFinishM);
        this.groupPanel7.Controls.Add(this.ChbTue);
        this.groupPanel7.Controls.Add(this.ChbWed);
        this.groupPanel7.Controls.Add(this.CmbShiftCoding);
        this.groupPanel7.Controls.Add(this.BtnHelp);
        this.groupPanel7.Controls.Add(this.BtnSelectShiftCoding);
        this.groupPanel7.Controls.Add(this.TxtDesc);
        this.groupPanel7.Controls.Add(this.groupPanelTaradod);
        this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
        this.groupPanel7.Location = new System.Drawing.Point(12, 12);
        this.groupPanel7.Name = "groupPanel7";
        this.groupPanel7.Size = new System.Drawing.Size(475, 476);
        this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.groupPanel7.Style.BackColorGradientAngle = 90;
        this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.groupPanel7.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanel7.Style.BorderBottomWidth = 3;
        this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.groupPanel7.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanel7.Style.BorderLeftWidth = 3;
        this.groupPanel7.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanel7.Style.BorderRightWidth = 3;
        this.groupPanel7.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanel7.Style.BorderTopWidth = 3;
        this.groupPanel7.Style.CornerDiameter = 4;
        this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
        this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.groupPanel7.TabIndex = 0;
        // 
        // labelX5
        // 
        this.labelX5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX5.ForeColor = System.Drawing.Color.DarkRed;
        this.labelX5.Location = new System.Drawing.Point(394, 337);
        this.labelX5.Name = "labelX5";
        this.labelX5.Size = new System.Drawing.Size(58, 24);
        this.labelX5.TabIndex = 14;
        this.labelX5.Text = "روزهای جمعه :";
        // 
        // RbMustWork
        // 
        this.RbMustWork.ForeColor = System.Drawing.SystemColors.HotTrack;
        this.RbMustWork.Location = new System.Drawing.Point(75, 368);
        this.RbMustWork.Name = "RbMustWork";
        this.RbMustWork.Size = new System.Drawing.Size(314, 24);
        this.RbMustWork.TabIndex = 17;
        this.RbMustWork.Text = "حضور الزامی است و در صورت عدم حضور غیبت محسوب میشود";
        this.toolTip1.SetToolTip(this.RbMustWork, "در صورت حضور کارکرد محاسبه میشود");
        this.RbMustWork.UseVisualStyleBackColor = true;
        // 
        // RbOptionalNotKarkerd
        // 
        this.RbOptionalNotKarkerd.ForeColor = System.Drawing.SystemColors.HotTrack;
        this.RbOptionalNotKarkerd.Location = new System.Drawing.Point(75, 337);
        this.RbOptionalNotKarkerd.Name = "RbOptionalNotKarkerd";
        this.RbOptionalNotKarkerd.Size = new System.Drawing.Size(314, 24);
        this.RbOptionalNotKarkerd.TabIndex = 16;
        this.RbOptionalNotKarkerd.Text = "حضور اختیاری در جمعه ها و عدم محاسبه کارکرد";
        this.toolTip1.SetToolTip(this.RbOptionalNotKarkerd, "در صورت حضور فقط جمعه کاری محاسبه میشود");
        this.RbOptionalNotKarkerd.UseVisualStyleBackColor = true;
        // 
        // RbOptionalKarkerd
        // 
        this.RbOptionalKarkerd.Checked = true;
        this.RbOptionalKarkerd.ForeColor = System.Drawing.SystemColors.HotTrack;
        this.RbOptionalKarkerd.Location = new System.Drawing.Point(75, 308);
        this.RbOptionalKarkerd.Name = "RbOptionalKarkerd";
        this.RbOptionalKarkerd.Size = new System.Drawing.Size(314, 24);
        this.RbOptionalKarkerd.TabIndex = 15;
        this.RbOptionalKarkerd.TabStop = true;
        this.RbOptionalKarkerd.Text = "حضور اختیاری در جمعه ها و در صورت عدم حضور کارکرد محاسبه میشود";
        this.toolTip1.SetToolTip(this.RbOptionalKarkerd, "در صورت حضور جمعه کاری محاسبه میشود");
        this.RbOptionalKarkerd.UseVisualStyleBackColor = true;
        // 
        // labelX39
        // 
        this.labelX39.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX39.BackColor = System.Drawing.Color.Transparent;
        this.labelX39.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX39.Location = new System.Drawing.Point(398, 42);
        this.labelX39.Name = "labelX39";
        this.labelX39.Size = new System.Drawing.Size(60, 31);
        this.labelX39.TabIndex = 4;
        this.labelX39.Text = "نوع تردد :";
        this.labelX39.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ChbSTTatili
        // 
        this.ChbSTTatili.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbSTTatili.Location = new System.Drawing.Point(148, 398);
        this.ChbSTTatili.Name = "ChbSTTatili";
        this.ChbSTTatili.Size = new System.Drawing.Size(307, 33);
        this.ChbSTTatili.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbSTTatili.TabIndex = 19;
        this.ChbSTTatili.Text = "(در نظر گرفتن تعطیلات رسمی بعنوان روزکاری ( بجز جمعه ها";
        // 
        // labelX2
        // 
        this.labelX2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX2.BackColor = System.Drawing.Color.Transparent;
        this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX2.Location = new System.Drawing.Point(398, 5);
        this.labelX2.Name = "labelX2";
        this.labelX2.Size = new System.Drawing.Size(60, 31);
        this.labelX2.TabIndex = 0;
        this.labelX2.Text = "تاریخ شروع :";
        this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ChbSat
        // 
        this.ChbSat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbSat.Checked = true;
        this.ChbSat.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbSat.CheckValue = "Y";
        this.ChbSat.Location = new System.Drawing.Point(416, 269);
        this.ChbSat.Name = "ChbSat";
        this.ChbSat.Size = new System.Drawing.Size(37, 33);
        this.ChbSat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbSat.TabIndex = 8;
        this.ChbSat.Text = "شنبه";
        // 
        // TXTStartDate
        // 
        this.TXTStartDate.AllowNull = false;
        this.TXTStartDate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.TXTStartDate.BackcolorTooltip = System.Drawing.Color.Red;
        this.TXTStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TXTStartDate.EnterToTab = true;
        this.TXTStartDate.EscToClose = true;
        this.TXTStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
        this.TXTStartDate.FocusBackColor = System.Drawing.Color.Yellow;
        this.TXTStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TXTStartDate.FocusForeColor = System.Drawing.Color.Blue;
        this.TXTStartDate.FocusTextSelect = true;
        this.TXTStartDate.Font = new System.Drawing.Font("Times New Roman", 12F);
        this.TXTStartDate.Location = new System.Drawing.Point(287, 5);
        this.TXTStartDate.MessageEmptyShowDialog = false;
        this.TXTStartDate.MessegeEmpty = "";
        this.TXTStartDate.MessegeEmptyInFormRight = true;
        this.TXTStartDate.MessegeEmptyShowInForm = false;
        this.TXTStartDate.MiladiDate = new System.DateTime(2024, 8, 23, 10, 48, 12, 248);
        this.TXTStartDate.Name = "TXTStartDate";
        this.TXTStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TXTStartDate.ShowNameOfDayOnToolTip = false;
        this.TXTStartDate.ShowToolTipText = false;
        this.TXTStartDate.Size = new System.Drawing.Size(105, 20);
        this.TXTStartDate.TabIndex = 1;
        this.TXTStartDate.Text = "22/08/2024";
        this.TXTStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TXTStartDate.TootTipDelay = 500;
        // 
        // ChbMon
        // 
        this.ChbMon.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbMon.Checked = true;
        this.ChbMon.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbMon.CheckValue = "Y";
        this.ChbMon.Location = new System.Drawing.Point(263, 269);
        this.ChbMon.Name = "ChbMon";
        this.ChbMon.Size = new System.Drawing.Size(45, 33);
        this.ChbMon.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbMon.TabIndex = 10;
        this.ChbMon.Text = "دوشنبه";
        // 
        // labelX1
        // 
        this.labelX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX1.Location = new System.Drawing.Point(427, 434);
        this.labelX1.Name = "labelX1";
        this.labelX1.Size = new System.Drawing.Size(28, 31);
        this.labelX1.TabIndex = 20;
        this.labelX1.Text = "شرح :";
        this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ChbSun
        // 
        this.ChbSun.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbSun.Checked = true;
        this.ChbSun.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbSun.CheckValue = "Y";
        this.ChbSun.Location = new System.Drawing.Point(339, 269);
        this.ChbSun.Name = "ChbSun";
        this.ChbSun.Size = new System.Drawing.Size(46, 33);
        this.ChbSun.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbSun.TabIndex = 9;
        this.ChbSun.Text = "یکشنبه";
        // 
        // labelX3
        // 
        this.labelX3.BackColor = System.Drawing.Color.Transparent;
        this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX3.Location = new System.Drawing.Point(122, 3);
        this.labelX3.Name = "labelX3";
        this.labelX3.Size = new System.Drawing.Size(71, 31);
        this.labelX3.TabIndex = 2;
        this.labelX3.Text = "تاریخ پایان :";
        this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // ChbThr
        // 
        this.ChbThr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbThr.Checked = true;
        this.ChbThr.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbThr.CheckValue = "Y";
        this.ChbThr.Location = new System.Drawing.Point(18, 269);
        this.ChbThr.Name = "ChbThr";
        this.ChbThr.Size = new System.Drawing.Size(49, 33);
        this.ChbThr.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbThr.TabIndex = 13;
        this.ChbThr.Text = "پنجشنبه";
        // 
        // TxtFinishM
        // 
        this.TxtFinishM.AllowNull = false;
        this.TxtFinishM.BackcolorTooltip = System.Drawing.Color.Red;
        this.TxtFinishM.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtFinishM.EnterToTab = true;
        this.TxtFinishM.EscToClose = true;
        this.TxtFinishM.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.Short;
        this.TxtFinishM.FocusBackColor = System.Drawing.Color.Yellow;
        this.TxtFinishM.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
        this.TxtFinishM.FocusForeColor = System.Drawing.Color.Blue;
        this.TxtFinishM.FocusTextSelect = true;
        this.TxtFinishM.Font = new System.Drawing.Font("Times New Roman", 12F);
        this.TxtFinishM.Location = new System.Drawing.Point(18, 3);
        this.TxtFinishM.MessageEmptyShowDialog = false;
        this.TxtFinishM.MessegeEmpty = "";
        this.TxtFinishM.MessegeEmptyInFormRight = true;
        this.TxtFinishM.MessegeEmptyShowInForm = false;
        this.TxtFinishM.MiladiDate = new System.DateTime(2024, 8, 23, 10, 48, 12, 265);
        this.TxtFinishM.Name = "TxtFinishM";
        this.TxtFinishM.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.TxtFinishM.ShowNameOfDayOnToolTip = false;
        this.TxtFinishM.ShowToolTipText = false;
        this.TxtFinishM.Size = new System.Drawing.Size(99, 20);
        this.TxtFinishM.TabIndex = 3;
        this.TxtFinishM.Text = "22/08/2024";
        this.TxtFinishM.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.TxtFinishM.TootTipDelay = 500;
        // 
        // ChbTue
        // 
        this.ChbTue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbTue.Checked = true;
        this.ChbTue.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbTue.CheckValue = "Y";
        this.ChbTue.Location = new System.Drawing.Point(182, 269);
        this.ChbTue.Name = "ChbTue";
        this.ChbTue.Size = new System.Drawing.Size(51, 33);
        this.ChbTue.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbTue.TabIndex = 11;
        this.ChbTue.Text = "سه شنبه";
        // 
        // ChbWed
        // 
        this.ChbWed.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.ChbWed.Checked = true;
        this.ChbWed.CheckState = System.Windows.Forms.CheckState.Checked;
        this.ChbWed.CheckValue = "Y";
        this.ChbWed.Location = new System.Drawing.Point(98, 269);
        this.ChbWed.Name = "ChbWed";
        this.ChbWed.Size = new System.Drawing.Size(53, 33);
        this.ChbWed.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.ChbWed.TabIndex = 12;
        this.ChbWed.Text = "چهارشنبه";
        // 
        // CmbShiftCoding
        // 
        this.CmbShiftCoding.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.CmbShiftCoding.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.CmbShiftCoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.CmbShiftCoding.FormattingEnabled = true;
        this.CmbShiftCoding.ItemHeight = 26;
        this.CmbShiftCoding.Location = new System.Drawing.Point(57, 42);
        this.CmbShiftCoding.Name = "CmbShiftCoding";
        this.CmbShiftCoding.Size = new System.Drawing.Size(334, 32);
        this.CmbShiftCoding.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.CmbShiftCoding.TabIndex = 5;
        this.CmbShiftCoding.SelectedIndexChanged += new System.EventHandler(this.CmbShiftCoding_SelectedIndexChanged);
        // 
        // BtnHelp
        // 
        this.BtnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        this.BtnHelp.Image = global::TimeAttendanceUI.Properties.Resources.helpinfo32;
        this.BtnHelp.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
        this.BtnHelp.Location = new System.Drawing.Point(16, 308);
        this.BtnHelp.Name = "BtnHelp";
        this.BtnHelp.Size = new System.Drawing.Size(54, 84);
        this.BtnHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnHelp.TabIndex = 18;
        this.BtnHelp.TabStop = false;
        this.BtnHelp.Text = "توضیح";
        this.BtnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
        // 
        // BtnSelectShiftCoding
        // 
        this.BtnSelectShiftCoding.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.BtnSelectShiftCoding.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        this.BtnSelectShiftCoding.Location = new System.Drawing.Point(18, 42);
        this.BtnSelectShiftCoding.Name = "BtnSelectShiftCoding";
        this.BtnSelectShiftCoding.Size = new System.Drawing.Size(34, 31);
        this.BtnSelectShiftCoding.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.BtnSelectShiftCoding.TabIndex = 6;
        this.BtnSelectShiftCoding.TabStop = false;
        this.BtnSelectShiftCoding.Text = "...";
        this.BtnSelectShiftCoding.Click += new System.EventHandler(this.BtnSelectShiftCoding_Click);
        // 
        // TxtDesc
        // 
        this.TxtDesc.Border.Class = "TextBoxBorder";
        this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.TxtDesc.Location = new System.Drawing.Point(18, 434);
        this.TxtDesc.Multiline = true;
        this.TxtDesc.Name = "TxtDesc";
        this.TxtDesc.Size = new System.Drawing.Size(404, 31);
        this.TxtDesc.TabIndex = 21;
        // 
        // groupPanelTaradod
        // 
        this.groupPanelTaradod.CanvasColor = System.Drawing.SystemColors.Control;
        this.groupPanelTaradod.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        this.groupPanelTaradod.Controls.Add(this.PanelNormal);
        this.groupPanelTaradod.Controls.Add(this.LblValEndTime);
        this.groupPanelTaradod.Controls.Add(this.LblValStartTime);
        this.groupPanelTaradod.Controls.Add(this.LblEndTime);
        this.groupPanelTaradod.Controls.Add(this.LblStartTime);
        this.groupPanelTaradod.DisabledBackColor = System.Drawing.Color.Empty;
        this.groupPanelTaradod.Location = new System.Drawing.Point(18, 79);
        this.groupPanelTaradod.Name = "groupPanelTaradod";
        this.groupPanelTaradod.Size = new System.Drawing.Size(437, 184);
        this.groupPanelTaradod.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.groupPanelTaradod.Style.BackColorGradientAngle = 90;
        this.groupPanelTaradod.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.groupPanelTaradod.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanelTaradod.Style.BorderBottomWidth = 1;
        this.groupPanelTaradod.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.groupPanelTaradod.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanelTaradod.Style.BorderLeftWidth = 1;
        this.groupPanelTaradod.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanelTaradod.Style.BorderRightWidth = 1;
        this.groupPanelTaradod.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        this.groupPanelTaradod.Style.BorderTopWidth = 1;
        this.groupPanelTaradod.Style.CornerDiameter = 4;
        this.groupPanelTaradod.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.groupPanelTaradod.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
        this.groupPanelTaradod.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.groupPanelTaradod.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        this.groupPanelTaradod.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.groupPanelTaradod.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.groupPanelTaradod.TabIndex = 7;
        this.groupPanelTaradod.Text = "مشخصات تردد";
        // 
        // PanelNormal
        // 
        this.PanelNormal.Controls.Add(this.LblJarimeV);
        this.PanelNormal.Controls.Add(this.labelX7);
        this.PanelNormal.Controls.Add(this.LblDescPeakOverTime);
        this.PanelNormal.Controls.Add(this.LblTajilStartTime);
        this.PanelNormal.Controls.Add(this.LblPeakOvertime);
        this.PanelNormal.Controls.Add(this.LblTajilEndTime);
        this.PanelNormal.Controls.Add(this.lblTakhirKh);
        this.PanelNormal.Controls.Add(this.LblTakhirStartTime);
        this.PanelNormal.Controls.Add(this.LblTakhirEndTime);
        this.PanelNormal.Controls.Add(this.LblEndTaTime);
        this.PanelNormal.Controls.Add(this.labelX8);
        this.PanelNormal.Controls.Add(this.labelX16);
        this.PanelNormal.Controls.Add(this.labelX10);
        this.PanelNormal.Controls.Add(this.labelX4);
        this.PanelNormal.Controls.Add(this.lblTajilKh);
        this.PanelNormal.Controls.Add(this.labelX11);
        this.PanelNormal.Controls.Add(this.LblStartTaTime);
        this.PanelNormal.Controls.Add(this.LblEndAzTime);
        this.PanelNormal.Controls.Add(this.LblStartAzTime);
        this.PanelNormal.Controls.Add(this.labelX20);
        this.PanelNormal.Controls.Add(this.labelX13);
        this.PanelNormal.Controls.Add(this.LblNextDay);
        this.PanelNormal.Location = new System.Drawing.Point(-1, 25);
        this.PanelNormal.Name = "PanelNormal";
        this.PanelNormal.Size = new System.Drawing.Size(434, 128);
        this.PanelNormal.TabIndex = 4;
        // 
        // LblJarimeV
        // 
        this.LblJarimeV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblJarimeV.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblJarimeV.ForeColor = System.Drawing.Color.DarkRed;
        this.LblJarimeV.Location = new System.Drawing.Point(308, 49);
        this.LblJarimeV.Name = "LblJarimeV";
        this.LblJarimeV.Size = new System.Drawing.Size(39, 24);
        this.LblJarimeV.TabIndex = 21;
        this.LblJarimeV.Text = "-----";
        // 
        // labelX7
        // 
        this.labelX7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX7.Location = new System.Drawing.Point(351, 52);
        this.labelX7.Name = "labelX7";
        this.labelX7.Size = new System.Drawing.Size(68, 24);
        this.labelX7.TabIndex = 20;
        this.labelX7.Text = "جریمه ورود :";
        this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // LblDescPeakOverTime
        // 
        this.LblDescPeakOverTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblDescPeakOverTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblDescPeakOverTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblDescPeakOverTime.Location = new System.Drawing.Point(72, 76);
        this.LblDescPeakOverTime.Name = "LblDescPeakOverTime";
        this.LblDescPeakOverTime.Size = new System.Drawing.Size(228, 24);
        this.LblDescPeakOverTime.TabIndex = 18;
        this.LblDescPeakOverTime.Text = "شخص حداکثر میتواند تا این ساعت اضافه کاری کند";
        // 
        // LblTajilStartTime
        // 
        this.LblTajilStartTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblTajilStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblTajilStartTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblTajilStartTime.Location = new System.Drawing.Point(310, 5);
        this.LblTajilStartTime.Name = "LblTajilStartTime";
        this.LblTajilStartTime.Size = new System.Drawing.Size(39, 24);
        this.LblTajilStartTime.TabIndex = 1;
        this.LblTajilStartTime.Text = "-----";
        // 
        // LblPeakOvertime
        // 
        this.LblPeakOvertime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblPeakOvertime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblPeakOvertime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblPeakOvertime.Location = new System.Drawing.Point(305, 76);
        this.LblPeakOvertime.Name = "LblPeakOvertime";
        this.LblPeakOvertime.Size = new System.Drawing.Size(39, 24);
        this.LblPeakOvertime.TabIndex = 17;
        this.LblPeakOvertime.Text = "-----";
        // 
        // LblTajilEndTime
        // 
        this.LblTajilEndTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblTajilEndTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblTajilEndTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblTajilEndTime.Location = new System.Drawing.Point(308, 27);
        this.LblTajilEndTime.Name = "LblTajilEndTime";
        this.LblTajilEndTime.Size = new System.Drawing.Size(39, 24);
        this.LblTajilEndTime.TabIndex = 9;
        this.LblTajilEndTime.Text = "-----";
        // 
        // lblTakhirKh
        // 
        this.lblTakhirKh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblTakhirKh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.lblTakhirKh.Location = new System.Drawing.Point(242, 27);
        this.lblTakhirKh.Name = "lblTakhirKh";
        this.lblTakhirKh.Size = new System.Drawing.Size(61, 24);
        this.lblTakhirKh.TabIndex = 10;
        this.lblTakhirKh.Text = "تاخیر در خروج: ";
        this.lblTakhirKh.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // LblTakhirStartTime
        // 
        this.LblTakhirStartTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblTakhirStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblTakhirStartTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblTakhirStartTime.Location = new System.Drawing.Point(201, 5);
        this.LblTakhirStartTime.Name = "LblTakhirStartTime";
        this.LblTakhirStartTime.Size = new System.Drawing.Size(36, 24);
        this.LblTakhirStartTime.TabIndex = 3;
        this.LblTakhirStartTime.Text = "-----";
        // 
        // LblTakhirEndTime
        // 
        this.LblTakhirEndTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblTakhirEndTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblTakhirEndTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblTakhirEndTime.Location = new System.Drawing.Point(201, 27);
        this.LblTakhirEndTime.Name = "LblTakhirEndTime";
        this.LblTakhirEndTime.Size = new System.Drawing.Size(36, 24);
        this.LblTakhirEndTime.TabIndex = 11;
        this.LblTakhirEndTime.Text = "-----";
        // 
        // LblEndTaTime
        // 
        this.LblEndTaTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblEndTaTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblEndTaTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblEndTaTime.Location = new System.Drawing.Point(17, 27);
        this.LblEndTaTime.Name = "LblEndTaTime";
        this.LblEndTaTime.Size = new System.Drawing.Size(36, 24);
        this.LblEndTaTime.TabIndex = 15;
        this.LblEndTaTime.Text = "-----";
        // 
        // labelX8
        // 
        this.labelX8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX8.ForeColor = System.Drawing.SystemColors.ControlText;
        this.labelX8.Location = new System.Drawing.Point(62, 2);
        this.labelX8.Name = "labelX8";
        this.labelX8.Size = new System.Drawing.Size(15, 24);
        this.labelX8.TabIndex = 6;
        this.labelX8.Text = "تا :";
        this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // labelX16
        // 
        this.labelX16.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX16.ForeColor = System.Drawing.SystemColors.ControlText;
        this.labelX16.Location = new System.Drawing.Point(62, 27);
        this.labelX16.Name = "labelX16";
        this.labelX16.Size = new System.Drawing.Size(15, 24);
        this.labelX16.TabIndex = 14;
        this.labelX16.Text = "تا :";
        this.labelX16.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // labelX10
        // 
        this.labelX10.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX10.Location = new System.Drawing.Point(351, 5);
        this.labelX10.Name = "labelX10";
        this.labelX10.Size = new System.Drawing.Size(60, 24);
        this.labelX10.TabIndex = 0;
        this.labelX10.Text = "تعجیل در ورود:";
        this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // labelX4
        // 
        this.labelX4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX4.Location = new System.Drawing.Point(349, 76);
        this.labelX4.Name = "labelX4";
        this.labelX4.Size = new System.Drawing.Size(74, 24);
        this.labelX4.TabIndex = 16;
        this.labelX4.Text = "سقف اضافه کاری :";
        this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // lblTajilKh
        // 
        this.lblTajilKh.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.lblTajilKh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.lblTajilKh.Location = new System.Drawing.Point(351, 30);
        this.lblTajilKh.Name = "lblTajilKh";
        this.lblTajilKh.Size = new System.Drawing.Size(68, 24);
        this.lblTajilKh.TabIndex = 8;
        this.lblTajilKh.Text = "تعجیل درخروج:";
        this.lblTajilKh.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // labelX11
        // 
        this.labelX11.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX11.Location = new System.Drawing.Point(242, 5);
        this.labelX11.Name = "labelX11";
        this.labelX11.Size = new System.Drawing.Size(61, 24);
        this.labelX11.TabIndex = 2;
        this.labelX11.Text = "تاخیر در ورود:";
        this.labelX11.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // LblStartTaTime
        // 
        this.LblStartTaTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblStartTaTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblStartTaTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblStartTaTime.Location = new System.Drawing.Point(17, 5);
        this.LblStartTaTime.Name = "LblStartTaTime";
        this.LblStartTaTime.Size = new System.Drawing.Size(36, 24);
        this.LblStartTaTime.TabIndex = 7;
        this.LblStartTaTime.Text = "------";
        // 
        // LblEndAzTime
        // 
        this.LblEndAzTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblEndAzTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblEndAzTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblEndAzTime.Location = new System.Drawing.Point(87, 27);
        this.LblEndAzTime.Name = "LblEndAzTime";
        this.LblEndAzTime.Size = new System.Drawing.Size(36, 24);
        this.LblEndAzTime.TabIndex = 13;
        this.LblEndAzTime.Text = "------";
        // 
        // LblStartAzTime
        // 
        this.LblStartAzTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblStartAzTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblStartAzTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblStartAzTime.Location = new System.Drawing.Point(87, 5);
        this.LblStartAzTime.Name = "LblStartAzTime";
        this.LblStartAzTime.Size = new System.Drawing.Size(36, 24);
        this.LblStartAzTime.TabIndex = 5;
        this.LblStartAzTime.Text = "-----";
        // 
        // labelX20
        // 
        this.labelX20.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX20.ForeColor = System.Drawing.SystemColors.ControlText;
        this.labelX20.Location = new System.Drawing.Point(128, 5);
        this.labelX20.Name = "labelX20";
        this.labelX20.Size = new System.Drawing.Size(57, 24);
        this.labelX20.TabIndex = 4;
        this.labelX20.Text = "بازه ورود از:";
        this.labelX20.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // labelX13
        // 
        this.labelX13.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.labelX13.ForeColor = System.Drawing.SystemColors.ControlText;
        this.labelX13.Location = new System.Drawing.Point(128, 27);
        this.labelX13.Name = "labelX13";
        this.labelX13.Size = new System.Drawing.Size(57, 24);
        this.labelX13.TabIndex = 12;
        this.labelX13.Text = "بازه خروج از:";
        this.labelX13.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // LblNextDay
        // 
        this.LblNextDay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblNextDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblNextDay.ForeColor = System.Drawing.Color.DarkRed;
        this.LblNextDay.Location = new System.Drawing.Point(7, 97);
        this.LblNextDay.Name = "LblNextDay";
        this.LblNextDay.Size = new System.Drawing.Size(410, 26);
        this.LblNextDay.TabIndex = 19;
        this.LblNextDay.Text = "انتقال از روز قبل دارد";
        this.LblNextDay.WordWrap = true;
        // 
        // LblValEndTime
        // 
        this.LblValEndTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblValEndTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblValEndTime.Location = new System.Drawing.Point(35, -7);
        this.LblValEndTime.Name = "LblValEndTime";
        this.LblValEndTime.Size = new System.Drawing.Size(39, 26);
        this.LblValEndTime.TabIndex = 3;
        this.LblValEndTime.Text = "-----";
        // 
        // LblValStartTime
        // 
        this.LblValStartTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblValStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblValStartTime.ForeColor = System.Drawing.Color.DarkRed;
        this.LblValStartTime.Location = new System.Drawing.Point(265, -6);
        this.LblValStartTime.Name = "LblValStartTime";
        this.LblValStartTime.Size = new System.Drawing.Size(63, 26);
        this.LblValStartTime.TabIndex = 1;
        this.LblValStartTime.Text = "-----";
        // 
        // LblEndTime
        // 
        this.LblEndTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblEndTime.Location = new System.Drawing.Point(80, -6);
        this.LblEndTime.Name = "LblEndTime";
        this.LblEndTime.Size = new System.Drawing.Size(79, 26);
        this.LblEndTime.TabIndex = 2;
        this.LblEndTime.Text = "ساعت پایان :";
        this.LblEndTime.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // LblStartTime
        // 
        this.LblStartTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.LblStartTime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.LblStartTime.Location = new System.Drawing.Point(334, -6);
        this.LblStartTime.Name = "LblStartTime";
        this.LblStartTime.Size = new System.Drawing.Size(68, 26);
        this.LblStartTime.TabIndex = 0;
        this.LblStartTime.Text = "ساعت شروع :";
        this.LblStartTime.TextAlignment = System.Drawing.StringAlignment.Far;
        // 
        // FrmCrtShiftNormal
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.AutoScroll = true;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(499, 500);
        this.Controls.Add(this.PanelEx1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "FrmCrtShiftNormal";
        this.Text = "FRMCrtShift1";
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmCrtShiftNormal_FormClosed);
        this.Load += new System.EventHandler(this.FRMCrtShiftNormal_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMCrtShiftNormal_KeyDown);
        this.PanelEx1.ResumeLayout(false);
        this.groupPanel7.ResumeLayout(false);
        this.groupPanelTaradod.ResumeLayout(false);
        this.PanelNormal.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Container that owns toolTip1 and is disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    public DevComponents.DotNetBar.PanelEx PanelEx1;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
    /// <summary>
    /// Date boxes that expose MiladiDate, which ReadFormData turns into the stored start and
    /// finish.
    /// </summary>
    internal FormCustom.CurrencyTextBox.DateBoxFa TxtFinishM;
    internal FormCustom.CurrencyTextBox.DateBoxFa TXTStartDate;
    private DevComponents.DotNetBar.LabelX labelX1;
    private DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanelTaradod;
    private System.Windows.Forms.Panel PanelNormal;
    private DevComponents.DotNetBar.LabelX LblNextDay;
    private DevComponents.DotNetBar.LabelX LblValEndTime;
    private DevComponents.DotNetBar.LabelX LblValStartTime;
    private DevComponents.DotNetBar.LabelX LblEndTime;
    private DevComponents.DotNetBar.LabelX LblStartTime;
    private DevComponents.DotNetBar.LabelX labelX39;
    internal DevComponents.DotNetBar.ButtonX BtnSelectShiftCoding;
    /// <summary>
    /// Bound to shift codings with Id as the value; its SelectedValue drives FillPanelTaradodAsync.
    /// </summary>
    private DevComponents.DotNetBar.Controls.ComboBoxEx CmbShiftCoding;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbSat;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbMon;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbSun;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbThr;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbTue;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbWed;
    private DevComponents.DotNetBar.LabelX labelX3;
    private DevComponents.DotNetBar.LabelX labelX2;
    /// <summary>
    /// Holds tooltips for the Friday radio buttons and LblNextDay, set both in InitializeComponent
    /// and again after translation.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTip1;
    private DevComponents.DotNetBar.LabelX LblDescPeakOverTime;
    private DevComponents.DotNetBar.LabelX LblTajilStartTime;
    private DevComponents.DotNetBar.LabelX LblPeakOvertime;
    private DevComponents.DotNetBar.LabelX LblTajilEndTime;
    private DevComponents.DotNetBar.LabelX lblTakhirKh;
    private DevComponents.DotNetBar.LabelX LblTakhirStartTime;
    private DevComponents.DotNetBar.LabelX LblTakhirEndTime;
    private DevComponents.DotNetBar.LabelX LblEndTaTime;
    private DevComponents.DotNetBar.LabelX labelX8;
    private DevComponents.DotNetBar.LabelX labelX16;
    private DevComponents.DotNetBar.LabelX labelX10;
    private DevComponents.DotNetBar.LabelX labelX4;
    private DevComponents.DotNetBar.LabelX lblTajilKh;
    private DevComponents.DotNetBar.LabelX labelX11;
    private DevComponents.DotNetBar.LabelX LblStartTaTime;
    private DevComponents.DotNetBar.LabelX LblEndAzTime;
    private DevComponents.DotNetBar.LabelX LblStartAzTime;
    private DevComponents.DotNetBar.LabelX labelX20;
    private DevComponents.DotNetBar.LabelX labelX13;
    private DevComponents.DotNetBar.Controls.CheckBoxX ChbSTTatili;
    /// <summary>
    /// One of the three Friday radio buttons. ReadFormData maps the checked button to Fri and
    /// FriType.
    /// </summary>
    private System.Windows.Forms.RadioButton RbOptionalNotKarkerd;
    private System.Windows.Forms.RadioButton RbOptionalKarkerd;
    private DevComponents.DotNetBar.LabelX labelX5;
    private System.Windows.Forms.RadioButton RbMustWork;
    internal DevComponents.DotNetBar.ButtonX BtnHelp;
    private DevComponents.DotNetBar.LabelX LblJarimeV;
    private DevComponents.DotNetBar.LabelX labelX7;
}
