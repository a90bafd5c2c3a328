/*
 * A dialog that edits one ShiftCodeing record. When a constructor runs, LoadData copies the
 * record's fields into the controls. On accept, GetData copies the controls back into that same
 * object, the validator decides what happens, and SaveAsync stores it, with the outcome returned
 * through DialogResult. Three radio buttons choose among the normal, Shenavar and Surcease
 * layouts, and one shared handler shows or hides the panel groups for whichever is checked. Any
 * change to an hour, minute, Tajil or Takhir box redraws four range labels from the computed Vorod
 * and Khoroj properties. OnLoad then applies the user's access level, which can disable and clear
 * values LoadData had set.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using FormCustom;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Access;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Salary.Forms.Codeing;

using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    public class FrmShiftCodeing : FormExtention
    {
        /// <summary>
        /// The record being edited: either created by a constructor or the caller's own instance,
        /// which GetData writes into before validation and saving.
        /// </summary>
        private readonly ShiftCodeing _clsShiftCodeing;
        /// <summary>
        /// Builds today's date plus the Hour1/Min1 values, so Hour1=7 and Min1=30 give today at
        /// 07:30. Only Hour and Minute are ever read from it.
        /// </summary>
        public DateTime Vorod => DateTime.Now.Date.AddHours((int)Hour1.Value).AddMinutes((int)Min1.Value);
        public DateTime Khoroj => DateTime.Now.Date.AddHours((int)Hour2.Value).AddMinutes((int)Min2.Value);
        /// <summary>
        /// Moves the start back by TajilV minutes: 07:30 with TajilV=10 gives 07:20. The Takhir
        /// variants add minutes instead, and large values can cross midnight into another date.
        /// </summary>
        public DateTime VorodStart => Vorod.AddMinutes((double)-TajilV.Value);
        public DateTime VorodEnd => Vorod.AddMinutes((double)TakhirV.Value);
        public DateTime KhorojStart => Khoroj.AddMinutes((double)-TajilKh.Value);
        public DateTime KhorojEnd => Khoroj.AddMinutes((double)TakhirKh.Value);
        /// <summary>
        /// Each BtnSelectMazaya click cancels the previous source and creates a fresh one.
        /// </summary>
        private CancellationTokenSource _changeToken = new CancellationTokenSource();

        /// <summary>
        /// Maps each bracketed key to the text Utilities.GetTranslate returned for it. The
        /// constructors and LoadData read it to replace their literal captions.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Has no awaits, so under Task.Run it runs start to finish on a pool thread. Each key is
        /// added only if absent, so a second run adds nothing and does not throw on duplicate keys.
        /// Errors are logged and swallowed.
        /// </summary>
        async Task SetTrDictionaryAsync()
        {
            try
            {
                if (trDictionary == null) trDictionary = new Dictionary<string, string>();
                // [افزودن یک نوع تردد جدید]
                if (!trDictionary.TryGetValue("[افزودن یک نوع تردد جدید]", out _)) trDictionary.Add("[افزودن یک نوع تردد جدید]", Utilities.GetTranslate("[افزودن یک نوع تردد جدید]"));
                if (!trDictionary.TryGetValue("[ویرایش یک نوع تردد]", out _)) trDictionary.Add("[ویرایش یک نوع تردد]", Utilities.GetTranslate("[ویرایش یک نوع تردد]"));
                if (!trDictionary.TryGetValue("[سقف اضافه کاری تا ساعت]", out _)) trDictionary.Add("[سقف اضافه کاری تا ساعت]", Utilities.GetTranslate("[سقف اضافه کاری تا ساعت]"));
                if (!trDictionary.TryGetValue("[سقف اضافه کاری به مدت ]", out _)) trDictionary.Add("[سقف اضافه کاری به مدت ]", Utilities.GetTranslate("[سقف اضافه کاری به مدت ]"));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Add mode: a new ShiftCodeing with its default values is loaded into the controls.
        /// </summary>
        public FrmShiftCodeing(string contextGuid) : base(contextGuid, true, true)
        {
            // Runs alongside InitializeComponent. The literal title is assigned first and is
            // replaced only if the translation key is already present when the lookup runs.
            Task.Run(SetTrDictionaryAsync);
            InitializeComponent();
            try
            {
                _clsShiftCodeing = new ShiftCodeing();
                LoadData();
                Text = @"افزودن یک نوع تردد جدید";
                if (trDictionary.TryGetValue("[افزودن یک نوع تردد جدید]", out var trAdd))
                {
                    Text = trAdd;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        //همانند حالت افزودن ولی نوع شیفت از فرم ارسال می شود
        public FrmShiftCodeing(string contextGuid, TypeShiftEnumType ptyp) : base(contextGuid, true, true)
        {
            try
            {
                Task.Run(SetTrDictionaryAsync);
                InitializeComponent();
                // Presetting TypeShift makes the switch in LoadData pick the matching radio button
                // and caption.
                _clsShiftCodeing = new ShiftCodeing { TypeShift = ptyp };
                LoadData();
                Text = @"افزودن یک نوع تردد جدید";
                if (trDictionary.TryGetValue("[افزودن یک نوع تردد جدید]", out var trAdd))
                {
                    Text = trAdd;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Edit mode: the passed object is kept, not copied, so the caller sees whatever GetData
        /// writes into it.
        /// </summary>
        public FrmShiftCodeing(string contextGuid, ShiftCodeing shiftCoding) : base(contextGuid, true, true)
        {
            try
            {
                Task.Run(SetTrDictionaryAsync);
                InitializeComponent();
                _clsShiftCodeing = shiftCoding;
                LoadData();
                Text = @"ویرایش یک نوع تردد";
                if (trDictionary.TryGetValue("[ویرایش یک نوع تردد]", out var trUpdate))
                {
                    Text = trUpdate;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Copies record fields into controls. A NumericUpDown throws ArgumentOutOfRangeException
        /// when given a value outside its Minimum..Maximum, and the catch then skips every later
        /// step, leaving those controls at designer defaults. Surcease records skip the time and
        /// option fields entirely.
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (_clsShiftCodeing.TypeShift != TypeShiftEnumType.Surcease)
                {
                    Hour1.Value = _clsShiftCodeing.H1;
                    // Hour2 allows at most 23, while a Shenavar record keeps its duration in H2,
                    // which may be 24. The clamp avoids the range exception, and the real duration
                    // goes to HourShenavar below.
                    Hour2.Value = Math.Min(_clsShiftCodeing.H2, Hour2.Maximum);
                    Min1.Value = _clsShiftCodeing.M1;
                    Min2.Value = _clsShiftCodeing.M2;
                    //نمایش زمانی که پرسنل تا آن ساعت مجاز به خروج است
                    //به فرمت ساعت
                    var time = Time.IntToTime(_clsShiftCodeing.MaxTimeCanExit);
                    if (!string.IsNullOrEmpty(time))
                    {
                        // Reads characters 0-1 as hours and 3-4 as minutes, so it relies on
                        // IntToTime returning a two-digit hour, a separator and two-digit minutes.
                        HlBLMaxTimeCanExit.Value = int.Parse(time.Substring(0, 2));
                        MlBLMaxTimeCanExit.Value = int.Parse(time.Substring(3, 2));
                    }
                    ChbNextDay.Checked = _clsShiftCodeing.NextDay;
                    ChkCalcEnteghalInSrcDate.Checked = _clsShiftCodeing.CalcEnteghalInSrcDate;
                    ChkCalcEK.Checked = _clsShiftCodeing.NotCalcEKForShift;
                    ChkTashvighShift.Checked = _clsShiftCodeing.HasTashvighiInShift;
                    ChkAdamKasreKar.Checked = _clsShiftCodeing.HasTashvighIfNotKKInBeforeShift;
                    // Not awaited: the label fills in later, after the lookup finishes and the
                    // window handle exists.
                    _ = SetTashvighTypeAsync(_clsShiftCodeing.MazayaIdForTashvigh);
                    // The enum value is used directly as the combo index, and the five designer
                    // items carry values 0 through 4. Any other value makes this assignment throw.
                    CmbTypeTaradodInShift.SelectedIndex = (int) _clsShiftCodeing.TypeTaradodInShift;
                    ChkCalcEnteghalInSrcDate.Enabled = ChbNextDay.Checked;
                    // Each of these assignments raises Hour1_ValueChanged when the value actually
                    // changes, which calls ChangeTime.
                    TakhirV.Value = _clsShiftCodeing.TakhirV;
                    JarimeV.Value = _clsShiftCodeing.JarimeV;
                    TakhirKh.Value = _clsShiftCodeing.TakhirKh;
                    TajilV.Value = _clsShiftCodeing.TajilV;
                    TajilKh.Value = _clsShiftCodeing.TajilKh;
                    //سقف اضافه کاری
                    //به فرمت ساعت
                    time = Time.IntToTime(_clsShiftCodeing.PeakOvertime);
                    if (!string.IsNullOrEmpty(time))
                    {
                        var hour = int.Parse(time.Substring(0, 2));
                        var minute = int.Parse(time.Substring(3, 2));
                        // HourPeakOvertime allows at most 23, so stored caps of 24:00 or more are
                        // shown as 23:59. GetData applies the same ceiling when saving.
                        if (hour >= 24)
                        {
                            //اضافه کاری از 24:00 بعد را در نظر نمی گریم
                            hour = 23;
                            minute = 59;
                        }
                        HourPeakOvertime.Value = hour;
                        MinutePeakOvertime.Value = minute;
                    }

                    chbxHurryDelayPerform.Checked = _clsShiftCodeing.HurryDelayPerform;
                    ChkJarime.Checked = _clsShiftCodeing.ChkJarime;
                    txtLunchTime.Text = _clsShiftCodeing.LunchTime.ToString();
                    // StartLunchTime is minutes after midnight: 750 gives hour 12 and minute 30.
                    txtMinStartLunch.Text = (_clsShiftCodeing.StartLunchTime % 60).ToString();
                    txtHurStartLunch.Text = (_clsShiftCodeing.StartLunchTime / 60).ToString();
                    if (_clsShiftCodeing.TypeShift == TypeShiftEnumType.Shenavar)
                    {
                        // For Shenavar, H2/M2 hold the attendance duration rather than an exit
                        // time. GetData writes them back from these same controls.
                        MinShenavar.Value = _clsShiftCodeing.M2;
                        HourShenavar.Value = _clsShiftCodeing.H2;
                    }

                    ChkVacationInLunch.Checked = _clsShiftCodeing.CalcVacationInLunch;
                }


                // Sets the radio button and the overtime caption for the stored type. Types with
                // empty cases leave the designer default (normal checked).
                switch (_clsShiftCodeing.TypeShift)
                {
                    case TypeShiftEnumType.Fixed:
                        RBNormalShift.Checked = true;
                        grpPanelPeakOvertime.Text = @"سقف اضافه کاری تا ساعت";
                        if (trDictionary.TryGetValue("[سقف اضافه کاری تا ساعت]", out var trPeakOvertimeUntil))
                        {
                            grpPanelPeakOvertime.Text = trPeakOvertimeUntil;
                        }
                        break;
                    case TypeShiftEnumType.Shenavar:
                        RBShenavarShift.Checked = true;
                        grpPanelPeakOvertime.Text = @"سقف اضافه کاری به مدت";
                        if (trDictionary.TryGetValue("[سقف اضافه کاری به مدت ]", out var trPeakOvertime))
                        {
                            (grpPanelPeakOvertime).Text = trPeakOvertime;
                        }
                        break;
                    case TypeShiftEnumType.Surcease:
                        RBSurcease.Checked = true;
                        break;
                    case TypeShiftEnumType.ShiftWork1:
                    case TypeShiftEnumType.ShiftWork2:
                    case TypeShiftEnumType.ShiftWork3:
                    case TypeShiftEnumType.Normal:
                        RBNormalShift.Checked = true;
                        // RBNormalShift is already checked in the designer, so setting it to true
                        // raises no CheckedChanged. The direct call makes the panel layout refresh
                        // anyway.
                        RBNormalShift_CheckedChanged(null, null);
                        break;
                    case TypeShiftEnumType.RoundTrip:
                        break;
                    case TypeShiftEnumType.Cycle:
                        break;
                    case TypeShiftEnumType.Intermittent:
                        break;
                    case TypeShiftEnumType.NightWork:
                        break;
                    case TypeShiftEnumType.LastEntranceTime:
                        break;
                    case TypeShiftEnumType.AccessLimit:
                        break;
                    default:
                        break;
                }

                TxtDesc.Text = _clsShiftCodeing.Description;

                // Forces one refresh in case none of the time values changed above and so no
                // ValueChanged fired.
                ChangeTime();
                pnlColor.Style.BackColor1.Color =
                    ColorTranslator.FromHtml(_clsShiftCodeing.ShiftColor);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Looks up the FishHesab entry for the id. When nothing is found it returns, leaving both
        /// the id on the record and the label unchanged.
        /// </summary>
        private async Task SetTashvighTypeAsync(int mazayaIdForTashvigh, CancellationToken token = default)
        {
            try
            {
                var clsFishHesab = await FishHesab.GetAsync(ContextGuid, mazayaIdForTashvigh, token);
                if (clsFishHesab == null) return;
                _clsShiftCodeing.MazayaIdForTashvigh = mazayaIdForTashvigh;
                // LoadData calls this from the constructor, before a window handle exists, and
                // BeginInvoke needs one. It polls every 100 ms until the handle exists, and stops
                // if the form is disposed or the token is cancelled.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                } while (!IsHandleCreated);

                // Marshals the label update onto the UI thread and checks disposal again, since
                // the form may have closed while the call was queued.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        LblTashvighType.Text = clsFishHesab?.Name ?? "----";
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Runs after the constructor's LoadData, so the access-level handling here overrides
        /// loaded values.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                SetTooltip();
                // AcceptEvent is also attached to BtnAccept.Click in InitializeComponent. Its
                // enabled/visible guard keeps this second route from running when the button
                // cannot be used.
                OK_Click += AcceptEvent;
                BtnCancel.Click += BtnCancel_Click;
                statusStrip1.BackColor = Color.FromArgb(175, 210, 255);
                RBNormalShift.Focus();

                if (!UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftShenavar)
                    RBShenavarShift.Enabled = false;

                InitAccItems();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// همه گزینه های پاک شود
        /// </summary>
        private void InitAccItems()
        {
            try
            {
                if (UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftAdvance == false)
                {
                    lblTajilV.Enabled = false;
                    TajilV.Enabled = false;
                    lblTakhirV.Enabled = false;
                    TakhirV.Enabled = false;

                    lblTajilKh.Enabled = false;
                    TajilKh.Enabled = false;
                    lblTakhirKh.Enabled = false;
                    TakhirKh.Enabled = false;

                    ChbNextDay.Checked = false;

                    ChkCalcEnteghalInSrcDate.Checked = false;

                    ChkCalcEK.Checked = false;

                    ChkAdamKasreKar.Checked = false;

                    ChkTashvighShift.Checked = false;

                    if (AccessLevelClass.Instance.LevelHozor != Level_Hozor.PersonnelManager)
                    {
                        ChkJarime.Enabled = false;
                        ChkJarime.Checked = false;
                        JarimeV.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Wired to all three radio buttons, so it fires for the one being unchecked as well as the
        /// one being checked. Because it first hides every group and then shows the set for the
        /// radio that is currently checked, both calls end in the same layout.
        /// </summary>
        private async void RBNormalShift_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                grpPanelShenavar.Visible = grpPanelSurcease.Visible = grpPanelPeakOvertime.Visible = PnlNextDay.Visible = PnlNormal1.Visible = grpPanelNormal2.Visible = grpPanelNormal1.Visible = false;
                if (RBNormalShift.Checked)
                {
                    grpPanelNormal1.Visible = true;
                    grpPanelNormal2.Visible = true;
                    PnlNormal1.Visible = true;
                    PnlNextDay.Visible = true;
                    grpPanelPeakOvertime.Visible = true;
                    grpPanelPeakOvertime.Text = Utilities.GetTranslate("[سقف اضافه کاری تا ساعت]");
                    ChbNextDay.Text = Utilities.GetTranslate("[انتقال به روز بعد اعمال شود در صورتیکه تردد روز بعد قبل از ساعت ]");
                }
                else if (RBShenavarShift.Checked)
                {
                    PnlNextDay.Visible = true;
                    grpPanelShenavar.Visible = true;
                    grpPanelPeakOvertime.Visible = true;
                    grpPanelPeakOvertime.Text = Utilities.GetTranslate("[سقف اضافه کاری به مدت ]");
                    ChbNextDay.Text = Utilities.GetTranslate("[انتقال به روز بعد در صورتیکه زمان بین ترددهای ورود و روز بعد کمتر از]");
                }
                else if (RBSurcease.Checked)
                {
                    grpPanelSurcease.Visible = true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Shared ValueChanged handler for Hour1, Min1, TakhirV, TajilV, Hour2, Min2, TakhirKh and
        /// TajilKh.
        /// </summary>
        private void Hour1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                ChangeTime();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// نمایش زمان تاخیر و جلو افتادگی در سمت چپ محدوده ساعت به منظور راهنمای ساده تر برای کاربر
        /// </summary>
        private void ChangeTime()
        {
            try
            {
                // Minutes are not zero-padded, and a range crossing midnight shows only the
                // wrapped time. For example, Khoroj 23:50 with TakhirKh=20 shows "0:10", and 07:05
                // shows as "7:5".
                TimeVorod1.Text = VorodStart.Hour + @":" + VorodStart.Minute;
                timeVorod2.Text = VorodEnd.Hour + @":" + VorodEnd.Minute;
                TimeKhoroj1.Text = KhorojStart.Hour + @":" + KhorojStart.Minute;
                TimeKhoroj2.Text = KhorojEnd.Hour + @":" + KhorojEnd.Minute;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// نمایش توضیحات در باره انتقال به روز بعد
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                FrmHelpNextDay f = new FrmHelpNextDay(ContextGuid, "", "[توضیحات انتقال از روز قبل]");
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// ست کردن اطلاعات توضیح در هر ردیف
        /// </summary>
        private void SetTooltip()
        {
            try
            {
                var key = "[ترددهایی که کارمند بعد از این زمان ثبت میکند، بعنوان ورود محاسبه میشود.]";
                toolTip1.SetToolTip(HlBLMaxTimeCanExit, key);
                toolTip1.SetToolTip(MlBLMaxTimeCanExit, key);
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }
        /// <summary>
        /// The maximum-exit time and the transfer-in-source-date option only apply while ChbNextDay
        /// is checked.
        /// </summary>
        private void ChbNextDay_CheckedChanged(object sender, EventArgs e)
        {
            HlBLMaxTimeCanExit.Enabled = MlBLMaxTimeCanExit.Enabled = ChkCalcEnteghalInSrcDate.Enabled = ChbNextDay.Checked;
        }

        private void pnlColor_Click(object sender, EventArgs e)
        {
            try
            {
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                {
                    pnlColor.Style.BackColor1.Color = colorDialog1.Color;
                }
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }
        /// <summary>
        /// Reverses LoadData. NumericUpDown values are decimals, so each one is converted through
        /// its string form into a short.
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
                _clsShiftCodeing.Description = PacketParser.Text.FixString(TxtDesc.Text);
                _clsShiftCodeing.NextDay = ChbNextDay.Checked;
                _clsShiftCodeing.CalcEnteghalInSrcDate = ChkCalcEnteghalInSrcDate.Checked;
                _clsShiftCodeing.NotCalcEKForShift = ChkCalcEK.Checked;
                _clsShiftCodeing.HasTashvighiInShift = ChkTashvighShift.Checked;
                _clsShiftCodeing.HasTashvighIfNotKKInBeforeShift = ChkAdamKasreKar.Checked;
                _clsShiftCodeing.TypeTaradodInShift = (TypeTaradodInShiftEnum) (short) CmbTypeTaradodInShift.SelectedIndex;
                _clsShiftCodeing.HurryDelayPerform = chbxHurryDelayPerform.Checked;
                _clsShiftCodeing.ChkJarime = ChkJarime.Checked;
                _clsShiftCodeing.LunchTime = txtLunchTime.Text.ParseToShort();
                // Stores the lunch start as minutes after midnight: hour 12, minute 30 gives
                // 12*60+30 = 750.
                _clsShiftCodeing.StartLunchTime = (short)(txtHurStartLunch.Text.ParseToShort() * 60 + txtMinStartLunch.Text.ParseToShort());
                //در صورتی که شیفت یک روزه انتخاب شده
                //و زمان حداکثر عدم ثبت وجود نداشته باشد
                //حداکثر زمان عدم ثبت را نیز یک ساعت بعد از ساعت خروجی که تعیین شده، تعیین می کنیم
                if (_clsShiftCodeing.H2 < 12 && _clsShiftCodeing.NextDay && !RBShenavarShift.Checked && HlBLMaxTimeCanExit.Value < _clsShiftCodeing.H2)
                {
                    HlBLMaxTimeCanExit.Value = _clsShiftCodeing.H2 + 1;
                }
                // Minutes after midnight: 7 hours and 15 minutes gives 435.
                _clsShiftCodeing.MaxTimeCanExit = (int)(HlBLMaxTimeCanExit.Value * 60 + MlBLMaxTimeCanExit.Value);
                //سقف اضافه کاری
                _clsShiftCodeing.PeakOvertime = (short)(HourPeakOvertime.Value * 60 + MinutePeakOvertime.Value);
                // Keeps the cap below 24*60 = 1440 minutes, the same ceiling LoadData shows as
                // 23:59.
                if (_clsShiftCodeing.PeakOvertime >= 24 * 60)
                {
                    _clsShiftCodeing.PeakOvertime = 23 * 60 + 59;
                }
                // For Shenavar, the start is zeroed and H2/M2 are overwritten with the duration
                // controls. This runs after the exit-time rule above, which excluded Shenavar
                // anyway.
                if (RBShenavarShift.Checked)
                {
                    _clsShiftCodeing.TypeShift = TypeShiftEnumType.Shenavar;
                    _clsShiftCodeing.H1 = 0;
                    _clsShiftCodeing.H2 = short.Parse(HourShenavar.Value.ToString());
                    _clsShiftCodeing.M1 = 0;
                    _clsShiftCodeing.M2 = short.Parse(MinShenavar.Value.ToString());

                }
                else if (RBSurcease.Checked)
                {
                    _clsShiftCodeing.TypeShift = TypeShiftEnumType.Surcease;
                }
                else if (RBNormalShift.Checked)
                {
                    // A record loaded as Fixed, ShiftWork1-3 or another type with the normal radio
                    // checked is saved back as Normal.
                    _clsShiftCodeing.TypeShift = TypeShiftEnumType.Normal;
                }
                // Color.Name gives a known color's name, or an ARGB hex string for other colors. A
                // '#' is added when that name contains any digit: ARGB 255,255,128,0 gives
                // "ffff8000", stored as "#ffff8000".
                _clsShiftCodeing.ShiftColor = pnlColor.Style.BackColor1.Color.Name;
                if (_clsShiftCodeing.ShiftColor.Any(c => Char.IsDigit(c)))
                    _clsShiftCodeing.ShiftColor = "#" + _clsShiftCodeing.ShiftColor;
                _clsShiftCodeing.CalcVacationInLunch = ChkVacationInLunch.Checked;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Reached both through BtnAccept.Click and OK_Click, so the guard blocks it while the
        /// button is disabled or hidden.
        /// </summary>
        private async void AcceptEvent(object sender, EventArgs e)
        {
            if (BtnAccept.Enabled == false || BtnAccept.Visible == false) return;
            try
            {
                GetData();
                var dRes = TimeAttendance.ValidatorAttribute.Salary.DALNENORShift.ShiftCodeingCheckValidation.CheckValidation(ContextGuid, _clsShiftCodeing, true);
                // Yes or Ignore from the validator saves; the save result picks OK or Cancel
                // before closing. Cancel closes without saving. Any other answer leaves the form
                // open for more editing.
                if (dRes == DialogResult.Yes || dRes == DialogResult.Ignore)
                {
                    ResetControlChanged();
                    var c = await _clsShiftCodeing.SaveAsync();
                    DialogResult = c ? DialogResult.OK : DialogResult.Cancel;
                    Close();
                }
                else if (dRes == DialogResult.Cancel)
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

        private void btnHelpLunchTime_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("[تایم استراحت مدت زمانی است که پرسنل می توانند از زمان تعیین شده به مدت مشخص شده در قسمت تایم استراحت، به امورات شخصی از قبیل ناهار ]");
                sb.AppendLine("[نماز و یا استراحت بپردازند ]");
                sb.AppendLine();
                sb.AppendLine("[بدیهی است این مدت زمان در کارکرد شخص لحاظ نمی گردد]");
                sb.AppendLine("[به عبارتی در محاسبه کارکرد، اضافه کار، کسرکار و ... بی تاثیر است]");
                FrmHelpNextDay f = new FrmHelpNextDay(ContextGuid, sb.ToString(), "[توضیحات تایم استراحت]");
                f.ShowDialog();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        private void ChkJarime_CheckedChanged(object sender, EventArgs e)
        {
            JarimeV.Enabled = ChkJarime.Checked;
        }

        private void BtnJarimeInfo_Click(object sender, EventArgs e)
        {
            try
            {
                var info = "[در صورتیکه تیک گزینه محاسبه جریمه فعال باشد] \r\n";
                info += "[و شخصی بیش از مدت زمان مشخص شده در ورود تاخیر داشته باشد برای وی آن روز جریمه محسوب خواهد شد]\r\n ";
                info += "[و بر اساس مبلغ جریمه تعیین شده در قراردادش، به ازاء هر روز مبلغ ذکر شده از حقوق وی کسر خواهد گردید]";
                FrmHelpNextDay f = new FrmHelpNextDay(ContextGuid, info, "[محاسبه جریمه]");
                f.ShowDialog();
            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        private void btnHurryDelayPerform_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("[در حالت عادی کارکرد براساس زمان ورود و خروج واقعی محاسبه میشود]");
                sb.AppendLine("[و اگر این گزینه انتخاب شود تعجیل و تاخیر در کارکرد اعمال میشود]");
                sb.AppendLine("[فرض کنید شروع شیفت ساعت 7 باشد و تعجیل در ورود را 10 دقیقه تنظیم کرده باشید و شخص ساعت 06:52 تردد بزند]");
                sb.AppendLine("");
                sb.AppendLine("[حال اگر این گزینه فعال باشد کارکرد از ساعت 07:00 محاسبه میشود]");
                sb.AppendLine("[در غیر اینصورت از ساعت 06:52 محاسبه میشود]");
                sb.AppendLine("[دقت داشته باشید که این تنظیم فقط بر روی کارکرد اعمال می گردد]");
                FrmHelpNextDay f = new FrmHelpNextDay(ContextGuid, sb.ToString(), "[محاسبه کارکرد (تعجیل و تاخیر)]");
                f.ShowDialog();
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        /// <summary>
        /// Opens FrmHesabList and takes the first id of its semicolon-separated SelectedItems. An
        /// empty selection returns with nothing changed, and a non-numeric first entry makes
        /// int.Parse throw, which is logged by the inner catch.
        /// </summary>
        private async void BtnSelectMazaya_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnSelectMazaya.Enabled == false || BtnSelectMazaya.Visible == false) return;
                try
                {
                    FrmHesabList f = new FrmHesabList(ContextGuid, Font, 1, "") { WindowState = FormWindowState.Normal };
                    _changeToken?.Cancel();
                    _changeToken = new CancellationTokenSource();
                    var token = _changeToken.Token;
                    var dialogResult = f.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        string selectNumberRows = "";
                        selectNumberRows = f.SelectedItems;
                        if (selectNumberRows == "") return;
                        var arrnumberRows = selectNumberRows.Split(char.Parse(";"));
                        var II = int.Parse(arrnumberRows.FirstOrDefault());
                        await SetTashvighTypeAsync(II);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. Designer defaults that later code relies on: RBNormalShift
        /// checked, Shenavar and Surcease groups hidden, HlBL/MlBL and JarimeV disabled
        /// (JarimeV=30), ChkVacationInLunch checked. Combo items carry values 0-4 to match the
        /// index cast. Maxima are 23 for hours, 59 for minutes, 24 for HourShenavar, 1000 for
        /// Tajil/Takhir, 300 for JarimeV and 240 for txtLunchTime.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            panelEx1 = new PanelEx();
            BtnCancel = new ButtonX();
            BtnAccept = new ButtonX();
            groupPanel7 = new GroupPanel();
            PnlNextDay = new System.Windows.Forms.Panel();
            ChkAdamKasreKar = new CheckBoxX();
            LblTashvighType = new LabelX();
            BtnSelectMazaya = new ButtonX();
            labelX31 = new LabelX();
            ChkTashvighShift = new CheckBoxX();
            labelX30 = new LabelX();
            CmbTypeTaradodInShift = new ComboBoxEx();
            Normal = new ComboItem();
            ShiftWork1 = new ComboItem();
            ShiftWork2 = new ComboItem();
            ShiftWork3 = new ComboItem();
            NightWork = new ComboItem();
            labelX28 = new LabelX();
            ChkVacationInLunch = new CheckBoxX();
            btnHelpLunchTime = new ButtonX();
            labelX21 = new LabelX();
            labelX19 = new LabelX();
            txtLunchTime = new System.Windows.Forms.NumericUpDown();
            txtMinStartLunch = new System.Windows.Forms.NumericUpDown();
            txtHurStartLunch = new System.Windows.Forms.NumericUpDown();
            labelX20 = new LabelX();
            ChkCalcEnteghalInSrcDate = new CheckBoxX();
            ChbNextDay = new CheckBoxX();
            HlBLMaxTimeCanExit = new System.Windows.Forms.NumericUpDown();
            BtnHelp = new ButtonX();
            labelX17 = new LabelX();
            MlBLMaxTimeCanExit = new System.Windows.Forms.NumericUpDown();
            grpPanelPeakOvertime = new GroupPanel();
            MinutePeakOvertime = new System.Windows.Forms.NumericUpDown();
            HourPeakOvertime = new System.Windows.Forms.NumericUpDown();
            labelX18 = new LabelX();
            labelX26 = new LabelX();
            grpPanelNormal1 = new GroupPanel();
            labelX1 = new LabelX();
            labelX15 = new LabelX();
            Hour1 = new System.Windows.Forms.NumericUpDown();
            lblTajilV = new LabelX();
            lblTakhirV = new LabelX();
            Min1 = new System.Windows.Forms.NumericUpDown();
            timeVorod2 = new LabelX();
            TimeVorod1 = new LabelX();
            labelX7 = new LabelX();
            labelX3 = new LabelX();
            TakhirV = new System.Windows.Forms.NumericUpDown();
            labelX12 = new LabelX();
            TajilV = new System.Windows.Forms.NumericUpDown();
            labelX4 = new LabelX();
            grpPanelNormal2 = new GroupPanel();
            labelX5 = new LabelX();
            labelX10 = new LabelX();
            labelX9 = new LabelX();
            lblTakhirKh = new LabelX();
            TimeKhoroj2 = new LabelX();
            labelX16 = new LabelX();
            lblTajilKh = new LabelX();
            TakhirKh = new System.Windows.Forms.NumericUpDown();
            TajilKh = new System.Windows.Forms.NumericUpDown();
            TimeKhoroj1 = new LabelX();
            Min2 = new System.Windows.Forms.NumericUpDown();
            labelX2 = new LabelX();
            Hour2 = new System.Windows.Forms.NumericUpDown();
            labelX13 = new LabelX();
            PnlNormal1 = new System.Windows.Forms.Panel();
            btnHurryDelayPerform = new ButtonX();
            chbxHurryDelayPerform = new CheckBoxX();
            labelX27 = new LabelX();
            BtnJarimeInfo = new ButtonX();
            JarimeV = new System.Windows.Forms.NumericUpDown();
            ChkJarime = new CheckBoxX();
            groupPanel4 = new GroupPanel();
            RBSurcease = new System.Windows.Forms.RadioButton();
            RBNormalShift = new System.Windows.Forms.RadioButton();
            RBShenavarShift = new System.Windows.Forms.RadioButton();
            pnlColor = new PanelEx();
            labelX14 = new LabelX();
            labelX8 = new LabelX();
            grpPanelShenavar = new GroupPanel();
            MinShenavar = new System.Windows.Forms.NumericUpDown();
            HourShenavar = new System.Windows.Forms.NumericUpDown();
            labelX6 = new LabelX();
            TxtDesc = new TextBoxX();
            groupPanel5 = new GroupPanel();
            labelX11 = new LabelX();
            grpPanelSurcease = new GroupPanel();
            labelX29 = new LabelX();
            labelX25 = new LabelX();
            labelX24 = new LabelX();
            labelX23 = new LabelX();
            labelX22 = new LabelX();
            colorDialog1 = new System.Windows.Forms.ColorDialog();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            ChkCalcEK = new CheckBoxX();
            panelEx1.SuspendLayout();
            groupPanel7.SuspendLayout();
            PnlNextDay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)txtLunchTime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtMinStartLunch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtHurStartLunch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HlBLMaxTimeCanExit).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MlBLMaxTimeCanExit).BeginInit();
            grpPanelPeakOvertime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MinutePeakOvertime).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HourPeakOvertime).BeginInit();
            grpPanelNormal1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)Hour1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Min1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TakhirV).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TajilV).BeginInit();
            grpPanelNormal2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)TakhirKh).BeginInit();
            ((System.ComponentModel.ISupportInitialize)TajilKh).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Min2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)Hour2).BeginInit();
            PnlNormal1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)JarimeV).BeginInit();
            groupPanel4.SuspendLayout();
            grpPanelShenavar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MinShenavar).BeginInit();
            ((System.ComponentModel.ISupportInitialize)HourShenavar).BeginInit();
            groupPanel5.SuspendLayout();
            grpPanelSurcease.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(BtnCancel);
            panelEx1.Controls.Add(BtnAccept);
            panelEx1.Controls.Add(groupPanel7);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(574, 713);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            BtnCancel.DialogResult = DialogResult.Cancel;
            BtnCancel.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            BtnCancel.ImagePosition = eImagePosition.Right;
            BtnCancel.Location = new Point(15, 653);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.RightToLeft = RightToLeft.Yes;
            BtnCancel.Size = new Size(100, 34);
            BtnCancel.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnCancel.TabIndex = 2;
            BtnCancel.TabStop = false;
            BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            BtnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
            BtnAccept.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            BtnAccept.ImagePosition = eImagePosition.Right;
            BtnAccept.Location = new Point(121, 653);
            BtnAccept.Name = "BtnAccept";
            BtnAccept.RightToLeft = RightToLeft.Yes;
            BtnAccept.Size = new Size(95, 34);
            BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnAccept.TabIndex = 1;
            BtnAccept.Text = "[ثبت]  (F5)";
            BtnAccept.Click += AcceptEvent;
            // 
            // groupPanel7
            // 
            groupPanel7.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            groupPanel7.BackColor = Color.Transparent;
            groupPanel7.CanvasColor = SystemColors.Control;
            groupPanel7.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            groupPanel7.Controls.Add(ChkCalcEK);
            groupPanel7.Controls.Add(PnlNextDay);
            groupPanel7.Controls.Add(grpPanelNormal1);
            groupPanel7.Controls.Add(grpPanelNormal2);
            groupPanel7.Controls.Add(PnlNormal1);
            groupPanel7.Controls.Add(groupPanel4);
            groupPanel7.Controls.Add(pnlColor);
            groupPanel7.Controls.Add(labelX14);
            groupPanel7.Controls.Add(labelX8);
            groupPanel7.Controls.Add(grpPanelShenavar);
            groupPanel7.Controls.Add(TxtDesc);
            groupPanel7.Controls.Add(groupPanel5);
            groupPanel7.Controls.Add(grpPanelSurcease);
            groupPanel7.DisabledBackColor = Color.Empty;
            groupPanel7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            groupPanel7.Location = new Point(12, 12);
            groupPanel7.Name = "groupPanel7";
            groupPanel7.Size = new Size(550, 635);
            groupPanel7.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            groupPanel7.Style.BackColorGradientAngle = 90;
            groupPanel7.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            groupPanel7.Style.BorderBottom = eStyleBorderType.Solid;
            groupPanel7.Style.BorderBottomWidth = 3;
            groupPanel7.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            groupPanel7.Style.BorderLeft = eStyleBorderType.Solid;
            groupPanel7.Style.BorderLeftWidth = 3;
            groupPanel7.Style.BorderRight = eStyleBorderType.Solid;
            groupPanel7.Style.BorderRightWidth = 3;
            groupPanel7.Style.BorderTop = eStyleBorderType.Solid;
            groupPanel7.Style.BorderTopWidth = 3;
            groupPanel7.Style.CornerDiameter = 4;
            groupPanel7.Style.CornerType = eCornerType.Rounded;
            groupPanel7.Style.TextAlignment = eStyleTextAlignment.Center;
            groupPanel7.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            groupPanel7.Style.TextLineAlignment = eStyleTextAlignment.Near;
            groupPanel7.StyleMouseDown.CornerType = eCornerType.Square;
            groupPanel7.StyleMouseOver.CornerType = eCornerType.Square;
            groupPanel7.TabIndex = 0;
            // 
            // PnlNextDay
            // 
            PnlNextDay.Controls.Add(ChkAdamKasreKar);
            PnlNextDay.Controls.Add(LblTashvighType);
            PnlNextDay.Controls.Add(BtnSelectMazaya);
            PnlNextDay.Controls.Add(labelX31);
            PnlNextDay.Controls.Add(ChkTashvighShift);
            PnlNextDay.Controls.Add(labelX30);
            PnlNextDay.Controls.Add(CmbTypeTaradodInShift);
            PnlNextDay.Controls.Add(labelX28);
            PnlNextDay.Controls.Add(ChkVacationInLunch);
            PnlNextDay.Controls.Add(btnHelpLunchTime);
            PnlNextDay.Controls.Add(labelX21);
            PnlNextDay.Controls.Add(labelX19);
            PnlNextDay.Controls.Add(txtLunchTime);
            PnlNextDay.Controls.Add(txtMinStartLunch);
            PnlNextDay.Controls.Add(txtHurStartLunch);
            PnlNextDay.Controls.Add(labelX20);
            PnlNextDay.Controls.Add(ChkCalcEnteghalInSrcDate);
            PnlNextDay.Controls.Add(ChbNextDay);
            PnlNextDay.Controls.Add(HlBLMaxTimeCanExit);
            PnlNextDay.Controls.Add(BtnHelp);
            PnlNextDay.Controls.Add(labelX17);
            PnlNextDay.Controls.Add(MlBLMaxTimeCanExit);
            PnlNextDay.Controls.Add(grpPanelPeakOvertime);
            PnlNextDay.Controls.Add(labelX26);
            PnlNextDay.Location = new Point(4, 269);
            PnlNextDay.Name = "PnlNextDay";
            PnlNextDay.Size = new Size(536, 190);
            PnlNextDay.TabIndex = 25;
            // 
            // ChkAdamKasreKar
            // 
            ChkAdamKasreKar.BackgroundStyle.CornerType = eCornerType.Square;
            ChkAdamKasreKar.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            ChkAdamKasreKar.Location = new Point(9, 140);
            ChkAdamKasreKar.Name = "ChkAdamKasreKar";
            ChkAdamKasreKar.Size = new Size(194, 21);
            ChkAdamKasreKar.Style = eDotNetBarStyle.StyleManagerControlled;
            ChkAdamKasreKar.TabIndex = 40;
            ChkAdamKasreKar.Text = "نداشتن کسرکار شیفت قبل";
            // 
            // LblTashvighType
            // 
            LblTashvighType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblTashvighType.BackgroundStyle.CornerType = eCornerType.Square;
            LblTashvighType.Location = new Point(44, 119);
            LblTashvighType.Name = "LblTashvighType";
            LblTashvighType.Size = new Size(107, 21);
            LblTashvighType.TabIndex = 39;
            LblTashvighType.Text = "انتخاب نوع تشویقی";
            LblTashvighType.TextAlignment = StringAlignment.Far;
            // 
            // BtnSelectMazaya
            // 
            BtnSelectMazaya.AccessibleRole = AccessibleRole.PushButton;
            BtnSelectMazaya.Font = new Font("Tahoma", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            BtnSelectMazaya.Location = new Point(6, 119);
            BtnSelectMazaya.Name = "BtnSelectMazaya";
            BtnSelectMazaya.Size = new Size(20, 21);
            BtnSelectMazaya.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnSelectMazaya.TabIndex = 38;
            BtnSelectMazaya.TabStop = false;
            BtnSelectMazaya.Text = "...";
            BtnSelectMazaya.TextColor = Color.Red;
            BtnSelectMazaya.Click += BtnSelectMazaya_Click;
            // 
            // labelX31
            // 
            labelX31.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX31.BackgroundStyle.CornerType = eCornerType.Square;
            labelX31.Location = new Point(153, 119);
            labelX31.Name = "labelX31";
            labelX31.Size = new Size(75, 21);
            labelX31.TabIndex = 37;
            labelX31.Text = "نوع تشویق:";
            labelX31.TextAlignment = StringAlignment.Far;
            // 
            // ChkTashvighShift
            // 
            ChkTashvighShift.BackgroundStyle.CornerType = eCornerType.Square;
            ChkTashvighShift.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            ChkTashvighShift.Location = new Point(11, 97);
            ChkTashvighShift.Name = "ChkTashvighShift";
            ChkTashvighShift.Size = new Size(220, 28);
            ChkTashvighShift.Style = eDotNetBarStyle.StyleManagerControlled;
            ChkTashvighShift.TabIndex = 36;
            ChkTashvighShift.Text = "مشوق حضور در شیفت";
            // 
            // labelX30
            // 
            labelX30.BackgroundStyle.CornerType = eCornerType.Square;
            labelX30.Location = new Point(202, 163);
            labelX30.Name = "labelX30";
            labelX30.Size = new Size(90, 21);
            labelX30.TabIndex = 35;
            labelX30.Text = "نوع تردد شیفت:";
            labelX30.TextAlignment = StringAlignment.Far;
            // 
            // CmbTypeTaradodInShift
            // 
            CmbTypeTaradodInShift.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            CmbTypeTaradodInShift.DisplayMember = "Name";
            CmbTypeTaradodInShift.DrawMode = DrawMode.OwnerDrawFixed;
            CmbTypeTaradodInShift.DropDownStyle = ComboBoxStyle.DropDownList;
            CmbTypeTaradodInShift.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            CmbTypeTaradodInShift.FormattingEnabled = true;
            CmbTypeTaradodInShift.ItemHeight = 17;
            CmbTypeTaradodInShift.Items.AddRange(new object[] { Normal, ShiftWork1, ShiftWork2, ShiftWork3, NightWork });
            CmbTypeTaradodInShift.Location = new Point(6, 163);
            CmbTypeTaradodInShift.Name = "CmbTypeTaradodInShift";
            CmbTypeTaradodInShift.Size = new Size(191, 23);
            CmbTypeTaradodInShift.Style = eDotNetBarStyle.StyleManagerControlled;
            CmbTypeTaradodInShift.TabIndex = 34;
            CmbTypeTaradodInShift.ValueMember = "Id";
            // 
            // Normal
            // 
            Normal.Text = "عادی";
            Normal.Value = "0";
            // 
            // ShiftWork1
            // 
            ShiftWork1.Text = "نوبت کاری1";
            ShiftWork1.Value = "1";
            // 
            // ShiftWork2
            // 
            ShiftWork2.Text = "نوبت کاری2";
            ShiftWork2.Value = "2";
            // 
            // ShiftWork3
            // 
            ShiftWork3.Text = "نوبت کاری3";
            ShiftWork3.Value = "3";
            // 
            // NightWork
            // 
            NightWork.Text = "شبکاری";
            NightWork.Value = "4";
            // 
            // labelX28
            // 
            labelX28.BackgroundStyle.CornerType = eCornerType.Square;
            labelX28.Location = new Point(75, 5);
            labelX28.Name = "labelX28";
            labelX28.Size = new Size(91, 21);
            labelX28.TabIndex = 32;
            labelX28.Text = "[دقیقه می باشد]";
            // 
            // ChkVacationInLunch
            // 
            ChkVacationInLunch.BackgroundStyle.CornerType = eCornerType.Square;
            ChkVacationInLunch.Checked = true;
            ChkVacationInLunch.CheckState = CheckState.Checked;
            ChkVacationInLunch.CheckValue = "Y";
            ChkVacationInLunch.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            ChkVacationInLunch.Location = new Point(28, 32);
            ChkVacationInLunch.Name = "ChkVacationInLunch";
            ChkVacationInLunch.Size = new Size(502, 21);
            ChkVacationInLunch.Style = eDotNetBarStyle.StyleManagerControlled;
            ChkVacationInLunch.TabIndex = 31;
            ChkVacationInLunch.Text = "[بازه استراحت بین مرخصی/ماموریت جزء مرخصی/ماموریت محاسبه گردد]";
            // 
            // btnHelpLunchTime
            // 
            btnHelpLunchTime.AccessibleRole = AccessibleRole.PushButton;
            btnHelpLunchTime.Font = new Font("Tahoma", 15F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            btnHelpLunchTime.Location = new Point(3, 5);
            btnHelpLunchTime.Name = "btnHelpLunchTime";
            btnHelpLunchTime.Size = new Size(20, 21);
            btnHelpLunchTime.Style = eDotNetBarStyle.StyleManagerControlled;
            btnHelpLunchTime.TabIndex = 30;
            btnHelpLunchTime.TabStop = false;
            btnHelpLunchTime.Text = "?";
            btnHelpLunchTime.TextColor = Color.Red;
            btnHelpLunchTime.Click += btnHelpLunchTime_Click;
            // 
            // labelX21
            // 
            labelX21.BackgroundStyle.CornerType = eCornerType.Square;
            labelX21.Location = new Point(359, 5);
            labelX21.Name = "labelX21";
            labelX21.Size = new Size(171, 21);
            labelX21.TabIndex = 26;
            labelX21.Text = "[شروع بازه استراحت از ساعت ]";
            labelX21.TextAlignment = StringAlignment.Far;
            // 
            // labelX19
            // 
            labelX19.BackgroundStyle.CornerType = eCornerType.Square;
            labelX19.Location = new Point(221, 5);
            labelX19.Name = "labelX19";
            labelX19.Size = new Size(50, 21);
            labelX19.TabIndex = 24;
            labelX19.Text = "[به مدت]";
            labelX19.TextAlignment = StringAlignment.Far;
            // 
            // txtLunchTime
            // 
            txtLunchTime.Location = new Point(169, 5);
            txtLunchTime.Maximum = new decimal(new int[] { 240, 0, 0, 0 });
            txtLunchTime.Name = "txtLunchTime";
            txtLunchTime.Size = new Size(44, 21);
            txtLunchTime.TabIndex = 25;
            txtLunchTime.TextAlign = HorizontalAlignment.Center;
            // 
            // txtMinStartLunch
            // 
            txtMinStartLunch.Location = new Point(320, 5);
            txtMinStartLunch.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            txtMinStartLunch.Name = "txtMinStartLunch";
            txtMinStartLunch.Size = new Size(33, 21);
            txtMinStartLunch.TabIndex = 27;
            txtMinStartLunch.TextAlign = HorizontalAlignment.Center;
            // 
            // txtHurStartLunch
            // 
            txtHurStartLunch.Location = new Point(278, 5);
            txtHurStartLunch.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            txtHurStartLunch.Name = "txtHurStartLunch";
            txtHurStartLunch.Size = new Size(33, 21);
            txtHurStartLunch.TabIndex = 29;
            txtHurStartLunch.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX20
            // 
            labelX20.BackgroundStyle.CornerType = eCornerType.Square;
            labelX20.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX20.Location = new Point(310, 5);
            labelX20.Name = "labelX20";
            labelX20.Size = new Size(10, 21);
            labelX20.TabIndex = 28;
            labelX20.Text = ":";
            labelX20.TextAlignment = StringAlignment.Center;
            // 
            // ChkCalcEnteghalInSrcDate
            // 
            ChkCalcEnteghalInSrcDate.BackgroundStyle.CornerType = eCornerType.Square;
            ChkCalcEnteghalInSrcDate.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            ChkCalcEnteghalInSrcDate.Location = new Point(310, 97);
            ChkCalcEnteghalInSrcDate.Name = "ChkCalcEnteghalInSrcDate";
            ChkCalcEnteghalInSrcDate.Size = new Size(220, 28);
            ChkCalcEnteghalInSrcDate.Style = eDotNetBarStyle.StyleManagerControlled;
            ChkCalcEnteghalInSrcDate.TabIndex = 23;
            ChkCalcEnteghalInSrcDate.Text = "[محاسبه تردد انتقال یافته در روز مبدا]";
            // 
            // ChbNextDay
            // 
            ChbNextDay.BackgroundStyle.CornerType = eCornerType.Square;
            ChbNextDay.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            ChbNextDay.Location = new Point(168, 63);
            ChbNextDay.Name = "ChbNextDay";
            ChbNextDay.Size = new Size(362, 28);
            ChbNextDay.Style = eDotNetBarStyle.StyleManagerControlled;
            ChbNextDay.TabIndex = 8;
            ChbNextDay.Text = "[انتقال به روز بعد اعمال شود در صورتیکه تردد روز بعد قبل از ساعت ]";
            ChbNextDay.CheckedChanged += ChbNextDay_CheckedChanged;
            // 
            // HlBLMaxTimeCanExit
            // 
            HlBLMaxTimeCanExit.Enabled = false;
            HlBLMaxTimeCanExit.Location = new Point(86, 67);
            HlBLMaxTimeCanExit.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            HlBLMaxTimeCanExit.Name = "HlBLMaxTimeCanExit";
            HlBLMaxTimeCanExit.Size = new Size(33, 21);
            HlBLMaxTimeCanExit.TabIndex = 3;
            HlBLMaxTimeCanExit.TextAlign = HorizontalAlignment.Center;
            // 
            // BtnHelp
            // 
            BtnHelp.AccessibleRole = AccessibleRole.PushButton;
            BtnHelp.Font = new Font("Tahoma", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            BtnHelp.Location = new Point(3, 67);
            BtnHelp.Name = "BtnHelp";
            BtnHelp.Size = new Size(20, 21);
            BtnHelp.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnHelp.TabIndex = 5;
            BtnHelp.TabStop = false;
            BtnHelp.Text = "?";
            BtnHelp.TextColor = Color.Red;
            BtnHelp.Click += BtnHelp_Click;
            // 
            // labelX17
            // 
            labelX17.BackgroundStyle.CornerType = eCornerType.Square;
            labelX17.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX17.Location = new Point(120, 67);
            labelX17.Name = "labelX17";
            labelX17.Size = new Size(9, 21);
            labelX17.TabIndex = 2;
            labelX17.Text = ":";
            labelX17.TextAlignment = StringAlignment.Center;
            // 
            // MlBLMaxTimeCanExit
            // 
            MlBLMaxTimeCanExit.Enabled = false;
            MlBLMaxTimeCanExit.Location = new Point(128, 67);
            MlBLMaxTimeCanExit.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            MlBLMaxTimeCanExit.Name = "MlBLMaxTimeCanExit";
            MlBLMaxTimeCanExit.Size = new Size(34, 21);
            MlBLMaxTimeCanExit.TabIndex = 1;
            MlBLMaxTimeCanExit.TextAlign = HorizontalAlignment.Center;
            // 
            // grpPanelPeakOvertime
            // 
            grpPanelPeakOvertime.CanvasColor = SystemColors.Control;
            grpPanelPeakOvertime.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            grpPanelPeakOvertime.Controls.Add(MinutePeakOvertime);
            grpPanelPeakOvertime.Controls.Add(HourPeakOvertime);
            grpPanelPeakOvertime.Controls.Add(labelX18);
            grpPanelPeakOvertime.DisabledBackColor = Color.Empty;
            grpPanelPeakOvertime.Location = new Point(318, 132);
            grpPanelPeakOvertime.Name = "grpPanelPeakOvertime";
            grpPanelPeakOvertime.Size = new Size(212, 54);
            grpPanelPeakOvertime.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            grpPanelPeakOvertime.Style.BackColorGradientAngle = 90;
            grpPanelPeakOvertime.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            grpPanelPeakOvertime.Style.BorderBottom = eStyleBorderType.Solid;
            grpPanelPeakOvertime.Style.BorderBottomWidth = 1;
            grpPanelPeakOvertime.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            grpPanelPeakOvertime.Style.BorderLeft = eStyleBorderType.Solid;
            grpPanelPeakOvertime.Style.BorderLeftWidth = 1;
            grpPanelPeakOvertime.Style.BorderRight = eStyleBorderType.Solid;
            grpPanelPeakOvertime.Style.BorderRightWidth = 1;
            grpPanelPeakOvertime.Style.BorderTop = eStyleBorderType.Solid;
            grpPanelPeakOvertime.Style.BorderTopWidth = 1;
            grpPanelPeakOvertime.Style.CornerDiameter = 4;
            grpPanelPeakOvertime.Style.CornerType = eCornerType.Rounded;
            grpPanelPeakOvertime.Style.TextAlignment = eStyleTextAlignment.Center;
            grpPanelPeakOvertime.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            grpPanelPeakOvertime.Style.TextLineAlignment = eStyleTextAlignment.Near;
            grpPanelPeakOvertime.StyleMouseDown.CornerType = eCornerType.Square;
            grpPanelPeakOvertime.StyleMouseOver.CornerType = eCornerType.Square;
            grpPanelPeakOvertime.TabIndex = 4;
            grpPanelPeakOvertime.Text = "[سقف اضافه کاری پایان شیفت تا ساعت]";
            // 
            // MinutePeakOvertime
            // 
            MinutePeakOvertime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MinutePeakOvertime.Location = new Point(128, 3);
            MinutePeakOvertime.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            MinutePeakOvertime.Name = "MinutePeakOvertime";
            MinutePeakOvertime.Size = new Size(71, 21);
            MinutePeakOvertime.TabIndex = 0;
            MinutePeakOvertime.TextAlign = HorizontalAlignment.Center;
            // 
            // HourPeakOvertime
            // 
            HourPeakOvertime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            HourPeakOvertime.Location = new Point(34, 3);
            HourPeakOvertime.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            HourPeakOvertime.Name = "HourPeakOvertime";
            HourPeakOvertime.Size = new Size(71, 21);
            HourPeakOvertime.TabIndex = 2;
            HourPeakOvertime.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX18
            // 
            labelX18.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX18.BackgroundStyle.CornerType = eCornerType.Square;
            labelX18.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX18.Location = new Point(111, 3);
            labelX18.Name = "labelX18";
            labelX18.Size = new Size(21, 21);
            labelX18.TabIndex = 1;
            labelX18.Text = ":";
            labelX18.TextAlignment = StringAlignment.Center;
            // 
            // labelX26
            // 
            labelX26.BackgroundStyle.CornerType = eCornerType.Square;
            labelX26.Location = new Point(28, 68);
            labelX26.Name = "labelX26";
            labelX26.Size = new Size(52, 18);
            labelX26.TabIndex = 22;
            labelX26.Text = "[باشد]";
            // 
            // grpPanelNormal1
            // 
            grpPanelNormal1.CanvasColor = SystemColors.Control;
            grpPanelNormal1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            grpPanelNormal1.Controls.Add(labelX1);
            grpPanelNormal1.Controls.Add(labelX15);
            grpPanelNormal1.Controls.Add(Hour1);
            grpPanelNormal1.Controls.Add(lblTajilV);
            grpPanelNormal1.Controls.Add(lblTakhirV);
            grpPanelNormal1.Controls.Add(Min1);
            grpPanelNormal1.Controls.Add(timeVorod2);
            grpPanelNormal1.Controls.Add(TimeVorod1);
            grpPanelNormal1.Controls.Add(labelX7);
            grpPanelNormal1.Controls.Add(labelX3);
            grpPanelNormal1.Controls.Add(TakhirV);
            grpPanelNormal1.Controls.Add(labelX12);
            grpPanelNormal1.Controls.Add(TajilV);
            grpPanelNormal1.Controls.Add(labelX4);
            grpPanelNormal1.DisabledBackColor = Color.Empty;
            grpPanelNormal1.Location = new Point(274, 62);
            grpPanelNormal1.Name = "grpPanelNormal1";
            grpPanelNormal1.Size = new Size(266, 131);
            grpPanelNormal1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            grpPanelNormal1.Style.BackColorGradientAngle = 90;
            grpPanelNormal1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            grpPanelNormal1.Style.BorderBottom = eStyleBorderType.Solid;
            grpPanelNormal1.Style.BorderBottomWidth = 1;
            grpPanelNormal1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            grpPanelNormal1.Style.BorderLeft = eStyleBorderType.Solid;
            grpPanelNormal1.Style.BorderLeftWidth = 1;
            grpPanelNormal1.Style.BorderRight = eStyleBorderType.Solid;
            grpPanelNormal1.Style.BorderRightWidth = 1;
            grpPanelNormal1.Style.BorderTop = eStyleBorderType.Solid;
            grpPanelNormal1.Style.BorderTopWidth = 1;
            grpPanelNormal1.Style.CornerDiameter = 4;
            grpPanelNormal1.Style.CornerType = eCornerType.Rounded;
            grpPanelNormal1.Style.TextAlignment = eStyleTextAlignment.Center;
            grpPanelNormal1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            grpPanelNormal1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            grpPanelNormal1.StyleMouseDown.CornerType = eCornerType.Square;
            grpPanelNormal1.StyleMouseOver.CornerType = eCornerType.Square;
            grpPanelNormal1.TabIndex = 1;
            grpPanelNormal1.Text = "[ساعت شروع]";
            // 
            // labelX1
            // 
            labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX1.Location = new Point(132, 84);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(10, 21);
            labelX1.TabIndex = 13;
            labelX1.Text = ":";
            labelX1.TextAlignment = StringAlignment.Center;
            // 
            // labelX15
            // 
            labelX15.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX15.BackgroundStyle.CornerType = eCornerType.Square;
            labelX15.ForeColor = SystemColors.ControlText;
            labelX15.Location = new Point(56, 84);
            labelX15.Name = "labelX15";
            labelX15.Size = new Size(15, 23);
            labelX15.TabIndex = 11;
            labelX15.Text = "[تا] :";
            labelX15.TextAlignment = StringAlignment.Far;
            // 
            // Hour1
            // 
            Hour1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Hour1.Location = new Point(55, 3);
            Hour1.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            Hour1.Name = "Hour1";
            Hour1.Size = new Size(71, 21);
            Hour1.TabIndex = 2;
            Hour1.TextAlign = HorizontalAlignment.Center;
            Hour1.ValueChanged += Hour1_ValueChanged;
            // 
            // lblTajilV
            // 
            lblTajilV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTajilV.BackgroundStyle.CornerType = eCornerType.Square;
            lblTajilV.Location = new Point(148, 57);
            lblTajilV.Name = "lblTajilV";
            lblTajilV.Size = new Size(100, 21);
            lblTajilV.TabIndex = 6;
            lblTajilV.Text = "[تعجیل در ورود ]";
            lblTajilV.TextAlignment = StringAlignment.Far;
            // 
            // lblTakhirV
            // 
            lblTakhirV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTakhirV.BackgroundStyle.CornerType = eCornerType.Square;
            lblTakhirV.Location = new Point(148, 30);
            lblTakhirV.Name = "lblTakhirV";
            lblTakhirV.Size = new Size(97, 21);
            lblTakhirV.TabIndex = 3;
            lblTakhirV.Text = " [تاخیر در ورود]";
            lblTakhirV.TextAlignment = StringAlignment.Far;
            // 
            // Min1
            // 
            Min1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Min1.Location = new Point(150, 3);
            Min1.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            Min1.Name = "Min1";
            Min1.Size = new Size(71, 21);
            Min1.TabIndex = 0;
            Min1.TextAlign = HorizontalAlignment.Center;
            Min1.ValueChanged += Hour1_ValueChanged;
            // 
            // timeVorod2
            // 
            timeVorod2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            timeVorod2.BackgroundStyle.CornerType = eCornerType.Square;
            timeVorod2.ForeColor = Color.DarkRed;
            timeVorod2.Location = new Point(-34, 84);
            timeVorod2.Name = "timeVorod2";
            timeVorod2.Size = new Size(65, 23);
            timeVorod2.TabIndex = 12;
            timeVorod2.Text = "------";
            // 
            // TimeVorod1
            // 
            TimeVorod1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TimeVorod1.BackgroundStyle.CornerType = eCornerType.Square;
            TimeVorod1.ForeColor = Color.DarkRed;
            TimeVorod1.Location = new Point(55, 84);
            TimeVorod1.Name = "TimeVorod1";
            TimeVorod1.Size = new Size(68, 23);
            TimeVorod1.TabIndex = 10;
            TimeVorod1.Text = "-----";
            // 
            // labelX7
            // 
            labelX7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX7.BackgroundStyle.CornerType = eCornerType.Square;
            labelX7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX7.Location = new Point(132, 3);
            labelX7.Name = "labelX7";
            labelX7.Size = new Size(10, 21);
            labelX7.TabIndex = 1;
            labelX7.Text = ":";
            labelX7.TextAlignment = StringAlignment.Center;
            // 
            // labelX3
            // 
            labelX3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX3.BackgroundStyle.CornerType = eCornerType.Square;
            labelX3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX3.Location = new Point(132, 57);
            labelX3.Name = "labelX3";
            labelX3.Size = new Size(10, 21);
            labelX3.TabIndex = 7;
            labelX3.Text = ":";
            labelX3.TextAlignment = StringAlignment.Center;
            // 
            // TakhirV
            // 
            TakhirV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TakhirV.Location = new Point(55, 30);
            TakhirV.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            TakhirV.Name = "TakhirV";
            TakhirV.Size = new Size(71, 21);
            TakhirV.TabIndex = 5;
            TakhirV.TextAlign = HorizontalAlignment.Center;
            TakhirV.ValueChanged += Hour1_ValueChanged;
            // 
            // labelX12
            // 
            labelX12.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX12.BackgroundStyle.CornerType = eCornerType.Square;
            labelX12.ForeColor = SystemColors.ControlText;
            labelX12.Location = new Point(148, 84);
            labelX12.Name = "labelX12";
            labelX12.Size = new Size(86, 23);
            labelX12.TabIndex = 9;
            labelX12.Text = "[بازه ورود از]";
            labelX12.TextAlignment = StringAlignment.Far;
            // 
            // TajilV
            // 
            TajilV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TajilV.Location = new Point(55, 57);
            TajilV.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            TajilV.Name = "TajilV";
            TajilV.Size = new Size(71, 21);
            TajilV.TabIndex = 8;
            TajilV.TextAlign = HorizontalAlignment.Center;
            TajilV.ValueChanged += Hour1_ValueChanged;
            // 
            // labelX4
            // 
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX4.BackgroundStyle.CornerType = eCornerType.Square;
            labelX4.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX4.Location = new Point(132, 30);
            labelX4.Name = "labelX4";
            labelX4.Size = new Size(10, 21);
            labelX4.TabIndex = 4;
            labelX4.Text = ":";
            labelX4.TextAlignment = StringAlignment.Center;
            // 
            // grpPanelNormal2
            // 
            grpPanelNormal2.CanvasColor = SystemColors.Control;
            grpPanelNormal2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            grpPanelNormal2.Controls.Add(labelX5);
            grpPanelNormal2.Controls.Add(labelX10);
            grpPanelNormal2.Controls.Add(labelX9);
            grpPanelNormal2.Controls.Add(lblTakhirKh);
            grpPanelNormal2.Controls.Add(TimeKhoroj2);
            grpPanelNormal2.Controls.Add(labelX16);
            grpPanelNormal2.Controls.Add(lblTajilKh);
            grpPanelNormal2.Controls.Add(TakhirKh);
            grpPanelNormal2.Controls.Add(TajilKh);
            grpPanelNormal2.Controls.Add(TimeKhoroj1);
            grpPanelNormal2.Controls.Add(Min2);
            grpPanelNormal2.Controls.Add(labelX2);
            grpPanelNormal2.Controls.Add(Hour2);
            grpPanelNormal2.Controls.Add(labelX13);
            grpPanelNormal2.DisabledBackColor = Color.Empty;
            grpPanelNormal2.Location = new Point(4, 62);
            grpPanelNormal2.Name = "grpPanelNormal2";
            grpPanelNormal2.Size = new Size(264, 131);
            grpPanelNormal2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            grpPanelNormal2.Style.BackColorGradientAngle = 90;
            grpPanelNormal2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            grpPanelNormal2.Style.BorderBottom = eStyleBorderType.Solid;
            grpPanelNormal2.Style.BorderBottomWidth = 1;
            grpPanelNormal2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            grpPanelNormal2.Style.BorderLeft = eStyleBorderType.Solid;
            grpPanelNormal2.Style.BorderLeftWidth = 1;
            grpPanelNormal2.Style.BorderRight = eStyleBorderType.Solid;
            grpPanelNormal2.Style.BorderRightWidth = 1;
            grpPanelNormal2.Style.BorderTop = eStyleBorderType.Solid;
            grpPanelNormal2.Style.BorderTopWidth = 1;
            grpPanelNormal2.Style.CornerDiameter = 4;
            grpPanelNormal2.Style.CornerType = eCornerType.Rounded;
            grpPanelNormal2.Style.TextAlignment = eStyleTextAlignment.Center;
            grpPanelNormal2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            grpPanelNormal2.Style.TextLineAlignment = eStyleTextAlignment.Near;
            grpPanelNormal2.StyleMouseDown.CornerType = eCornerType.Square;
            grpPanelNormal2.StyleMouseOver.CornerType = eCornerType.Square;
            grpPanelNormal2.TabIndex = 2;
            grpPanelNormal2.Text = "[ساعت پایان]";
            // 
            // labelX5
            // 
            labelX5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX5.BackgroundStyle.CornerType = eCornerType.Square;
            labelX5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX5.Location = new Point(135, 30);
            labelX5.Name = "labelX5";
            labelX5.Size = new Size(12, 21);
            labelX5.TabIndex = 4;
            labelX5.Text = ":";
            labelX5.TextAlignment = StringAlignment.Center;
            // 
            // labelX10
            // 
            labelX10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX10.BackgroundStyle.CornerType = eCornerType.Square;
            labelX10.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX10.Location = new Point(135, 84);
            labelX10.Name = "labelX10";
            labelX10.Size = new Size(12, 21);
            labelX10.TabIndex = 7;
            labelX10.Text = ":";
            labelX10.TextAlignment = StringAlignment.Center;
            // 
            // labelX9
            // 
            labelX9.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX9.BackgroundStyle.CornerType = eCornerType.Square;
            labelX9.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX9.Location = new Point(135, 57);
            labelX9.Name = "labelX9";
            labelX9.Size = new Size(12, 21);
            labelX9.TabIndex = 7;
            labelX9.Text = ":";
            labelX9.TextAlignment = StringAlignment.Center;
            // 
            // lblTakhirKh
            // 
            lblTakhirKh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTakhirKh.BackgroundStyle.CornerType = eCornerType.Square;
            lblTakhirKh.Location = new Point(152, 30);
            lblTakhirKh.Name = "lblTakhirKh";
            lblTakhirKh.Size = new Size(96, 21);
            lblTakhirKh.TabIndex = 3;
            lblTakhirKh.Text = "[تاخیر در خروج ]";
            lblTakhirKh.TextAlignment = StringAlignment.Far;
            // 
            // TimeKhoroj2
            // 
            TimeKhoroj2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TimeKhoroj2.BackgroundStyle.CornerType = eCornerType.Square;
            TimeKhoroj2.ForeColor = Color.DarkRed;
            TimeKhoroj2.Location = new Point(-6, 84);
            TimeKhoroj2.Name = "TimeKhoroj2";
            TimeKhoroj2.Size = new Size(52, 21);
            TimeKhoroj2.TabIndex = 12;
            TimeKhoroj2.Text = "-------";
            // 
            // labelX16
            // 
            labelX16.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX16.BackgroundStyle.CornerType = eCornerType.Square;
            labelX16.ForeColor = SystemColors.ControlText;
            labelX16.Location = new Point(68, 84);
            labelX16.Name = "labelX16";
            labelX16.Size = new Size(15, 21);
            labelX16.TabIndex = 11;
            labelX16.Text = "[تا] :";
            labelX16.TextAlignment = StringAlignment.Far;
            // 
            // lblTajilKh
            // 
            lblTajilKh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTajilKh.BackgroundStyle.CornerType = eCornerType.Square;
            lblTajilKh.Location = new Point(152, 57);
            lblTajilKh.Name = "lblTajilKh";
            lblTajilKh.Size = new Size(96, 21);
            lblTajilKh.TabIndex = 6;
            lblTajilKh.Text = "[تعجیل درخروج]";
            lblTajilKh.TextAlignment = StringAlignment.Far;
            // 
            // TakhirKh
            // 
            TakhirKh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TakhirKh.Location = new Point(59, 30);
            TakhirKh.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            TakhirKh.Name = "TakhirKh";
            TakhirKh.Size = new Size(71, 21);
            TakhirKh.TabIndex = 5;
            TakhirKh.TextAlign = HorizontalAlignment.Center;
            TakhirKh.ValueChanged += Hour1_ValueChanged;
            // 
            // TajilKh
            // 
            TajilKh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TajilKh.Location = new Point(59, 57);
            TajilKh.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            TajilKh.Name = "TajilKh";
            TajilKh.Size = new Size(71, 21);
            TajilKh.TabIndex = 8;
            TajilKh.TextAlign = HorizontalAlignment.Center;
            TajilKh.ValueChanged += Hour1_ValueChanged;
            // 
            // TimeKhoroj1
            // 
            TimeKhoroj1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TimeKhoroj1.BackgroundStyle.CornerType = eCornerType.Square;
            TimeKhoroj1.ForeColor = Color.DarkRed;
            TimeKhoroj1.Location = new Point(74, 84);
            TimeKhoroj1.Name = "TimeKhoroj1";
            TimeKhoroj1.Size = new Size(56, 21);
            TimeKhoroj1.TabIndex = 10;
            TimeKhoroj1.Text = "------";
            // 
            // Min2
            // 
            Min2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Min2.Location = new Point(152, 3);
            Min2.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            Min2.Name = "Min2";
            Min2.Size = new Size(71, 21);
            Min2.TabIndex = 0;
            Min2.TextAlign = HorizontalAlignment.Center;
            Min2.ValueChanged += Hour1_ValueChanged;
            // 
            // labelX2
            // 
            labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            labelX2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX2.Location = new Point(135, 3);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(12, 21);
            labelX2.TabIndex = 1;
            labelX2.Text = ":";
            labelX2.TextAlignment = StringAlignment.Center;
            // 
            // Hour2
            // 
            Hour2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Hour2.Location = new Point(59, 3);
            Hour2.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            Hour2.Name = "Hour2";
            Hour2.Size = new Size(71, 21);
            Hour2.TabIndex = 2;
            Hour2.TextAlign = HorizontalAlignment.Center;
            Hour2.ValueChanged += Hour1_ValueChanged;
            // 
            // labelX13
            // 
            labelX13.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX13.BackgroundStyle.CornerType = eCornerType.Square;
            labelX13.ForeColor = SystemColors.ControlText;
            labelX13.Location = new Point(152, 84);
            labelX13.Name = "labelX13";
            labelX13.Size = new Size(96, 21);
            labelX13.TabIndex = 9;
            labelX13.Text = "[بازه خروج از]";
            labelX13.TextAlignment = StringAlignment.Far;
            // 
            // PnlNormal1
            // 
            PnlNormal1.Controls.Add(btnHurryDelayPerform);
            PnlNormal1.Controls.Add(chbxHurryDelayPerform);
            PnlNormal1.Controls.Add(labelX27);
            PnlNormal1.Controls.Add(BtnJarimeInfo);
            PnlNormal1.Controls.Add(JarimeV);
            PnlNormal1.Controls.Add(ChkJarime);
            PnlNormal1.Location = new Point(4, 200);
            PnlNormal1.Name = "PnlNormal1";
            PnlNormal1.Size = new Size(536, 63);
            PnlNormal1.TabIndex = 20;
            // 
            // btnHurryDelayPerform
            // 
            btnHurryDelayPerform.AccessibleRole = AccessibleRole.PushButton;
            btnHurryDelayPerform.Font = new Font("Tahoma", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            btnHurryDelayPerform.Location = new Point(3, 30);
            btnHurryDelayPerform.Name = "btnHurryDelayPerform";
            btnHurryDelayPerform.Size = new Size(20, 21);
            btnHurryDelayPerform.Style = eDotNetBarStyle.StyleManagerControlled;
            btnHurryDelayPerform.TabIndex = 23;
            btnHurryDelayPerform.TabStop = false;
            btnHurryDelayPerform.Text = "?";
            btnHurryDelayPerform.TextColor = Color.Red;
            btnHurryDelayPerform.Click += btnHurryDelayPerform_Click;
            // 
            // chbxHurryDelayPerform
            // 
            chbxHurryDelayPerform.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chbxHurryDelayPerform.BackgroundStyle.CornerType = eCornerType.Square;
            chbxHurryDelayPerform.Location = new Point(28, 28);
            chbxHurryDelayPerform.Name = "chbxHurryDelayPerform";
            chbxHurryDelayPerform.Size = new Size(503, 23);
            chbxHurryDelayPerform.Style = eDotNetBarStyle.StyleManagerControlled;
            chbxHurryDelayPerform.TabIndex = 22;
            chbxHurryDelayPerform.Text = "[کارکرد بر اساس تعجیل و تاخیر در زمان ورود و خروج محاسبه شود]";
            // 
            // labelX27
            // 
            labelX27.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX27.BackgroundStyle.CornerType = eCornerType.Square;
            labelX27.Location = new Point(43, 4);
            labelX27.Name = "labelX27";
            labelX27.Size = new Size(250, 21);
            labelX27.TabIndex = 14;
            labelX27.Text = "[دقیقه،  جریمه لحاظ گردد]";
            // 
            // BtnJarimeInfo
            // 
            BtnJarimeInfo.AccessibleRole = AccessibleRole.PushButton;
            BtnJarimeInfo.Font = new Font("Tahoma", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            BtnJarimeInfo.Location = new Point(3, 3);
            BtnJarimeInfo.Name = "BtnJarimeInfo";
            BtnJarimeInfo.Size = new Size(20, 21);
            BtnJarimeInfo.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnJarimeInfo.TabIndex = 1;
            BtnJarimeInfo.TabStop = false;
            BtnJarimeInfo.Text = "?";
            BtnJarimeInfo.TextColor = Color.Red;
            BtnJarimeInfo.Click += BtnJarimeInfo_Click;
            // 
            // JarimeV
            // 
            JarimeV.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            JarimeV.Enabled = false;
            JarimeV.Location = new Point(298, 4);
            JarimeV.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
            JarimeV.Name = "JarimeV";
            JarimeV.Size = new Size(49, 21);
            JarimeV.TabIndex = 21;
            JarimeV.TextAlign = HorizontalAlignment.Center;
            JarimeV.Value = new decimal(new int[] { 30, 0, 0, 0 });
            // 
            // ChkJarime
            // 
            ChkJarime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ChkJarime.BackgroundStyle.CornerType = eCornerType.Square;
            ChkJarime.Location = new Point(353, 1);
            ChkJarime.Name = "ChkJarime";
            ChkJarime.Size = new Size(178, 23);
            ChkJarime.TabIndex = 0;
            ChkJarime.Text = "[در صورت تاخیر ورود بیش از  ]";
            ChkJarime.CheckedChanged += ChkJarime_CheckedChanged;
            // 
            // groupPanel4
            // 
            groupPanel4.CanvasColor = SystemColors.Control;
            groupPanel4.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            groupPanel4.Controls.Add(RBSurcease);
            groupPanel4.Controls.Add(RBNormalShift);
            groupPanel4.Controls.Add(RBShenavarShift);
            groupPanel4.DisabledBackColor = Color.Empty;
            groupPanel4.Location = new Point(3, 2);
            groupPanel4.Name = "groupPanel4";
            groupPanel4.Size = new Size(537, 53);
            groupPanel4.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            groupPanel4.Style.BackColorGradientAngle = 90;
            groupPanel4.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            groupPanel4.Style.BorderBottom = eStyleBorderType.Solid;
            groupPanel4.Style.BorderBottomWidth = 1;
            groupPanel4.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            groupPanel4.Style.BorderLeft = eStyleBorderType.Solid;
            groupPanel4.Style.BorderLeftWidth = 1;
            groupPanel4.Style.BorderRight = eStyleBorderType.Solid;
            groupPanel4.Style.BorderRightWidth = 1;
            groupPanel4.Style.BorderTop = eStyleBorderType.Solid;
            groupPanel4.Style.BorderTopWidth = 1;
            groupPanel4.Style.CornerDiameter = 4;
            groupPanel4.Style.CornerType = eCornerType.Rounded;
            groupPanel4.Style.TextAlignment = eStyleTextAlignment.Center;
            groupPanel4.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            groupPanel4.Style.TextLineAlignment = eStyleTextAlignment.Near;
            groupPanel4.StyleMouseDown.CornerType = eCornerType.Square;
            groupPanel4.StyleMouseOver.CornerType = eCornerType.Square;
            groupPanel4.TabIndex = 0;
            groupPanel4.Text = "[نوع تردد]";
            // 
            // RBSurcease
            // 
            RBSurcease.AutoSize = true;
            RBSurcease.Location = new Point(27, 3);
            RBSurcease.Name = "RBSurcease";
            RBSurcease.Size = new Size(120, 17);
            RBSurcease.TabIndex = 0;
            RBSurcease.Text = "[شیفت استراحت]";
            RBSurcease.UseVisualStyleBackColor = true;
            RBSurcease.CheckedChanged += RBNormalShift_CheckedChanged;
            // 
            // RBNormalShift
            // 
            RBNormalShift.AutoSize = true;
            RBNormalShift.Checked = true;
            RBNormalShift.Location = new Point(412, 5);
            RBNormalShift.Name = "RBNormalShift";
            RBNormalShift.Size = new Size(89, 17);
            RBNormalShift.TabIndex = 0;
            RBNormalShift.TabStop = true;
            RBNormalShift.Text = "شیفت عادی";
            RBNormalShift.UseVisualStyleBackColor = true;
            RBNormalShift.CheckedChanged += RBNormalShift_CheckedChanged;
            // 
            // RBShenavarShift
            // 
            RBShenavarShift.AutoSize = true;
            RBShenavarShift.Location = new Point(203, 5);
            RBShenavarShift.Name = "RBShenavarShift";
            RBShenavarShift.Size = new Size(102, 17);
            RBShenavarShift.TabIndex = 1;
            RBShenavarShift.Text = "[شیفت شناور]";
            RBShenavarShift.UseVisualStyleBackColor = true;
            RBShenavarShift.CheckedChanged += RBNormalShift_CheckedChanged;
            // 
            // pnlColor
            // 
            pnlColor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlColor.CanvasColor = SystemColors.Control;
            pnlColor.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            pnlColor.DisabledBackColor = Color.Empty;
            pnlColor.Location = new Point(4, 593);
            pnlColor.Name = "pnlColor";
            pnlColor.Size = new Size(536, 29);
            pnlColor.Style.Alignment = StringAlignment.Center;
            pnlColor.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            pnlColor.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            pnlColor.Style.Border = eBorderType.SingleLine;
            pnlColor.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            pnlColor.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            pnlColor.Style.GradientAngle = 90;
            pnlColor.TabIndex = 15;
            pnlColor.Text = "[انتخاب رنگ شیفت]";
            pnlColor.Click += pnlColor_Click;
            // 
            // labelX14
            // 
            labelX14.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelX14.BackgroundStyle.CornerType = eCornerType.Square;
            labelX14.Location = new Point(396, 593);
            labelX14.Name = "labelX14";
            labelX14.Size = new Size(57, 23);
            labelX14.TabIndex = 14;
            labelX14.Text = "[رنگ شیفت] :";
            labelX14.TextAlignment = StringAlignment.Far;
            // 
            // labelX8
            // 
            labelX8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX8.BackgroundStyle.CornerType = eCornerType.Square;
            labelX8.Location = new Point(450, 552);
            labelX8.Name = "labelX8";
            labelX8.Size = new Size(85, 23);
            labelX8.TabIndex = 12;
            labelX8.Text = "[شرح] :";
            labelX8.TextAlignment = StringAlignment.Far;
            // 
            // grpPanelShenavar
            // 
            grpPanelShenavar.CanvasColor = SystemColors.Control;
            grpPanelShenavar.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            grpPanelShenavar.Controls.Add(MinShenavar);
            grpPanelShenavar.Controls.Add(HourShenavar);
            grpPanelShenavar.Controls.Add(labelX6);
            grpPanelShenavar.DisabledBackColor = Color.Empty;
            grpPanelShenavar.Location = new Point(7, 72);
            grpPanelShenavar.Name = "grpPanelShenavar";
            grpPanelShenavar.Size = new Size(533, 53);
            grpPanelShenavar.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            grpPanelShenavar.Style.BackColorGradientAngle = 90;
            grpPanelShenavar.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            grpPanelShenavar.Style.BorderBottom = eStyleBorderType.Solid;
            grpPanelShenavar.Style.BorderBottomWidth = 1;
            grpPanelShenavar.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            grpPanelShenavar.Style.BorderLeft = eStyleBorderType.Solid;
            grpPanelShenavar.Style.BorderLeftWidth = 1;
            grpPanelShenavar.Style.BorderRight = eStyleBorderType.Solid;
            grpPanelShenavar.Style.BorderRightWidth = 1;
            grpPanelShenavar.Style.BorderTop = eStyleBorderType.Solid;
            grpPanelShenavar.Style.BorderTopWidth = 1;
            grpPanelShenavar.Style.CornerDiameter = 4;
            grpPanelShenavar.Style.CornerType = eCornerType.Rounded;
            grpPanelShenavar.Style.TextAlignment = eStyleTextAlignment.Center;
            grpPanelShenavar.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            grpPanelShenavar.Style.TextLineAlignment = eStyleTextAlignment.Near;
            grpPanelShenavar.StyleMouseDown.CornerType = eCornerType.Square;
            grpPanelShenavar.StyleMouseOver.CornerType = eCornerType.Square;
            grpPanelShenavar.TabIndex = 1;
            grpPanelShenavar.Text = "[مدت حضور در شیفت شناور]";
            grpPanelShenavar.Visible = false;
            // 
            // MinShenavar
            // 
            MinShenavar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MinShenavar.Location = new Point(451, 7);
            MinShenavar.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            MinShenavar.Name = "MinShenavar";
            MinShenavar.Size = new Size(71, 21);
            MinShenavar.TabIndex = 0;
            MinShenavar.TextAlign = HorizontalAlignment.Center;
            // 
            // HourShenavar
            // 
            HourShenavar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            HourShenavar.Location = new Point(358, 7);
            HourShenavar.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            HourShenavar.Name = "HourShenavar";
            HourShenavar.Size = new Size(71, 21);
            HourShenavar.TabIndex = 2;
            HourShenavar.TextAlign = HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            labelX6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX6.BackgroundStyle.CornerType = eCornerType.Square;
            labelX6.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX6.Location = new Point(434, 7);
            labelX6.Name = "labelX6";
            labelX6.Size = new Size(21, 21);
            labelX6.TabIndex = 1;
            labelX6.Text = ":";
            labelX6.TextAlignment = StringAlignment.Center;
            // 
            // TxtDesc
            // 
            TxtDesc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TxtDesc.Border.Class = "TextBoxBorder";
            TxtDesc.Border.CornerType = eCornerType.Square;
            TxtDesc.Location = new Point(4, 555);
            TxtDesc.Multiline = true;
            TxtDesc.Name = "TxtDesc";
            TxtDesc.Size = new Size(447, 32);
            TxtDesc.TabIndex = 13;
            // 
            // groupPanel5
            // 
            groupPanel5.CanvasColor = SystemColors.Control;
            groupPanel5.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            groupPanel5.Controls.Add(labelX11);
            groupPanel5.DisabledBackColor = Color.Empty;
            groupPanel5.Location = new Point(3, 3);
            groupPanel5.Name = "groupPanel5";
            groupPanel5.Size = new Size(445, 53);
            groupPanel5.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            groupPanel5.Style.BackColorGradientAngle = 90;
            groupPanel5.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            groupPanel5.Style.BorderBottom = eStyleBorderType.Solid;
            groupPanel5.Style.BorderBottomWidth = 1;
            groupPanel5.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            groupPanel5.Style.BorderLeft = eStyleBorderType.Solid;
            groupPanel5.Style.BorderLeftWidth = 1;
            groupPanel5.Style.BorderRight = eStyleBorderType.Solid;
            groupPanel5.Style.BorderRightWidth = 1;
            groupPanel5.Style.BorderTop = eStyleBorderType.Solid;
            groupPanel5.Style.BorderTopWidth = 1;
            groupPanel5.Style.CornerDiameter = 4;
            groupPanel5.Style.CornerType = eCornerType.Rounded;
            groupPanel5.Style.TextAlignment = eStyleTextAlignment.Center;
            groupPanel5.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            groupPanel5.Style.TextLineAlignment = eStyleTextAlignment.Near;
            groupPanel5.StyleMouseDown.CornerType = eCornerType.Square;
            groupPanel5.StyleMouseOver.CornerType = eCornerType.Square;
            groupPanel5.TabIndex = 6;
            groupPanel5.Text = "[نوع تردد]";
            groupPanel5.Visible = false;
            // 
            // labelX11
            // 
            labelX11.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX11.BackgroundStyle.CornerType = eCornerType.Square;
            labelX11.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            labelX11.ForeColor = Color.DarkRed;
            labelX11.Location = new Point(9, 1);
            labelX11.Name = "labelX11";
            labelX11.Size = new Size(423, 21);
            labelX11.TabIndex = 6;
            labelX11.Text = "[تردد چرخشی]";
            labelX11.TextAlignment = StringAlignment.Center;
            // 
            // grpPanelSurcease
            // 
            grpPanelSurcease.CanvasColor = SystemColors.Control;
            grpPanelSurcease.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            grpPanelSurcease.Controls.Add(labelX29);
            grpPanelSurcease.Controls.Add(labelX25);
            grpPanelSurcease.Controls.Add(labelX24);
            grpPanelSurcease.Controls.Add(labelX23);
            grpPanelSurcease.Controls.Add(labelX22);
            grpPanelSurcease.DisabledBackColor = Color.Empty;
            grpPanelSurcease.Location = new Point(0, 64);
            grpPanelSurcease.Name = "grpPanelSurcease";
            grpPanelSurcease.Size = new Size(540, 274);
            grpPanelSurcease.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            grpPanelSurcease.Style.BackColorGradientAngle = 90;
            grpPanelSurcease.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            grpPanelSurcease.Style.BorderBottom = eStyleBorderType.Solid;
            grpPanelSurcease.Style.BorderBottomWidth = 1;
            grpPanelSurcease.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            grpPanelSurcease.Style.BorderLeft = eStyleBorderType.Solid;
            grpPanelSurcease.Style.BorderLeftWidth = 1;
            grpPanelSurcease.Style.BorderRight = eStyleBorderType.Solid;
            grpPanelSurcease.Style.BorderRightWidth = 1;
            grpPanelSurcease.Style.BorderTop = eStyleBorderType.Solid;
            grpPanelSurcease.Style.BorderTopWidth = 1;
            grpPanelSurcease.Style.CornerDiameter = 4;
            grpPanelSurcease.Style.CornerType = eCornerType.Rounded;
            grpPanelSurcease.Style.TextAlignment = eStyleTextAlignment.Center;
            grpPanelSurcease.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            grpPanelSurcease.Style.TextLineAlignment = eStyleTextAlignment.Near;
            grpPanelSurcease.StyleMouseDown.CornerType = eCornerType.Square;
            grpPanelSurcease.StyleMouseOver.CornerType = eCornerType.Square;
            grpPanelSurcease.TabIndex = 18;
            grpPanelSurcease.Text = "[توضیحات شیفت استراحت]";
            grpPanelSurcease.Visible = false;
            // 
            // labelX29
            // 
            labelX29.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelX29.BackgroundStyle.CornerType = eCornerType.Square;
            labelX29.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX29.ForeColor = Color.DarkRed;
            labelX29.Location = new Point(92, 179);
            labelX29.Name = "labelX29";
            labelX29.Size = new Size(432, 44);
            labelX29.TabIndex = 17;
            labelX29.Text = "[محسوب می شود]";
            labelX29.WordWrap = true;
            // 
            // labelX25
            // 
            labelX25.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelX25.BackgroundStyle.CornerType = eCornerType.Square;
            labelX25.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX25.ForeColor = Color.DarkRed;
            labelX25.Location = new Point(94, 136);
            labelX25.Name = "labelX25";
            labelX25.Size = new Size(432, 44);
            labelX25.TabIndex = 16;
            labelX25.Text = "[و همچنین اگر در این روز کارگر حضور داشته باشد بعنوان اضافه کار ]";
            labelX25.WordWrap = true;
            // 
            // labelX24
            // 
            labelX24.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelX24.BackgroundStyle.CornerType = eCornerType.Square;
            labelX24.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            labelX24.ForeColor = Color.DarkRed;
            labelX24.Location = new Point(12, 99);
            labelX24.Name = "labelX24";
            labelX24.Size = new Size(519, 33);
            labelX24.TabIndex = 16;
            labelX24.Text = " [بدیهی است این روز همانند روز کاری در کارکرد کارگر محاسبه شده ]";
            labelX24.WordWrap = true;
            // 
            // labelX23
            // 
            labelX23.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelX23.BackgroundStyle.CornerType = eCornerType.Square;
            labelX23.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            labelX23.ForeColor = Color.DarkRed;
            labelX23.Location = new Point(12, 59);
            labelX23.Name = "labelX23";
            labelX23.Size = new Size(519, 35);
            labelX23.TabIndex = 16;
            labelX23.Text = "[بعنوان روز استراحت تعیین نموده و کارگر تعطیل می باشد.]";
            labelX23.WordWrap = true;
            // 
            // labelX22
            // 
            labelX22.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            labelX22.BackgroundStyle.CornerType = eCornerType.Square;
            labelX22.Font = new Font("Tahoma", 10F, FontStyle.Bold);
            labelX22.ForeColor = Color.DarkRed;
            labelX22.Location = new Point(12, 21);
            labelX22.Name = "labelX22";
            labelX22.Size = new Size(519, 38);
            labelX22.TabIndex = 15;
            labelX22.Text = "[شیفت استراحت برای روزهایی است که کارفرما در قرارداد کارگر]";
            labelX22.WordWrap = true;
            // 
            // ChkCalcEK
            // 
            ChkCalcEK.BackgroundStyle.CornerType = eCornerType.Square;
            ChkCalcEK.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            ChkCalcEK.Location = new Point(312, 465);
            ChkCalcEK.Name = "ChkCalcEK";
            ChkCalcEK.Size = new Size(220, 28);
            ChkCalcEK.Style = eDotNetBarStyle.StyleManagerControlled;
            ChkCalcEK.TabIndex = 29;
            ChkCalcEK.Text = "در این شیفت اضافه کار محاسبه نشود";
            // 
            // FrmShiftCodeing
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = BtnCancel;
            ClientSize = new Size(574, 713);
            Controls.Add(panelEx1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmShiftCodeing";
            StartPosition = FormStartPosition.CenterParent;
            Text = "[فرم کدینگ شیفت]*";
            panelEx1.ResumeLayout(false);
            groupPanel7.ResumeLayout(false);
            PnlNextDay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)txtLunchTime).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtMinStartLunch).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtHurStartLunch).EndInit();
            ((System.ComponentModel.ISupportInitialize)HlBLMaxTimeCanExit).EndInit();
            ((System.ComponentModel.ISupportInitialize)MlBLMaxTimeCanExit).EndInit();
            grpPanelPeakOvertime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)MinutePeakOvertime).EndInit();
            ((System.ComponentModel.ISupportInitialize)HourPeakOvertime).EndInit();
            grpPanelNormal1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)Hour1).EndInit();
            ((System.ComponentModel.ISupportInitialize)Min1).EndInit();
            ((System.ComponentModel.ISupportInitialize)TakhirV).EndInit();
            ((System.ComponentModel.ISupportInitialize)TajilV).EndInit();
            grpPanelNormal2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)TakhirKh).EndInit();
            ((System.ComponentModel.ISupportInitialize)TajilKh).EndInit();
            ((System.ComponentModel.ISupportInitialize)Min2).EndInit();
            ((System.ComponentModel.ISupportInitialize)Hour2).EndInit();
            PnlNormal1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)JarimeV).EndInit();
            groupPanel4.ResumeLayout(false);
            groupPanel4.PerformLayout();
            grpPanelShenavar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)MinShenavar).EndInit();
            ((System.ComponentModel.ISupportInitialize)HourShenavar).EndInit();
            groupPanel5.ResumeLayout(false);
            grpPanelSurcease.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Holds the ToolTip, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private GroupPanel groupPanel7;
        private System.Windows.Forms.NumericUpDown MinShenavar;
        /// <summary>
        /// Its maximum of 24 is one more than Hour2 allows, which is why LoadData clamps only
        /// Hour2.
        /// </summary>
        private System.Windows.Forms.NumericUpDown HourShenavar;
        internal LabelX labelX6;
        private System.Windows.Forms.RadioButton RBShenavarShift;
        private System.Windows.Forms.RadioButton RBNormalShift;
        private GroupPanel grpPanelNormal2;
        private LabelX lblTakhirKh;
        private LabelX TimeKhoroj2;
        private LabelX labelX16;
        private LabelX lblTajilKh;
        private System.Windows.Forms.NumericUpDown TakhirKh;
        private System.Windows.Forms.NumericUpDown TajilKh;
        private LabelX TimeKhoroj1;
        private System.Windows.Forms.NumericUpDown Min2;
        internal LabelX labelX2;
        private System.Windows.Forms.NumericUpDown Hour2;
        private LabelX labelX13;
        private GroupPanel grpPanelNormal1;
        private LabelX labelX15;
        private System.Windows.Forms.NumericUpDown Hour1;
        private LabelX lblTajilV;
        private LabelX lblTakhirV;
        private System.Windows.Forms.NumericUpDown Min1;
        private LabelX timeVorod2;
        private LabelX TimeVorod1;
        internal LabelX labelX7;
        private System.Windows.Forms.NumericUpDown TakhirV;
        private LabelX labelX12;
        private System.Windows.Forms.NumericUpDown TajilV;
        private GroupPanel groupPanel4;
        private GroupPanel grpPanelShenavar;
        private LabelX labelX8;
        private TextBoxX TxtDesc;
        internal LabelX labelX5;
        internal LabelX labelX10;
        internal LabelX labelX9;
        internal LabelX labelX1;
        internal LabelX labelX3;
        internal LabelX labelX4;
        private GroupPanel groupPanel5;
        private LabelX labelX11;
        private LabelX labelX14;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private PanelEx pnlColor;
        private System.Windows.Forms.RadioButton RBSurcease;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.NumericUpDown MlBLMaxTimeCanExit;
        internal LabelX labelX17;
        /// <summary>
        /// Hour part of the maximum exit time. It is enabled only while ChbNextDay is checked, and
        /// GetData may raise it to H2+1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown HlBLMaxTimeCanExit;
        private GroupPanel grpPanelPeakOvertime;
        private System.Windows.Forms.NumericUpDown MinutePeakOvertime;
        private System.Windows.Forms.NumericUpDown HourPeakOvertime;
        internal LabelX labelX18;
        private GroupPanel grpPanelSurcease;
        private LabelX labelX22;
        private LabelX labelX25;
        private LabelX labelX24;
        private LabelX labelX23;
        private System.Windows.Forms.Panel PnlNormal1;
        private LabelX labelX27;
        internal ButtonX BtnJarimeInfo;
        private System.Windows.Forms.NumericUpDown JarimeV;
        private CheckBoxX ChkJarime;
        internal ButtonX btnHurryDelayPerform;
        private CheckBoxX chbxHurryDelayPerform;
        private CheckBoxX ChbNextDay;
        private System.Windows.Forms.Panel PnlNextDay;
        internal ButtonX BtnHelp;
        private LabelX labelX26;
        private LabelX labelX29;
        private CheckBoxX ChkCalcEnteghalInSrcDate;
        private LabelX labelX28;
        private CheckBoxX ChkVacationInLunch;
        internal ButtonX btnHelpLunchTime;
        private LabelX labelX21;
        private LabelX labelX19;
        private System.Windows.Forms.NumericUpDown txtLunchTime;
        private System.Windows.Forms.NumericUpDown txtMinStartLunch;
        private System.Windows.Forms.NumericUpDown txtHurStartLunch;
        internal LabelX labelX20;
        /// <summary>
        /// Its SelectedIndex is converted directly to and from TypeTaradodInShiftEnum, so item
        /// order must match the enum values.
        /// </summary>
        private ComboBoxEx CmbTypeTaradodInShift;
        private ComboItem Normal;
        private ComboItem ShiftWork1;
        private ComboItem ShiftWork2;
        private ComboItem ShiftWork3;
        private ComboItem NightWork;
        private LabelX labelX30;
        private CheckBoxX ChkTashvighShift;
        internal ButtonX BtnSelectMazaya;
        private LabelX labelX31;
        private LabelX LblTashvighType;
        private CheckBoxX ChkAdamKasreKar;
        private CheckBoxX ChkCalcEK;
    }
}
