/*
 * A Windows Forms control that shows a titled drop-down of report status entries and exposes the
 * chosen entry's Id through StatusId. InitAsync copies the given list and adds a placeholder entry
 * with an empty Guid when none has one. It then waits for the window handle and, on the UI thread,
 * binds the list sorted by Name and preselects the requested id. Later selection changes reach
 * StatusId through the binding source's CurrentChanged handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.SanadStatusReport
{
    public class UcSanadStatusReportSelect : UserControl , IHasContext
    {
        public string ContextGuid { get; private set; }
        public int StatusId { get; private set; }

        public string Title
        {
            get => lblTitle.Text;
            set => lblTitle.Text = value;
        }
        public async Task InitAsync(string contextGuid, int? statusId, List<SanadStatusReportBusiness> list)
        {
            try
            {
                // ToList builds a new list, so adding the placeholder never alters the caller's
                // list.
                var internalList = list?.ToList();
                ContextGuid = contextGuid;
                StatusId = statusId ?? 0;

                if (internalList == null)
                    internalList = new List<SanadStatusReportBusiness>();

                if (!internalList.Any(q => q.Guid == Guid.Empty))
                    internalList.Add(new SanadStatusReportBusiness(contextGuid)
                    {
                        AsType = Document.NotSet,
                        Guid = Guid.Empty,
                        Name = "[انتخاب نشده]"
                    });

 

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // and it stops if the control is disposed while waiting.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed) return;
                }

                if (IsDisposed) return;

                BeginInvoke(new Action(() =>
                {
                    if(IsDisposed) return;

                    try
                    {
                        cmbSanadType.MouseWheel += CmbSanadType_MouseWheel;
                        // Assigning the data source moves Current to the first item after sorting,
                        // which fires CurrentChanged and replaces the StatusId set above.
                        SanadStatusReportBindingSource.DataSource = internalList?.OrderBy(q => q.Name)
                           .ToSortableBindingList();

                        // With a null or non-positive id, the selection stays on the first sorted
                        // item rather than reverting to 0.
                        if ((statusId ?? 0) <= 0) return;

                        // This matches on ValueMember "Id", and the resulting Current change
                        // updates StatusId.
                        cmbSanadType.SelectedValue = statusId.Value;

                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }


        public UcSanadStatusReportSelect()
        {
            InitializeComponent();
        }

        private void SanadStatusReportBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Current is null when the bound list is empty, so StatusId falls back to 0.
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
        /// Marking the wheel event handled stops scrolling over the combo from changing the
        /// selected status.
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblTitle = new System.Windows.Forms.Label();
            cmbSanadType = new ComboBox();
            SanadStatusReportBindingSource = new BindingSource(components);
            ((ISupportInitialize)SanadStatusReportBindingSource).BeginInit();
            SuspendLayout();
            // 
            // lblTitle
            // 
            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitle.BackColor = Color.FromArgb(249, 250, 255);
            lblTitle.Font = new Font("B Yekan", 9.75F);
            lblTitle.ForeColor = Color.FromArgb(106, 123, 132);
            lblTitle.Location = new Point(265, 0);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(126, 32);
            lblTitle.TabIndex = 75;
            lblTitle.Text = "---";
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmbSanadType
            // 
            cmbSanadType.Cursor = Cursors.Hand;
            cmbSanadType.DataSource = SanadStatusReportBindingSource;
            cmbSanadType.DisplayMember = "Name";
            cmbSanadType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSanadType.Font = new Font("B Yekan", 9.75F);
            cmbSanadType.FormattingEnabled = true;
            cmbSanadType.Location = new Point(14, 3);
            cmbSanadType.Name = "cmbSanadType";
            cmbSanadType.Size = new Size(248, 28);
            cmbSanadType.TabIndex = 150;
            cmbSanadType.ValueMember = "Id";
            // 
            // SanadStatusReportBindingSource
            // 
            SanadStatusReportBindingSource.DataSource = typeof(SanadStatusReportBusiness);
            SanadStatusReportBindingSource.CurrentChanged += SanadStatusReportBindingSource_CurrentChanged;
            // 
            // UcSanadStatusReportSelect
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(249, 250, 255);
            Controls.Add(cmbSanadType);
            Controls.Add(lblTitle);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            Margin = new Padding(4, 5, 4, 5);
            Name = "UcSanadStatusReportSelect";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(391, 32);
            ((ISupportInitialize)SanadStatusReportBindingSource).EndInit();
            ResumeLayout(false);
        }



        internal Label lblTitle;
        internal ComboBox cmbSanadType;
        private IContainer components;
        private BindingSource SanadStatusReportBindingSource;
    }
}
