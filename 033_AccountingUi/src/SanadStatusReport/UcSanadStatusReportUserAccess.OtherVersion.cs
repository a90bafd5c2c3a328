/*
 * Lets the user pick one sanad status report entry from a read-only drop-down and exposes the
 * chosen entry's Id as StatusId. InitAsync prepares the list, waits for the window handle, then
 * binds the list on the UI thread and preselects a given id. The binding source's CurrentChanged
 * handler keeps StatusId in step with the selection. The mouse-wheel handler stops scrolling from
 * changing the selection.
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
using Utilities = FormCustom.Utilities;

namespace AccountingUi.SanadStatusReport
{
    public  partial class UcSanadStatusReportUserAccess : UserControl , IHasContext
    {
        #region Prop

        /// <summary>
        /// Set by InitAsync and also handed to the placeholder entry it creates.
        /// </summary>
        public string ContextGuid { get; private set; }

        public int StatusId { get; private set; }

        /// <summary>
        /// Passes straight through to lblTitle's text.
        /// </summary>
        public string Title
        {
            set => lblTitle.Text = value;
            get => lblTitle.Text;
        }
        #endregion

        public async Task InitAsync(string contextGuid, int? statusId,
            List<SanadStatusReportBusiness> list)
        {
            try
            {
                // Works on a copy so that adding the placeholder never changes the caller's list;
                // a null list becomes an empty one.
                var internalList = list?.ToList();
                ContextGuid = contextGuid;
                StatusId = statusId.GetValueOrDefault();
                if (internalList == null)
                    internalList = new List<SanadStatusReportBusiness>();

                // Adds one unselected entry, keyed by Guid.Empty, unless the list already has one.
                if (!internalList.Any(q=>q.Guid == Guid.Empty))
                    internalList.Add(new SanadStatusReportBusiness(contextGuid)
                    {
                        AsType = Document.Sefaresh,
                        Guid = Guid.Empty,
                        Name = "<انتخاب نشده>".GetTranslate()
                    });


                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists
                // and returns early if the control is disposed meanwhile.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed) return;
                }

                if(IsDisposed) return;

                BeginInvoke(new Action(() =>
                {
                    if(IsDisposed) return;
                    try
                    {
                        cmbSanadType.MouseWheel += CmbSanadType_MouseWheel;

                        SanadStatusReportBindingSource.DataSource = internalList?
                            .OrderBy(q => q.Name)
                            .ToSortableBindingList();

                 
                        // Only positive ids are preselected; null or zero leaves the binding's own
                        // current item.
                        if(statusId > 0 )
                            cmbSanadType.SelectedValue = statusId.Value;

                    }
                    catch (Exception e)
                    {
                        e.StartLog();
                    }
                }));
            }
            catch (Exception e)
            {
                e.StartLog();
            }
        }



        public UcSanadStatusReportUserAccess()
        {
            InitializeComponent();
            ControlUtilities.Transelate(this);
        }

        #region Event

        private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // No current item, as with an empty list, reads as 0.
                if (SanadStatusReportBindingSource?.Current == null)
                    StatusId = 0;
                else
                    StatusId = ((SanadStatusReportBusiness) SanadStatusReportBindingSource.Current).Id;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        /// <summary>
        /// Marks the wheel event handled so that scrolling over the combo does not step through its
        /// entries.
        /// </summary>
        private void CmbSanadType_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                ((HandledMouseEventArgs) e).Handled = true;
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
        #endregion
    }
}
