/*
 * Context-menu and grid handlers for an attendance report form that edit the selected person's day
 * and then refresh the grid. Most menu handlers open a detail or edit form for the person in
 * _clsPerson and the row date or selected taradod, and call ReloadGridAsync(true) once that form
 * returns OK. The contract in _clsGharardad is refreshed after its form closes, so later reloads
 * use the current contract. Closing the form runs Dispose, which cancels and releases each
 * CancellationTokenSource the form's background work uses; sorting reuses _tokenReOrderGrid to
 * cancel an older recolor pass.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using Serilog;
using EntityCache.Business.Attendance;
using FormCustom;
using FormCustom.Cache;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.AttPersonLeave;
using TimeAttendanceUI.Components;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.Forms.Taradod;
using DevComponents.DotNetBar;
using BehComponents;

namespace TimeAttendanceUI.Forms.Reports
{
  public partial class FrmRptTaradodFull : BaseForm
  {
    /// <summary>
    /// The next five handlers match this one and differ only in the EN_TypeAtt value passed. The
    /// grid is reloaded only when the dialog returns OK and the grid still has a current row.
    /// </summary>
    private async void CMVacation_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.Vacation, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        // An exception escaping an async void handler would be rethrown on the UI synchronization
        // context, so it is logged and swallowed here.
        Log.Error(ex, "");
      }
    }

    private async void CMFriday_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.Friday, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CMSNobatkari1_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.NobatKari1, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CMSNobatkari2_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.NobatKari2, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CMSNobatkari3_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.NobatKari3, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CMAbsent_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.Absent, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CMNight_Click(object sender, EventArgs e)
    {
      try
      {
        if (await new FrmATT_TaradodDet(base.ContextGuid, EN_TypeAtt.Night, this._clsPerson, this.CurrentRowDate).ShowAsync((IWin32Window) this) != DialogResult.OK || this.DGrid.CurrentRow == null)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CmsViewGharardadOfThisPerson_Click(object sender, EventArgs e)
    {
      try
      {
        FrmGharardad form;
        // With no contract loaded, the lifted comparison null > 0 is false, so control falls to
        // the else branch; an ID of 0 does the same.
        if (this._clsGharardad?.ID > 0)
        {
          form = new FrmGharardad(base.ContextGuid, this._font, this._clsGharardad);
          int num = (int) await form.ShowAsync((IWin32Window) this);
          form.Dispose();
          // The contract is fetched again by ID so that edits saved in the form replace the cached
          // copy.
          this._clsGharardad = await GharardadNew.GetAsync(base.ContextGuid, this._clsGharardad.ID);
        }
        else
        {
          // Looks up the person's contract for the current date and passes the result to the form
          // with the extra flag set to true.
          GharardadNew gharar = await GharardadNew.GetAsync(base.ContextGuid, this._clsPerson.Id, DateTime.Now);
          form = new FrmGharardad(base.ContextGuid, this._font, gharar, true);
          int num = (int) await form.ShowAsync((IWin32Window) this);
          form.Dispose();
          // The contract is queried again by person and date, so one saved in the form becomes
          // _clsGharardad before the reload.
          this._clsGharardad = await GharardadNew.GetAsync(base.ContextGuid, this._clsPerson.Id, DateTime.Now);
        }
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CmsRequestedVacationHourly_Click(object sender, EventArgs e)
    {
      try
      {
        // The access check runs first, so a user without vacation access gets the message even
        // when no row is selected.
        if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
        {
          int num = (int) FMessageBox.Show("این سطح از نرم افزار دسترسی لازم برای مشاهده مرخصی ها را ندارد");
        }
        else if (this.SelectedRow == null)
        {
          return;
        }
        else if (((TaradodFullDet) this.SelectedRow).PersonLeaves.Any<AttPersonLeaveBusiness>())
        {
          // Each leave opens its own modal form, and the next one opens only after the previous
          // form is closed.
          foreach (AttPersonLeaveBusiness personLeave in ((TaradodFullDet) this.SelectedRow).PersonLeaves)
          {
            int num = (int) await new frmAttPersonLeave(base.ContextGuid, personLeave).ShowAsync((IWin32Window) this);
          }
        }
        else
        {
          int num = (int) MessageBoxFarsi.Show("در این روز درخواست مرخصی ساعتی ثبت نشده است");
        }
      }
      catch (Exception ex)
      {
        // Only the exception message is logged here, not the exception with its stack trace.
        Log.Error<string>(ex.Message, "");
      }
    }

    private async void CMS_InsertMorakhasi_Click(object sender, EventArgs e)
    {
      try
      {
        if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
        {
          int num = (int) FMessageBox.Show("این سطح از نرم افزار دسترسی لازم برای ثبت مرخصی را ندارد");
        }
        else
        {
          // Only days whose status is Mission continue. For example, a null status fails HasValue
          // and any other status fails the equality, and both return without a message.
          StatuseTaradodEnumType? taradodStatus = ((TaradodFullDet) this.SelectedRow).TaradodStatus;
          StatuseTaradodEnumType statuseTaradodEnumType = StatuseTaradodEnumType.Mission;
          if (!(taradodStatus.GetValueOrDefault() == statuseTaradodEnumType & taradodStatus.HasValue))
            return;
          FrmMorakhasiDaily frmMorakhasiDaily = new FrmMorakhasiDaily(base.ContextGuid, ((TaradodFullDet) this.SelectedRow).DateM, this._clsPerson.Id);
          if (await frmMorakhasiDaily.ShowAsync((IWin32Window) this) == DialogResult.OK)
            await this.ReloadGridAsync(true);
          // The form is disposed after the reload finishes, whatever the dialog returned.
          frmMorakhasiDaily.Dispose();
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private void FrmRptTaradodFull_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Disposal starts on closing; the _isDisposed check in Dispose turns the framework's later
      // Dispose call into a no-op.
      this.Dispose(true);
    }

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (this._isDisposed)
          return;
        this._isDisposed = true;
        // Each source is cancelled before it is disposed so that pending awaits see the
        // cancellation. It is then set to null so that later code checking for null does not reuse
        // a disposed source.
        if (this._tokenShift != null)
        {
          this._tokenShift.Cancel();
          this._tokenShift.Dispose();
          this._tokenShift = (CancellationTokenSource) null;
        }
        if (this._tokenGetGharadad != null)
        {
          this._tokenGetGharadad.Cancel();
          this._tokenGetGharadad.Dispose();
          this._tokenGetGharadad = (CancellationTokenSource) null;
        }
        if (this._tokenReloadGrid != null)
        {
          this._tokenReloadGrid.Cancel();
          this._tokenReloadGrid.Dispose();
          this._tokenReloadGrid = (CancellationTokenSource) null;
        }
        if (this._tokenReOrderGrid != null)
        {
          this._tokenReOrderGrid.Cancel();
          this._tokenReOrderGrid.Dispose();
          this._tokenReOrderGrid = (CancellationTokenSource) null;
        }
        if (this._tokenStatuseTaradod != null)
        {
          this._tokenStatuseTaradod.Cancel();
          this._tokenStatuseTaradod.Dispose();
          this._tokenStatuseTaradod = (CancellationTokenSource) null;
        }
        if (this._tokenUpdateTaradodFull != null)
        {
          this._tokenUpdateTaradodFull.Cancel();
          this._tokenUpdateTaradodFull.Dispose();
          this._tokenUpdateTaradodFull = (CancellationTokenSource) null;
        }
        // The designer's components and the base form are released only after all token sources
        // are handled. Any exception here is logged instead of being thrown out of Dispose.
        if (this.components != null)
          this.components.Dispose();
        base.Dispose(disposing);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void DGrid_Sorted(object sender, EventArgs e)
    {
      try
      {
        // Cancelling the previous pass means that when two sorts happen in quick succession, the
        // coloring for the older order stops instead of painting rows that have since moved.
        if (this._tokenReOrderGrid != null)
        {
          this._tokenReOrderGrid.Cancel();
        }
        CancellationTokenSource tokenOrder = new CancellationTokenSource();
        this._tokenReOrderGrid = tokenOrder;
        CancellationToken ctOrder = this._tokenReOrderGrid.Token;
        // Coloring and tooltips run together on one token. A cancelled pass throws
        // OperationCanceledException, which the first catch ignores without logging.
        await Task.WhenAll((Task) this.SetDgridCellColorsAsync(ctOrder), (Task) this.SetDgridToolTipsAsync(ctOrder));
      }
      catch (OperationCanceledException)
      {
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private async void CmsEditTaradod_Click(object sender, EventArgs e)
    {
      try
      {
        // Nothing opens when no taradod is selected.
        if (this.SelectedTaradod == null)
          return;
        Form form1 = (Form) new FRMEditTaradod(base.ContextGuid, this.SelectedTaradod);
        // This form is shown with a blocking ShowDialog rather than ShowAsync, and the result is
        // read afterwards from form1.DialogResult.
        int num = (int) form1.ShowDialog((IWin32Window) this);
        if (form1.DialogResult != DialogResult.OK)
          return;
        await this.ReloadGridAsync(true);
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
    {
      try
      {
        // A RowIndex of -1 means a header cell. If the row's first cell is already selected,
        // nothing is done, so moving between cells of one row does not repeat the selection.
        if (e.RowIndex < 0 || this.DGrid.Rows[e.RowIndex].Cells[0].Selected)
          return;
        // Entering any cell also selects the row's first three cells. For example, entering column
        // 5 of row 3 selects cells 0, 1 and 2 of row 3.
        this.DGrid.Rows[e.RowIndex].Cells[0].Selected = true;
        this.DGrid.Rows[e.RowIndex].Cells[1].Selected = true;
        // Errors here are swallowed without logging, including an index error on a row with fewer
        // than three cells.
        this.DGrid.Rows[e.RowIndex].Cells[2].Selected = true;
      }
      catch (Exception)
      {
      }
    }
  }
}
