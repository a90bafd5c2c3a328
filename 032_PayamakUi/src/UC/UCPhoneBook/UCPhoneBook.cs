/*
 * Edits one phone-book contact inside a user control. Load or LoadAsync fills the group and title
 * combos from PhonBookGroup and PhonBookTitle, LoadDataAsync copies a PhoneBook record into the
 * boxes, and the save button runs GetData, CheckDataAsync and SaveAsync in that order. The loaded
 * record is kept in _cls and edited in place, so fields with no box keep their loaded values, and
 * a record with Id 0 is treated as new. Each of the five optional dates has a check box that
 * enables its date box, and an unticked date is saved as null. After a successful save the form is
 * cleared, the exit button is clicked, and Saved is raised.
 */
using PacketParser.BusinessLayer;
using PacketParser;
using PayamakDAL.Business;
using PayamakUi.Forms.FRMPhoneBook;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace PayamakUi.UC.UCPhoneBook
{
    /// <summary>
    /// کنترل کاربر تعریف اطلاعات تکمیلی اشخاص
    /// </summary>
    public partial class UCPhoneBook : UserControl, IHasContext
    {
        /// <summary>
        /// Record being edited. It is null until LoadDataAsync sets it or GetData creates one, and
        /// Load resets it to null.
        /// </summary>
        private PhoneBook _cls;

        public UCPhoneBook()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts a blank entry. Clearing _cls makes the next GetData build a new record. The combo
        /// fill is started but not awaited, so this returns before the lists arrive, and any
        /// failure is logged inside FillControlAsync.
        /// </summary>
        public void Load(string contextGuid)
        {
            ContextGuid = contextGuid;
            _cls = null;
            _ = FillControlAsync();
        }

        /// <summary>
        /// Loads groups and titles and makes them the combo data sources, replacing the designer's
        /// binding sources. A result with HasError leaves that combo's previous source in place.
        /// </summary>
        private async Task FillControlAsync()
        {
            try
            {
                CMBTitle.Focus();

                var returnedGroup = await PhonBookGroup.GetAllAsync();
                if (!returnedGroup.HasError)
                    CMBGroup.DataSource = returnedGroup.value;

                var returnedTitle = await PhonBookTitle.GetAll();
                if (!returnedTitle.HasError)
                    CMBTitle.DataSource = returnedTitle.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task LoadAsync(string contextGuid, string Mob)
        {
            try
            {
                ContextGuid = contextGuid;
                // Awaited, so the combo data sources are in place before LoadDataAsync sets
                // their selected values.
                await FillControlAsync();

                // When no contact matches, an empty record is used so the form opens as a new
                // entry. In either case Mob1 is set to the searched number.
                var result = await PhoneBook.GetAsync(Mob) ?? new PhoneBook();
                result.Mob1 = Mob;

                await LoadDataAsync(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as the mobile overload but looks up by id. It has no try/catch of its own, so
        /// an exception from GetAsync reaches the awaiting caller.
        /// </summary>
        public async Task LoadAsync(string contextGuid, int id)
        {
            ContextGuid = contextGuid;
            await FillControlAsync();

            var result = await PhoneBook.GetAsync(id) ?? new PhoneBook();
            await LoadDataAsync(result);
        }

        /// <summary>
        /// Copies every field that has a box from cls into the controls and keeps cls as _cls, so a
        /// later save updates this same object. Nothing is awaited, so it runs to completion
        /// synchronously.
        /// </summary>
        public async Task LoadDataAsync(PhoneBook cls)
        {
            try
            {
                _cls = cls;
                TXTName.Text = _cls.Name;
                TXTFamily.Text = _cls.Family;
                TXTZipCode.Text = _cls.Zipcode;
                TXTMeliCode.Text = _cls.MeliCode;

                // Selecting by value needs the combo data sources loaded first. A value that is
                // not in the list leaves that item unselected.
                CMBGroup.SelectedValue = _cls.GroupId;
                CMBTitle.SelectedValue = _cls.Title;


                TXTMob1.Text = _cls.Mob1;
                TXTMob2.Text = _cls.Mob2;
                TXTMob3.Text = _cls.Mob3;
                // An unset date leaves its check box cleared and shows today's date, so ticking
                // the box starts from today. The check box's CheckedChanged handler is what
                // enables or disables the date box.
                if (_cls.BirthDayDateM.HasValue)
                {
                    CBDate0.Checked = true;
                    TXTDate0.MiladiDate = _cls.BirthDayDateM.Value;
                }
                else
                {
                    CBDate0.Checked = false;
                    TXTDate0.MiladiDate = DateTime.Now;
                }
                if (_cls.DateM1.HasValue)
                {
                    CBDate1.Checked = true;
                    TXTDate1.MiladiDate = _cls.DateM1.Value;
                }
                else
                {
                    CBDate1.Checked = false;
                    TXTDate1.MiladiDate = DateTime.Now;
                }

                // Here the date is set before the check box, the reverse of the two blocks above.
                // The outcome is the same because the handler only toggles Enabled.
                if (_cls.DateM2.HasValue)
                {
                    TXTDate2.MiladiDate = _cls.DateM2.Value;
                    CBDate2.Checked = true;
                }
                else
                {
                    TXTDate2.MiladiDate = DateTime.Now;
                    CBDate2.Checked = false;
                }
                if (_cls.DateM3.HasValue)
                {
                    TXTDate3.MiladiDate = _cls.DateM3.Value;
                    CBDate3.Checked = true;
                }
                else
                {
                    TXTDate3.MiladiDate = DateTime.Now;
                    CBDate3.Checked = false;
                }
                if (_cls.DateM4.HasValue)
                {
                    TXTDate4.MiladiDate = _cls.DateM4.Value;
                    CBDate4.Checked = true;
                }
                else
                {
                    TXTDate4.MiladiDate = DateTime.Now;
                    CBDate4.Checked = false;
                }

                TXTADD1.Text = _cls.Add1;
                TXTAdd2.Text = _cls.Add2;
                TXTNumber1.Text = _cls.Number1;
                TXTNumber2.Text = _cls.Number2;
                TXTNumber3.Text = _cls.Number3;
                TXTNumber4.Text = _cls.Number4;
                TXTNumber5.Text = _cls.Number5;
                TXTNumber6.Text = _cls.Number6;
                // There are boxes for Number1 to Number6 only; GetData edits the loaded record in
                // place, so Number7 to Number10 are saved as they were loaded.
                TxtDescription.Text = _cls.Description;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same combo reload as FillControlAsync, without touching _cls or the input boxes.
        /// </summary>
        public async Task LoadDataAsync()
        {
            try
            {
                CMBTitle.Focus();

                var groups = await PhonBookGroup.GetAllAsync();
                if (!groups.HasError)
                    CMBGroup.DataSource = groups.value;

                var titles = await PhonBookTitle.GetAll();
                if (!titles.HasError)
                    CMBTitle.DataSource = titles.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the boxes back into _cls and returns it. If any step throws, it logs and returns
        /// null, and fields assigned before the throw keep their new values.
        /// </summary>
        private PhoneBook GetData()
        {
            try
            {
                // _cls is null when no contact was loaded, and then the record starts as
                // new with Id 0.
                if (_cls == null)
                    _cls = new PhoneBook();

                // Name, family and zip code pass through PacketParser.Text.FixString before
                // trimming, while the other text fields are only trimmed.
                _cls.Name = PacketParser.Text.FixString(TXTName.Text).Trim();
                _cls.Family = PacketParser.Text.FixString(TXTFamily.Text).Trim();
                _cls.Zipcode = PacketParser.Text.FixString(TXTZipCode.Text).Trim();
                // These unboxing casts need SelectedValue to be a boxed short. With no selection
                // it is null, and the cast throws into the catch below.
                _cls.Title = (short)CMBTitle.SelectedValue;
                _cls.GroupId = (short)CMBGroup.SelectedValue;
                _cls.Mob1 = TXTMob1.Text.Trim();
                _cls.Mob2 = TXTMob2.Text.Trim();
                _cls.Mob3 = TXTMob3.Text.Trim();
                _cls.MeliCode = TXTMeliCode.Text.Trim();
                // Cleared first and set again below only when CBDate0 is ticked, which gives the
                // birthday the same null-when-unticked rule as the other dates.
                _cls.BirthDayDateM = null;
                _cls.Add1 = TXTADD1.Text.Trim();
                _cls.Add2 = TXTAdd2.Text.Trim();
                _cls.Number1 = TXTNumber1.Text.Trim();
                _cls.Number2 = TXTNumber2.Text.Trim();
                _cls.Number3 = TXTNumber3.Text.Trim();
                _cls.Number4 = TXTNumber4.Text.Trim();
                _cls.Number5 = TXTNumber5.Text.Trim();
                _cls.Number6 = TXTNumber6.Text.Trim();
                // .Date drops the time of day, so a box holding 17:19 on some day stores midnight
                // of that day.
                if (CBDate0.Checked)
                    _cls.BirthDayDateM = TXTDate0.MiladiDate.Date;

                if (CBDate1.Checked)
                    _cls.DateM1 = TXTDate1.MiladiDate.Date;
                else
                    _cls.DateM1 = null;

                if (CBDate2.Checked)
                    _cls.DateM2 = TXTDate2.MiladiDate.Date;
                else
                    _cls.DateM2 = null;

                if (CBDate3.Checked)
                    _cls.DateM3 = TXTDate3.MiladiDate.Date;
                else
                    _cls.DateM3 = null;

                if (CBDate4.Checked)
                    _cls.DateM4 = TXTDate4.MiladiDate.Date;
                else
                    _cls.DateM4 = null;

                _cls.Description = TxtDescription.Text.Trim();

                return _cls;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Clicks the save button from code for callers outside the control. BTNSave_Click is async
        /// void, so this returns true once the handler reaches its first await, not when the record
        /// is stored. The Saved event is what signals an actual save.
        /// </summary>
        public bool save()
        {
            try
            {
                BTNSave.PerformClick();
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return false;
            }
        }

        /// <summary>
        /// Saved is raised only after SaveAsync reports success. Exit_Click is raised whenever the
        /// exit button's handler runs, including after a save.
        /// </summary>
        public event SavedEventHandler Saved;
        public delegate void SavedEventHandler();
        public event Exit_ClickEventHandler Exit_Click;
        public delegate void Exit_ClickEventHandler();

        /// <summary>
        /// Validates _cls as filled by GetData, so it must run after GetData. On failure it shows a
        /// message, focuses the offending box and returns false. Because the text was trimmed, a
        /// value of only spaces counts as empty.
        /// </summary>
        private async Task<bool> CheckDataAsync()
        {
            try
            {
                if (_cls.Family == "")
                {
                    MessageBox.Show("وارد کردن نام خانوادگی الزامی است", "پیغام سیستم", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    TXTFamily.Focus();
                    return false;
                }

                if (_cls.Mob1 == "")
                {
                    MessageBox.Show("وارد کردن همراه1 الزامی است", "پیغام سیستم", MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    TXTMob1.Focus();
                    return false;
                }

                // Only a new record (Id 0) is checked for a duplicate Mob1, so editing an existing
                // record skips this check. A non-zero result is shown as the code of the record
                // that already holds the number.
                if (_cls.Id == 0)
                {
                    var id = await PhoneBook.CheckRepeatMob1Async(_cls.Mob1);
                    if (id != 0)
                    {
                        MessageBox.Show("شماره همراه1 قبلا با کد " + id + " ثبت شده است", "پیغام سیستم",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RightAlign);
                        TXTMob1.Focus();
                        return false;
                    }
                }

                // A zero or negative title or group falls back to 1 instead of failing validation.
                if (_cls.Title <= 0)
                    _cls.Title = 1;

                if (_cls.GroupId <= 0)
                    _cls.GroupId = 1;

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Each date check box enables only its own date box. The designer starts all five date
        /// boxes disabled.
        /// </summary>
        private void CBDate1_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CBDate1.Checked)
                    TXTDate1.Enabled = true;
                else
                    TXTDate1.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CBDate2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CBDate2.Checked)
                    TXTDate2.Enabled = true;
                else
                    TXTDate2.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CBDate3_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CBDate3.Checked)
                    TXTDate3.Enabled = true;
                else
                    TXTDate3.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CBDate4_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CBDate4.Checked)
                    TXTDate4.Enabled = true;
                else
                    TXTDate4.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void CBDate0_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CBDate0.Checked)
                    TXTDate0.Enabled = true;
                else
                    TXTDate0.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wired to TXTName.Enter. It moves the caret in the description box rather than in the
        /// sender, then paints the sender yellow.
        /// </summary>
        private void TXTName_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TxtDescription.SelectionStart = 999;
                TxtDescription.SelectionLength = 0;
                ((TextBox)sender).BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by the Leave events of TXTName and TXTDate0, and resets the sender's background
        /// to white.
        /// </summary>
        private void TXTName_LostFocus(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTDate_LostFocus(object sender, EventArgs e)
        {
            try
            {
                ((Control)sender).BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wired to TXTDate0.Enter. It casts to Control, so any control sender is accepted.
        /// </summary>
        private void TXTDate_GotFocus(object sender, EventArgs e)
        {
            try
            {
                ((Control)sender).BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Resets the title to the first entry, unticks all five date boxes, and empties each
        /// direct child of GpProperty that is a TextBox. The group combo and the date values are
        /// left as they are. With an empty title list, setting index 0 throws and the catch skips
        /// the rest.
        /// </summary>
        private void ClearForm()
        {
            try
            {
                CMBTitle.SelectedIndex = 0;
                CBDate0.Checked = false;
                CBDate1.Checked = false;
                CBDate2.Checked = false;
                CBDate3.Checked = false;
                CBDate4.Checked = false;
                foreach (object control in GpProperty.Controls)
                {
                    if (control is TextBox)
                        ((TextBox)control).Text = "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears the form, hides the control, then raises Exit_Click so the host can react.
        /// BTNSave_Click also reaches this through PerformClick.
        /// </summary>
        private void BTNExit_Click_1(object sender, EventArgs e)
        {
            try
            {
                ClearForm();
                this.Visible = false;
                this.Hide();
                Exit_Click?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before validation, so it stays set even when the checks fail or the save
                // does not go through.
                PhoneBook.PhoneBookDataExpired = true;
                // The return value is ignored because GetData writes into _cls, which the next
                // steps read.
                GetData();

                var checkData = await CheckDataAsync();
                if (!checkData)
                    return;

                // A false result leaves the form open with its contents unchanged.
                var saved = await _cls.SaveAsync();
                if (saved)
                {
                    ClearForm();
                    // Order seen by handlers: Exit_Click fires inside this click, before Saved.
                    BTNExit.PerformClick();
                    Saved?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same yellow highlight as TXTName_GotFocus, without moving the description caret.
        /// </summary>
        private void TXTName_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = System.Drawing.Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTName_Leave(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = System.Drawing.Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Remembers the current title id and lets the title dialog replace it when closed with OK.
        /// It then reloads the titles and reselects that id, so a newly added title shows up
        /// selected. short.Parse needs a selection: with none, SelectedValue is null and the call
        /// throws into the catch.
        /// </summary>
        private async void BtnMore_Click_1(object sender, EventArgs e)
        {
            try
            {
                CMBTitle.Focus();

                var frm = new FRMPersonTitleMain(ContextGuid);
                short Pursont_Title = short.Parse(CMBTitle.SelectedValue.ToString());

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Pursont_Title = frm.ID;
                }

                var res_ = await PhonBookTitle.GetAll();
                CMBTitle.DataSource = res_.value;
                CMBTitle.SelectedValue = Pursont_Title;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnMoroGroup_Click(object sender, EventArgs e)
        {
            try
            {
                CMBGroup.Focus();
                // Disabled while the dialog and reload run, so a second click cannot start
                // another. The finally block re-enables it on every path, including the early
                // return and exceptions.
                BtnMoroGroup.Enabled = false;
                var frm = new FRMPersonGroupMain(ContextGuid);
                short Person_Group = short.Parse(CMBGroup.SelectedValue.ToString());

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    Person_Group = frm.ID;
                }

                var r = await PhonBookGroup.GetAllAsync();
                if (!r.HasError)
                {
                    CMBGroup.DataSource = r.value;
                    CMBGroup.SelectedValue = Person_Group;
                }

                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                BtnMoroGroup.Enabled = true;
            }
        }

        /// <summary>
        /// Empty handlers for label clicks, wired in InitializeComponent. Deleting one also
        /// requires removing its += line there.
        /// </summary>
        private void Lbl_Name_Click(object sender, EventArgs e)
        {
        }

        private void LabelX1_Click(object sender, EventArgs e)
        {
        }

        private void LblMob1_Click(object sender, EventArgs e)
        {
        }

        private void LabelX3_Click(object sender, EventArgs e)
        {
        }

        private void LBLNumber4_Click(object sender, EventArgs e)
        {
        }

        private void LblCompany_Click(object sender, EventArgs e)
        {
        }

        private void LabelX2_Click(object sender, EventArgs e)
        {
        }

        private void Lbl_Family_Click(object sender, EventArgs e)
        {
        }

        private void LblMob2_Click(object sender, EventArgs e)
        {
        }

        private void LabelX4_Click(object sender, EventArgs e)
        {
        }

        private void LabelX11_Click(object sender, EventArgs e)
        {
        }
    }
}
