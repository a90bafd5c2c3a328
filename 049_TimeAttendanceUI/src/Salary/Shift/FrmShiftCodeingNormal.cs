/*
 * Dialog that creates or edits a normal shift coding held in one ShiftCodeing entity. A
 * constructor starts an async load: id 0 builds a blank entity, and a given id fetches the stored
 * one, which FillForm then copies into the controls on the UI thread. OnLoad disables the advanced
 * controls when the user's shift access or attendance level is not enough. Changes to the start,
 * end, lateness and earliness inputs recompute the allowed entry and exit windows shown as labels.
 * Accept runs GetData to copy the controls back into the same entity, then validates it, saves it
 * and closes with OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendance.ValidatorAttribute.Salary.DALNENORShift;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;

using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    public partial class FrmShiftCodeingNormal : FormExtention
    {
        /// <summary>
        /// The entity being created or edited. It is null until LoadDataAsync assigns it, and it
        /// stays null if the fetch fails or is cancelled. FillForm reads it and GetData writes it.
        /// </summary>
        private ShiftCodeing _clsShiftCodeing;

        /// <summary>
        /// Cancels the initial load when the form is disposed. Its token also gates the FillForm
        /// continuation, so a cancelled load never fills the controls.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;

        private bool _isDisposed = false;
        #region Dispose

        /// <summary>
        /// Reports true as soon as Dispose has started, even before base.Dispose has finished.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before anything is released, so a second Dispose call returns at
                // once instead of cancelling and disposing the token sources again.
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancelling before disposing stops a pending GetAsync, which LoadDataAsync then
                // swallows as OperationCanceledException.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        private string _searchString = "";
        public FrmShiftCodeingNormal(string contextGuid) : base(contextGuid, true, true)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            CancellationToken token = _loadDataToken.Token;

            // The constructor for a new coding: id 0 makes LoadDataAsync build a blank entity, and
            // no FillForm is chained, so the controls keep their designer values.
            new Waiter("بارگذاری داده", this, LoadDataAsync(0, token), false);

            Text = "افزودن یک نوع تردد جدید";
        }
        /// <summary>
        /// The constructor for editing: pId is the stored shift code id that LoadDataAsync fetches
        /// before FillForm copies it into the controls.
        /// </summary>
        public FrmShiftCodeingNormal(string contextGuid,short pId) : base(contextGuid, true, true)
        {
            InitializeComponent();


            Text = "ویرایش یک نوع تردد";

            try
            {
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken token = _loadDataToken.Token;

                // The field reads in FillForm run once LoadDataAsync has assigned _clsShiftCodeing.
                // Any exception they raise lands in its catch, and the remaining controls keep
                // their designer values.
                var loadTask = LoadDataAsync(pId, token);
                new Waiter("بارگذاری داده", this, loadTask, false);
                // OnlyOnRanToCompletion still lets FillForm run after a failed fetch, because
                // LoadDataAsync catches its own exceptions and its task completes normally. The
                // current synchronization context keeps the control writes on the UI thread.
                loadTask.ContinueWith(_ => FillForm(), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Copies the loaded entity into the controls, one field after another. Setting a
        /// NumericUpDown Value outside its Minimum and Maximum throws, and the catch then ends the
        /// fill at that point.
        /// </summary>
        private void FillForm()
        {
            try
            {
                Hour1.Value = _clsShiftCodeing.H1;
                Hour2.Value = _clsShiftCodeing.H2;
                Min1.Value = _clsShiftCodeing.M1;
                Min2.Value = _clsShiftCodeing.M2;

                // The parse takes characters 0–1 as hours and 3–4 as minutes, so it relies on
                // IntToTime returning an HH:MM-shaped string.
                string timeMax = Time.IntToTime(_clsShiftCodeing.MaxTimeCanExit);
                HlBLMaxTimeCanExit.Value = int.Parse(timeMax.Substring(0, 2));
                MlBLMaxTimeCanExit.Value = int.Parse(timeMax.Substring(3, 2));

                // Setting Checked raises ChbNextDay_CheckedChanged, which enables
                // ChkCalcEnteghalInSrcDate from Checked alone.
                ChbNextDay.Checked = _clsShiftCodeing.NextDay;

                ChkCalcEnteghalInSrcDate.Checked = _clsShiftCodeing.CalcEnteghalInSrcDate;
                ChkTashvighShift.Checked = _clsShiftCodeing.HasTashvighiInShift;
                ChkAdamKasreKar.Checked = _clsShiftCodeing.HasTashvighIfNotKKInBeforeShift;
                LblTashvighType.Text = _clsShiftCodeing.MazayaIdForTashvigh.ToString();
                ChkAdamKasreKar.Checked = _clsShiftCodeing.HasTashvighIfNotKKInBeforeShift;
                ChkTashvighShift.Checked = _clsShiftCodeing.HasTashvighiInShift;
                LblTashvighType.Text = _clsShiftCodeing.MazayaIdForTashvigh.ToString();

                // The five combo items carry values 0 to 4 in list order, so the enum value is
                // used directly as the index.
                CmbTypeTaradodInShift.SelectedIndex = (short)_clsShiftCodeing.TypeTaradodInShift;
                // This runs after ChbNextDay.Checked has been set and raised its handler. It
                // applies the access result once more, so a checked box on a disabled ChbNextDay
                // does not leave the dependent option enabled.
                ChkCalcEnteghalInSrcDate.Enabled = ChbNextDay.Enabled && ChbNextDay.Checked;

                // The load can end after OnLoad, so these follow ChbNextDay, which OnLoad's access
                // checks disable together with them.
                ChkTashvighShift.Enabled = ChkAdamKasreKar.Enabled = ChbNextDay.Enabled;

                ChBxShiftSeparation.Checked = 
                    _clsShiftCodeing.ShiftSeparation == ShiftSeparationEnumType.ApplyMergeInCalcParsing;

                chbxHurryDelayPerform.Checked = _clsShiftCodeing.HurryDelayPerform;
                ChkJarime.Checked = _clsShiftCodeing.ChkJarime;
                txtLunchTime.Text = _clsShiftCodeing.LunchTime.ToString();
                // StartLunchTime holds minutes since midnight. For example, 750 splits into 12 in
                // the hour box and 30 in the minute box.
                txtMinStartLunch.Text = (_clsShiftCodeing.StartLunchTime % 60).ToString();
                txtHurStartLunch.Text = (_clsShiftCodeing.StartLunchTime / 60).ToString();

                TakhirV.Value = _clsShiftCodeing.TakhirV;
                JarimeV.Value = _clsShiftCodeing.JarimeV;
                TakhirKh.Value = _clsShiftCodeing.TakhirKh;
                TajilV.Value = _clsShiftCodeing.TajilV;
                TajilKh.Value = _clsShiftCodeing.TajilKh;

                // A value of 1440 or more is clamped to 1439 (23:59), so the hour it produces
                // stays within HourPeakOvertime's range. The clamped value is written back into
                // the entity.
                if (_clsShiftCodeing.PeakOvertime >= 1440)
                    _clsShiftCodeing.PeakOvertime = (short)1439;

                timeMax = Time.IntToTime(_clsShiftCodeing.PeakOvertime);

                HourPeakOvertime.Value = int.Parse(timeMax.Substring(0, 2));
                MinutePeakOvertime.Value = int.Parse(timeMax.Substring(3, 2));

                TxtDesc.Text = _clsShiftCodeing.Description;

                // The window labels are refreshed once after all the inputs are filled. The
                // ValueChanged events fired above have already recomputed them from partly filled
                // values.
                ChangeTime();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Today's date plus the shift start hour and minute. The date part only anchors the
        /// arithmetic in the range properties below.
        /// </summary>
        public DateTime Vorod
        {
            get
            {
                DateTime dt = DateTime.Now;
                dt = dt.Date;
                dt = dt.AddHours((int)Hour1.Value);
                dt = dt.AddMinutes((int)Min1.Value);
                return dt;
            }
        }
        public DateTime Khoroj
        {
            get
            {
                DateTime dt = DateTime.Now;
                dt = dt.Date;
                dt = dt.AddHours((int)Hour2.Value);
                dt = dt.AddMinutes((int)Min2.Value);
                return dt;
            }
        }
        /// <summary>
        /// The earliest accepted entry, which is the start minus TajilV minutes. For example, 07:00
        /// with TajilV 10 gives 06:50.
        /// </summary>
        public DateTime VorodStart
        {
            get
            {
                var dialog = Vorod;
                dialog = dialog.AddMinutes(-(double)TajilV.Value);
                return dialog;
            }
        }
        /// <summary>
        /// The latest accepted entry, which is the start plus TakhirV minutes. TakhirV goes up to
        /// 1000, so the result can move into the next day.
        /// </summary>
        public DateTime VorodEnd
        {
            get
            {
                var dialog = Vorod;
                dialog = dialog.AddMinutes((double)TakhirV.Value);
                return dialog;
            }
        }
        /// <summary>
        /// The exit window built the same way around the shift end: earliest exit is the end minus
        /// TajilKh, and latest exit is the end plus TakhirKh.
        /// </summary>
        public DateTime KhorojStart
        {
            get
            {
                var dialog = Khoroj;
                dialog = dialog.AddMinutes(-(double)TajilKh.Value);
                return dialog;
            }
        }
        public DateTime KhorojEnd
        {
            get
            {
                var dialog = Khoroj;
                dialog = dialog.AddMinutes((double)TakhirKh.Value);
                return dialog;
            }
        }

        private async Task LoadDataAsync(short shiftCodeId, CancellationToken token)
        {
            try
            {
                // Only a positive id is fetched. Zero, and any negative id, produces a blank
                // entity.
                if(shiftCodeId > 0)
                {
                    _clsShiftCodeing = await ShiftCodeing.GetAsync(ContextGuid, shiftCodeId, token);
                }
                else
                {
                    _clsShiftCodeing = new ShiftCodeing();
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // A failed fetch is only logged. The field then stays null, and later reads of it
                // throw inside their own try blocks.
                Log.Error(ex, "");
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // This disables the advanced controls for users without ShiftAdvance. The block
                // below disables most of them again when the attendance level is not ShomareHozor.
                InitAccItems();

                // Accept can be raised through OK_Click as well as the button's Click, so
                // AcceptEvent starts by checking that the button is enabled and visible.
                OK_Click += AcceptEvent;
                BtnCancel.Click += base.BtnCancel_Click;

                SetTooltip();
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftAdvance ||
                    AccessLevelClass.Instance.LevelHozor != Level_Hozor.ShomareHozor)
                {

                    ChbNextDay.Enabled =
                        TakhirV.Enabled =
                            TakhirKh.Enabled =
                                TajilV.Enabled =
                                    TajilKh.Enabled =
                                        ChkJarime.Enabled =
                                            ChkCalcEnteghalInSrcDate.Enabled =
                                                ChkTashvighShift.Enabled =
                                                    ChkAdamKasreKar.Enabled = false;
                }

                // The combo is always hidden, but GetData still reads its SelectedIndex, so an
                // edited coding saves back the value FillForm put there.
                CmbTypeTaradodInShift.Visible = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private void InitAccItems()
        {
            try
            {
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftAdvance)
                {
                    lblTajilV.Enabled = false;
                    TajilV.Enabled = false;
                    lblTakhirV.Enabled = false;
                    TakhirV.Enabled = false;
                    JarimeV.Enabled = false;
                    ChkJarime.Enabled = false;

                    lblTajilKh.Enabled = false;
                    TajilKh.Enabled = false;
                    lblTakhirKh.Enabled = false;
                    TakhirKh.Enabled = false;

                    ChbNextDay.Enabled = false;
                    ChkCalcEnteghalInSrcDate.Enabled = false;

                    ChkAdamKasreKar.Enabled =
                        ChkTashvighShift.Enabled = false;

                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        private void Hour1_ValueChanged(object sender, EventArgs e)
        {
            ChangeTime();
        }

        /// <summary>
        /// Shows only the hour and minute of each bound. A window that crosses midnight therefore
        /// shows the wrapped time: for example, a 23:00 start with TakhirV 90 shows a latest entry
        /// of 0:30.
        /// </summary>
        private void ChangeTime()
        {
            try
            {               
                TimeVorod1.Text = @"" + VorodStart.Hour + @":" + VorodStart.Minute;
                timeVorod2.Text = @"" + VorodEnd.Hour + @":" + VorodEnd.Minute;
                TimeKhoroj1.Text = @"" + KhorojStart.Hour + @":" + KhorojStart.Minute;
                TimeKhoroj2.Text = @"" + KhorojEnd.Hour + @":" + KhorojEnd.Minute;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void ChbNextDay_CheckedChanged(object sender, EventArgs e)
        {
            // Calculating moved entries on the source date only matters for shifts that take
            // entries from the previous day, so the option follows this box.
            ChkCalcEnteghalInSrcDate.Enabled = ChbNextDay.Checked;
        }

        private void SetTooltip()
        {
            try
            {
                string str = "ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود." ;

                // The same text is set on the label and on both of its time inputs, so hovering
                // over any of the three shows it.
                toolTip1.SetToolTip(lBLMaxTimeCanExit,str);
                toolTip1.SetToolTip(HlBLMaxTimeCanExit, str);
                toolTip1.SetToolTip(MlBLMaxTimeCanExit, str);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void BtnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the help dialog modally with empty body text and a fixed title.
                FrmHelpNextDay frm = new FrmHelpNextDay(ContextGuid, "", "توضیحات انتقال از روز قبل");
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// This copies every control back into _clsShiftCodeing. An exception stops the copy at
        /// that point and is passed on, so a partly copied entity is not saved.
        /// </summary>
        private void GetData()
        {
            try
            {
                _clsShiftCodeing.H1 = short.Parse(Hour1.Value.ToString());
                _clsShiftCodeing.H2 = short.Parse(Hour2.Value.ToString());
                _clsShiftCodeing.M1 = short.Parse(Min1.Value.ToString());
                _clsShiftCodeing.M2 = short.Parse(Min2.Value.ToString());

                _clsShiftCodeing.TakhirV = short.Parse(TakhirV.Value.ToString());
                _clsShiftCodeing.JarimeV = short.Parse(JarimeV.Value.ToString());
                _clsShiftCodeing.TakhirKh = short.Parse(TakhirKh.Value.ToString());
                _clsShiftCodeing.TajilV = short.Parse(TajilV.Value.ToString());
                _clsShiftCodeing.TajilKh = short.Parse(TajilKh.Value.ToString());
                _clsShiftCodeing.Description = TxtDesc.Text;
                _clsShiftCodeing.NextDay = ChbNextDay.Checked;

                _clsShiftCodeing.CalcEnteghalInSrcDate = ChkCalcEnteghalInSrcDate.Checked;
                _clsShiftCodeing.HasTashvighiInShift = ChkTashvighShift.Checked;
                _clsShiftCodeing.HasTashvighIfNotKKInBeforeShift = ChkAdamKasreKar.Checked;
                // The label holds the MazayaIdForTashvigh text set when editing; a new coding keeps
                // the designer text, which reads as 0.
                _clsShiftCodeing.MazayaIdForTashvigh = Utilities.ParseToInt(LblTashvighType.Text);
                _clsShiftCodeing.TypeTaradodInShift = (TypeTaradodInShiftEnum)(short)CmbTypeTaradodInShift.SelectedIndex;

                // For a next-day shift that ends before noon, the maximum exit hour is raised past
                // the end hour when it is earlier than that hour. For example, with H2 6, an exit
                // hour of 3 and 15 minutes, the hour becomes 7, and the value saved is 7*60+15 =
                // 435. The control itself is changed too.
                if (_clsShiftCodeing.H2 < 12 && _clsShiftCodeing.NextDay && HlBLMaxTimeCanExit.Value < _clsShiftCodeing.H2)
                    HlBLMaxTimeCanExit.Value = _clsShiftCodeing.H2 + 1;

                _clsShiftCodeing.MaxTimeCanExit = int.Parse(HlBLMaxTimeCanExit.Value.ToString()) * 60 + int.Parse(MlBLMaxTimeCanExit.Value.ToString());
                // Minutes since midnight. 23:59 gives 1439, and the largest input, 24:59, gives
                // 1499, which still fits in a short.
                _clsShiftCodeing.PeakOvertime = (short)(HourPeakOvertime.Value * 60 + MinutePeakOvertime.Value);

                _clsShiftCodeing.TypeShift = TypeShiftEnumType.Normal;
                _clsShiftCodeing.HurryDelayPerform = chbxHurryDelayPerform.Checked;
                _clsShiftCodeing.ChkJarime = ChkJarime.Checked;
                _clsShiftCodeing.LunchTime = Utilities.ParseToShort(txtLunchTime.Text);
                // The reverse of FillForm's split: 12 and 30 become 750.
                _clsShiftCodeing.StartLunchTime =
                    (short)(Utilities.ParseToShort(txtHurStartLunch.Text) * 60 +
                    Utilities.ParseToShort(txtMinStartLunch.Text));

                // The checkbox is hidden in the designer but still round-trips the value FillForm
                // loaded.
                _clsShiftCodeing.ShiftSeparation = ChBxShiftSeparation.Checked ?
                    ShiftSeparationEnumType.ApplyMergeInCalcParsing :
                    ShiftSeparationEnumType.NoItems;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        private async void AcceptEvent(object sender, EventArgs e)
        {
            if (!BtnAccept.Enabled || !BtnAccept.Visible) return;
            try
            {
                // GetData rethrows, so a failed copy skips validation and saving. The catch below
                // logs it and leaves the form open.
                GetData();

                DialogResult result = ShiftCodeingCheckValidation.CheckValidation(ContextGuid, _clsShiftCodeing, true);

                // Yes or Ignore saves the entity, and Cancel closes the form without saving. Any
                // other result leaves the form open so the user can correct the inputs.
                if (result == DialogResult.Yes || result == DialogResult.Ignore)
                {
                    ResetControlChanged();

                    // The default token means that disposing the form does not cancel the save.
                    // DialogResult is OK only when SaveAsync reports success.
                    bool r = await _clsShiftCodeing.SaveAsync(default);

                    DialogResult = r ?
                    DialogResult.OK :
                        DialogResult.Cancel;
                    Close();
                }
                else if (result == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.Cancel;

                    Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        
        private void btnHurryDelayPerform_Click(object sender, EventArgs e)
        {
            try
            {

                string text = "در حالت عادی کارکرد براساس زمان ورود و خروج محاسبه میشود ";
                text += "  و اگر این گزینه انتخاب شود کارکرد تعجیل و تاخیر در کارکرد اعمال میشود. ";
                text += " مثلا اگر شروع شیفت ساعت 7 باشد و تعجیل ورود داشته باشیم 10 دقیقه ";
                text += "  و شخص ساعت 06:52 ورود داشته باشد کارکرد از ساعت 7 محاسبه میشود.";
                text += "  دقت داشته باشید که اضافه کار و کسر کار طبق روال قبل محاسبه میشود.";

                FrmHelpNextDay frm = new FrmHelpNextDay(ContextGuid, text, "محاسبه کارکرد (تعجیل و تاخیر)");

                frm.ShowDialog();
            }
            catch (Exception ex) 
            {
                
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void btnJarime_Click(object sender, EventArgs e)
        {
            try
            {
                string text = "در صورتیکه تیک گزینه محاسبه جریمه فعال باشد " + "\r\n";
                text += "و شخصی بیش از مدت زمان مشخص شده در ورود تاخیر داشته باشد برای وی آن روز جریمه محسوب خواهد شد" + "\r\n ";
                text += "و بر اساس مبلغ جریمه تعیین شده در قراردادش، به ازاء هر روز مبلغ ذکر شده از حقوق وی کسر خواهد گردید";

                FrmHelpNextDay frm = new FrmHelpNextDay(ContextGuid, text, "محاسبه جریمه");

                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void btnHelpLunchTime_Click(object sender, EventArgs e)
        {
            var text = new System.Text.StringBuilder();

            text.AppendLine("تایم ناهار مدت زمانی است که پرسنل می توانند از زمان تعیین شده به مدت مشخص شده در قسمت تایم ناهار، به امورات شخصی از قبیل ناهار ");
            text.AppendLine(" نماز و یا استراحت بپردازند ");
            text.AppendLine();
            text.AppendLine("بدیهی است این مدت زمان در کارکرد شخص لحاظ نمی گردد");
            text.AppendLine("به عبارتی در محاسبه کارکرد، اضافه کار، کسرکار و ... بی تاثیر است");

            FrmHelpNextDay frm = new FrmHelpNextDay(ContextGuid, text.ToString(), "توضیحات تایم ناهار");
            frm.ShowDialog();
        }

        /// <summary>
        /// JarimeV starts disabled in the designer and is enabled only while the fine option is
        /// checked.
        /// </summary>
        private void ChkJarime_CheckedChanged(object sender, EventArgs e)
        {
            JarimeV.Enabled = ChkJarime.Checked;
        }

        private void BtnSelectMazaya_Click(object sender, EventArgs e)
        {
        }
    }
}
