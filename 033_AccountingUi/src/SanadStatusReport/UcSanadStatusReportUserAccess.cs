/*
 * Shows a dropdown of SanadStatusReportBusiness items and exposes the chosen item's Id as
 * StatusId. InitAsync copies the given list and adds a placeholder entry. It then waits for the
 * window handle, binds the sorted list on the UI thread and preselects the requested id. The
 * binding source's CurrentChanged handler keeps StatusId in step with the selection, and the
 * mouse-wheel handler stops the wheel from changing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.SanadStatusReport
{
    public partial class UcSanadStatusReportUserAccess : UserControl, IHasContext
    {
        public UcSanadStatusReportUserAccess()
        {
            InitializeComponent();
        }
        public int StatusId { get; private set; }
        public string ContextGuid { get; private set; }
        public string Title { get => lblTitle.Text; set => lblTitle.Text = value; }
        public async Task InitAsync(string contextGuid, int? statusId, List<SanadStatusReportBusiness> list)
        {
            try
            {
                // Working on a copy keeps the placeholder out of the caller's list; a null list
                // ends up holding only the placeholder.
                var internalList=list?.ToList();
                ContextGuid = contextGuid;
                StatusId = statusId ?? 0;
                internalList ??= new List<SanadStatusReportBusiness>();
                // The placeholder is added only when no item already has an empty Guid, so the
                // list never gets two.
                if (internalList.Any(q => q.Guid == Guid.Empty) == false)
                    internalList.Add(new SanadStatusReportBusiness(contextGuid)
                    {
                        AsType=Document.ReceiptPayment, Guid = Guid.Empty, Name = "<انتخاب نشده>".GetTranslate(),
                    });
                
                // BeginInvoke needs a created handle, so this polls every 100 ms until the handle
                // exists or the control is disposed.
                while (this.IsDisposed == false && this.IsHandleCreated == false)
                    await Task.Delay(100);
                if (this.IsDisposed) return;
                this.BeginInvoke(new Action(() =>
                {
                    if(this.IsDisposed) return;
                    try
                    {
                        cmbSanadType.MouseWheel += CmbSanadType_MouseWheel;
                        SanadStatusReportBindingSource.DataSource = internalList
                            ?.OrderBy(q=>q.Name)
                            .ToSortableBindingList();
                        // A null or non-positive id skips preselection and leaves the binding's
                        // own current item.
                        if (statusId.GetValueOrDefault() <= 0) return;
                        // This matches against Id, the combo's ValueMember.
                        cmbSanadType.SelectedValue = statusId.Value;
                    }
                    catch ( Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch ( Exception e)
            {
                Log.Error(e, "");
            }
        }

       
        private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the bound list is empty, which gives StatusId 0.
                if (SanadStatusReportBindingSource?.Current == null)
                    StatusId = 0;
                else
                    StatusId = ((SanadStatusReportBusiness)SanadStatusReportBindingSource.Current).Id;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Marking the event handled keeps wheel scrolling from stepping through the items.
        /// </summary>
        private void CmbSanadType_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                ((HandledMouseEventArgs)e).Handled = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
