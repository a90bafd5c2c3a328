/*
 * Hosts a shift-list user control in a form that works either as a browser or as a picker: the
 * constructor's Select flag shows the control's select button, and callers read the chosen shift
 * afterwards through GetSelectedShiftAsync or ShiftId. Loading closes the form at once when the
 * current user's access level lacks the shift-main right. Keyboard shortcuts, seen first by the
 * form because KeyPreview is on, route to the control's edit, insert, delete and select actions,
 * open a calculator, or toggle the control's state under a cancellable token. Dispose cancels that
 * token source, and each method except ShiftId logs exceptions instead of rethrowing.
 */
using System;
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Salary.UC;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    public partial class FrmShiftMain : BaseForm
    {
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Holds the token for the latest Ctrl+S toggle; a new press cancels the previous one, and
        /// Dispose cancels and clears it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Set by Dispose so a second Dispose call returns early.
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private System.Drawing.Font _font;

        /// <summary>
        /// The font must be stored before InitializeComponent, because that method passes _font to
        /// the user control's constructor.
        /// </summary>
        public FrmShiftMain(string contextGuid, System.Drawing.Font font, bool Select = false) : base(contextGuid)
        {
            try
            {
                _font = font;

                InitializeComponent();

                // Starts the translation lookup without awaiting it, so construction does not wait
                // for it.
                Task.Run(SetTrDictionaryAsync);

                this.ucShiftMain1.BtnSelect.Visible = Select;

                this.ucShiftMain1.TxtSearch.Focus();

                // Default title, replaced below only if the translated entry is already in the
                // dictionary at this point.
                this.Text = "شیفت";
                if (trDictionary.TryGetValue("[شیفت]", out string title))
                {
                    this.Text = title;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                var user = (UserPermission)UserAttendance.SelectedUser;
                // Closing here skips base.OnLoad, so the Load event is not raised for a user
                // without this right.
                if (!user.AccessLevelMerg.Shift.ShiftMain)
                {
                    Close();
                    return;
                }

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task SetTrDictionaryAsync()
        {
            try
            {
                trDictionary ??= new Dictionary<string, string>();
                // Adds the entry only once, so a repeated call does not throw on a duplicate key.
                if (!trDictionary.TryGetValue("[شیفت]", out _))
                {
                    trDictionary.Add("[شیفت]", Utilities.GetTranslate("[شیفت]"));
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; otherwise it attaches the shift's detail rows,
        /// fetched by the shift's Id, before returning the selection.
        /// </summary>
        public async Task<Shifts> GetSelectedShiftAsync(CancellationToken token)
        {
            try
            {
                if (this.ucShiftMain1.SelectedItem == null)
                {
                    return null;
                }

                Shifts model = this.ucShiftMain1.SelectedItem;
                var lstshiftDet = await ShiftDet.GetAllAsync(ContextGuid, this.ucShiftMain1.SelectedItem.Id,token);
                model.LstShiftDet = lstshiftDet;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // Reached after a logged failure too, so the caller may get the selection without its
            // details.
            return this.ucShiftMain1.SelectedItem;
        }

        /// <summary>
        /// Needs a selected item, and the Id is narrowed to short.
        /// </summary>
        public short ShiftId => (short)this.ucShiftMain1.SelectedItem.Id;

        private void ucShiftMain1_Exit_UserControl()
        {
            try
            {
                // OK tells a caller of ShowDialog that the control asked to finish normally.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void FRMShiftMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F7:
                        e.Handled = true;
                        this.ucShiftMain1.Edit();
                        break;

                    case Keys.Insert:
                        e.Handled = true;
                        this.ucShiftMain1.Insert();
                        break;

                    // In picker mode Enter confirms the selection and closes with OK; otherwise it
                    // opens the current row for editing.
                    case Keys.Return:
                        if (this.ucShiftMain1.BtnSelect.Visible)
                        {
                            e.Handled = true;
                            this.ucShiftMain1.SelectPerform();
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                        else
                        {
                            e.Handled = true;
                            this.ucShiftMain1.Edit();
                        }

                        break;

                    case Keys.Delete:
                        e.Handled = true;
                        this.ucShiftMain1.Delete();
                        break;

                    case Keys.F12:
                        e.Handled = true;
                        // The calculator is shown modally and disposed once it is closed.
                        FrmCalc f = new FrmCalc(ContextGuid);
                        f.ShowDialog();
                        f.Dispose();
                        break;

                    case Keys.S:
                        if (e.Control)
                        {
                            // Cancels any toggle still running before starting one with a fresh
                            // token.
                            _loadDataToken?.Cancel();
                            _loadDataToken = new CancellationTokenSource();
                            CancellationToken token = _loadDataToken.Token;
                            // Passes the negation of the control's current state, so each Ctrl+S
                            // flips it.
                            await this.ucShiftMain1.SetStAsync(!this.ucShiftMain1.GetSt(),token);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
