/*
 * Dialog for adding or editing one note group, optionally placed under an active top-level parent
 * group. The constructor hands the edited object and a fresh second instance to the mapper, and
 * Load fills the controls from the edited object. The OK handler validates the inputs, writes the
 * name and parent back, saves, and closes with OK. When the form is disposed without an OK result,
 * the mapper is called again with the pair reversed. Every handler logs exceptions and swallows
 * them.
 */
using EntityCache.Business.Accounting.Note;
using FormCustom;
using PacketParser;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Note
{
    public partial class frmNoteGroup : AccountingBaseForm
    {
        /// <summary>
        /// The instance passed in by the caller; OK writes the name and parent into it and saves
        /// it.
        /// </summary>
        NoteGroupBusiness _currentObject;
        /// <summary>
        /// Second instance handed to the mapper with _currentObject in the constructor and again,
        /// reversed, in Dispose.
        /// </summary>
        NoteGroupBusiness _originalObject;
        /// <summary>
        /// Set by the first Dispose call so that its body runs only once.
        /// </summary>
        private bool _isDisposed;


        public frmNoteGroup(string contextGuid, NoteGroupBusiness noteGroupItem)
            : base(contextGuid)
        {

            try
            {
                InitializeComponent();

                _currentObject = noteGroupItem;
                _originalObject = new NoteGroupBusiness(contextGuid);
                try
                {
                    // The call is not awaited, so the constructor returns before the mapping task
                    // completes.
                    EntityCache.Mapping.BusinessMappers.Accounting.Note.NoteGroupMapper.Instance.MapAsync(this.ContextGuid, _currentObject, _originalObject);

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");

                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        /// <summary>
        /// Fills the parent combo and the controls from _currentObject, and sets the title for a
        /// new group or one with a parent.
        /// </summary>
        private async void frmNoteGroup_Load(object sender, EventArgs e)
        {
            try
            {
                var b = await EntityCache.Business.Accounting.Note.NoteGroupBusiness.GetAllAsync(this.ContextGuid);

                // Only groups with Status true and no parent are listed, so a chosen parent is
                // always a top-level group.
                this.NoteGroupBindingSource.DataSource = b.Where(q => q.Status && q.ParentGuid == Guid.Empty).ToList().ToSortableBindingList();

                // An empty Guid marks a group that has never been saved; btnOK_Click gives it one.
                if (_currentObject.Guid == System.Guid.Empty)
                {
                    this.Text = PacketParser.Utilities.GetTranslate("افزودن گروه یادداشت جدید");
                }

                TXTName.Text = _currentObject.Name;





                if (_currentObject.ParentGuid != System.Guid.Empty)
                {
                    this.Text = PacketParser.Utilities.GetTranslate("ویرایش گروه یادداشت");

                    // Checking the box raises CB_GRP_Farei_CheckedChanged, which enables the combo
                    // before the parent is selected by Guid.
                    CB_GRP_Farei.Checked = true;
                    CMBGP.SelectedValue = _currentObject.ParentGuid;

                }
                else
                {
                    // The box may already be unchecked, which raises no CheckedChanged, so the
                    // combo is disabled explicitly.
                    CB_GRP_Farei.Checked = false;
                    CMBGP.Enabled = false;
                }



            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        /// <summary>
        /// KeyPreview is set on the form, so these keys arrive here even while a child control has
        /// focus.
        /// </summary>
        private void frmNoteGroup_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOK.PerformClick();
                        // Marking F5 handled stops the focused control from also processing the
                        // key.
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }

        }
        private void TXTName_Enter(object sender, EventArgs e)
        {
            try
            {
                this.TXTName.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        private void TXTName_Leave(object sender, EventArgs e)
        {

            try
            {
                this.TXTName.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        /// <summary>
        /// The checks run in a fixed order, and the first failure shows a message, focuses the
        /// control involved and returns without saving.
        /// </summary>
        private async void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (_currentObject.Guid == Guid.Empty)
                {
                    // The new Guid is set before the duplicate-name check, so Check_Name receives
                    // it.
                    _currentObject.Guid = Guid.NewGuid();
                    _currentObject.Modified = DateTime.Now;
                    _currentObject.Status = true;

                }

                if (CB_GRP_Farei.Checked == true && CMBGP.SelectedValue == null)
                {
                    MessageBox.Show(PacketParser.Utilities.GetTranslate("در صورت انتخاب گروه به عنوان گروه فرعی، باید گروه اصلی را نیز انتخاب نمایید")
                        , PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    CMBGP.Focus();
                    return;
                }

                if (TXTName.Text.Trim() == "")
                {
                    MessageBox.Show(PacketParser.Utilities.GetTranslate("عنوان گروه را وارد نمایید")
                        , PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    TXTName.Focus();
                    return;
                }

                // Check_Name also returns false when its lookup throws, so a lookup error is
                // reported as a duplicate name.
                if ((await Check_Name(_currentObject.Guid, TXTName.Text.Trim())) == false)
                {
                    MessageBox.Show(PacketParser.Utilities.GetTranslate("عنوان گروه تکراری می باشد")
                        , PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    TXTName.Focus();
                    return;
                }

                // An edited top-level group appears in its own combo list. For a group with Guid
                // X, choosing X here would make it its own parent.
                if (CB_GRP_Farei.Checked == true && CMBGP.SelectedValue != null && _currentObject.Guid == (Guid)CMBGP.SelectedValue)
                {
                    MessageBox.Show(PacketParser.Utilities.GetTranslate("گروه و زیرگروه نمی توانند یکسان باشند"), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    CMBGP.Focus();
                    return;
                }



                _currentObject.Name = TXTName.Text.Trim();

                // The unchecked case clears any earlier parent, so saving a former subgroup turns
                // it into a top-level group.
                if (CB_GRP_Farei.Checked == true)
                {
                    if (CMBGP.SelectedValue != null)
                    {
                        _currentObject.ParentGuid = (Guid)CMBGP.SelectedValue;
                    }
                    else
                    {
                        _currentObject.ParentGuid = Guid.Empty;
                    }

                }
                else
                {
                    _currentObject.ParentGuid = Guid.Empty;
                }




                var s = await _currentObject.SaveAsync();

                // On a failed save the dialog stays open, with no DialogResult, so the user can
                // correct and retry.
                if (s.HasError)
                {
                    MessageBox.Show(await s.GetErrorMessageAsync(), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    return;
                }


                // An OK result also stops Dispose from calling the mapper with the reversed pair.
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }



        }

        /// <summary>
        /// The combo is editable only while the box is checked; btnOK_Click reads the parent only
        /// in that state.
        /// </summary>
        private void CB_GRP_Farei_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (CB_GRP_Farei.Checked == true)
                {
                    CMBGP.Enabled = true;
                }
                else { CMBGP.Enabled = false; }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        /// <summary>
        /// True once either the base form or this class's Dispose has run.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        /// <summary>
        /// Runs the mapper step at most once, then releases the designer components and the base
        /// form. Any exception is logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;


                // Cancel, Escape, closing the window or a failed save all leave a result other
                // than OK.
                if (this.DialogResult != DialogResult.OK)
                {
                    try
                    {
                        // Not awaited, so disposal continues without waiting for the mapper.
                        EntityCache.Mapping.BusinessMappers.Accounting.Note.NoteGroupMapper.Instance.MapAsync(this.ContextGuid, _originalObject, _currentObject);

                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");

                    }

                }


                if (disposing)
                {
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        /// <summary>
        /// Returns true only when CheckNameAsync returns null for this Guid and trimmed name. A
        /// non-null result or an exception gives false.
        /// </summary>
        private async Task<bool> Check_Name(Guid guid, string name)
        {
            try
            {
                var result = await NoteGroupBusiness.CheckNameAsync(this.ContextGuid, guid, name);
                if (result != null)
                    return false;
                else return true;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

    }
}
