using System;
using System.Threading;
using System.Windows.Forms;
using FormCustom;
using Serilog;
using TimeAttendanceDAL.Classes;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
// ReSharper disable InvertIf
#pragma warning disable CS8602 // Dereference of a possibly null reference.

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// Represents a form for managing contracts (gharardads).
    /// </summary>
    public partial class FrmGharardad : FormExtention
    {
        /// <summary>
        /// Event handler for the "SelectedIndexChanged" event of the "CmbShift" combo box.
        /// This method is used to handle the event when the selected index of the "CmbShift" combo box is changed.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private async void CmbShift_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CmbShift.SelectedValue == null)
            {
                CmbShift.SelectedIndex = 0;
            }

            // The value -1 marks the programmable shift. Any other shift leaves earlier planned
            // shift details untouched.
            if (int.Parse(CmbShift.SelectedValue.ToString()) == -1)
            {
                // Cancelling the previous source first means a quick second switch to -1 stops the
                // earlier lookup and delete that are still pending.
                _changeToken?.Cancel();
                _changeToken = new CancellationTokenSource();
                CancellationToken ct = _changeToken.Token;
                try
                {
                    var shiftProgrammableDets =
                    await ShiftProgrammableDet.SelectRowByGharardadIDAsync(base.ContextGuid, _clsGharardad.ID, ct);

                    // The null-conditional check covers both a null result and an empty list, and no
                    // question is asked in either case.
                    if (shiftProgrammableDets?.Count > 0)
                    {
                        string msg1 = "آیا اطلاعات قبلی شیفت برنامه ریزی شده این قرارداد حذف شود؟";
                        // The translation key is the Persian text wrapped in brackets. The Persian
                        // text stays in use when no translation is found.
                        if (trDictionary.TryGetValue("[آیا اطلاعات قبلی شیفت برنامه ریزی شده این قرارداد حذف شود؟]",
                                out string retMsg1))
                        {
                            msg1 = retMsg1;
                        }
                        
                        string caption = "توجه";
                        if (trDictionary.TryGetValue("[توجه]",
                                out string retCaption))
                        {
                            caption = retCaption;
                        }
                        
                        // Button2 is the default, so pressing Enter answers No and nothing is deleted.
                        if(FMessageBox.Show(msg1, caption, FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                            return;

                        // Deletion runs only after an explicit Yes. No or closing the box keeps the
                        // earlier details.
                        await ShiftProgrammableDet.DeleteByGharardadAsync(base.ContextGuid, _clsGharardad.ID, ct);
                    }
                }
                catch (Exception) when (ct.IsCancellationRequested)
                {
                    // A newer switch or closing the form cancelled this work (SqlClient reports a
                    // cancel during a command as SqlException); nothing more to do.
                }
            }
        }

        /// <summary>
        /// Release all managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">A flag indicating whether the method is called by the Dispose method or the finalizer.</param>
        /// <remarks>
        /// This method should be called when the object is no longer needed to release all resources used by the object.
        /// If the object has already been disposed, this method will have no effect.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // The flag is set before cleanup, so a second call from FormClosing and then
                // Dispose does nothing.
                _isDisposed = true;

                // Each token source is cancelled before it is disposed, so pending background work
                // sees the cancellation. It is then nulled, so later code cannot reach a disposed
                // source.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _changeToken?.Cancel();
                _changeToken?.Dispose();
                _changeToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                // Failures during cleanup are logged instead of thrown, so closing the form cannot
                // fail.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private void FrmGharardad_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the form runs the same cleanup as Dispose, which cancels pending lookups and
            // searches right away.
            Dispose(true);
        }

        /// <summary>
        /// Event handler for the SelectedTabChanged event of the tabControl1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        /// <remarks>
        /// This method is called when the selected tab in the tab control is changed.
        /// </remarks>
        private void tabControl1_SelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            try
            {
                if (tabControl1.SelectedTab != null)
                {
                    if (tabControl1.SelectedTab == tabItem2) //حقوق
                    {
                        // A salary of zero means none is set, so the salary parameters are
                        // refreshed by clicking the update button.
                        if (TxtSalary.Value == 0)
                            btnUpdateParametersSalary.PerformClick();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
