/*
 * Offers a fixed-size dialog, tied to one order, for working with that order's notes: creating a
 * new one or opening a list of existing ones. The constructor rejects a null order and stores it
 * in Order, which both action handlers read. F1, F2, Escape and Enter go through the buttons'
 * PerformClick, so keys and clicks run the same handlers. Closing the form disposes it through a
 * guarded override.
 */
namespace AccountingUi.Note
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using EntityCache.Business;
    using EntityCache.Business.Accounting.Note;
    using FormCustom;
    using FormCustom.Cache;
    using FormCustom.UC;
    using PacketParser.Entities;
    using PacketParser.Filters;
    using Serilog;

    public class frmNoteDialog : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose so that later calls return early; also feeds the IsDisposed
        /// property.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private UcButtons btnInsert;
        private UcButtons btnShowList;
        private UcButtons btnExit;
        private FlowLayoutPanel flowLayoutPanel1;
        private UcGroupBox pnlHeader;

        public OrderBusiness Order { get; private set; }
        /// <summary>
        /// Hides the base property and reports true once either the base form or this override has
        /// disposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The exit handler calls Close, which raises FormClosed and runs Dispose(true),
                // and then calls Dispose again; this guard makes the second call do nothing.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                // Errors during disposal are logged and swallowed.
                Log.Error(exception, "");
            }
        }

        public frmNoteDialog(string contextGuid, OrderBusiness order) : base(contextGuid)
        {
            if (order == null)
            {
                // Thrown before the try block, so it reaches the caller instead of being logged.
                throw new ArgumentNullException();
            }

            try
            {
                InitializeComponent();
                Order = order;
            }
            catch (Exception exception)
            {
                // If InitializeComponent throws, Order is never assigned.
                Log.Error(exception, "");
            }
        }

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnExit.PerformClick();
                        break;

                    case Keys.F1:
                        btnInsert.PerformClick();
                        break;

                    case Keys.F2:
                        btnShowList.PerformClick();
                        break;

                    case Keys.Enter:
                        // Enter clicks only when focus is on a UcButtons; on other controls it
                        // does nothing.
                        if (ActiveControl is UcButtons activeButton)
                        {
                            activeButton.PerformClick();
                        }

                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmKhazaneDialog_Load(object sender, EventArgs e)
        {
            btnInsert.Focus();
        }

        private async void btnInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                var newNote = await NoteBusiness.GenerateNewAsync(ContextGuid, Order.Guid, Order.FactorType, Order.TafsilGuid).ConfigureAwait(true);
                // The due date is one minute after the order date, so an order at 10:00 gives
                // 10:01.
                newNote.DateSarResidM = Order.GetDate().AddMinutes(1);

                await new frmNoteNew(ContextGuid, newNote).ShowAsync(this).ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnShowList_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The filter limits the list to notes attached to this order's Guid and factor
                // type.
                var filter = new NoteFilter()
                {
                    AsGuid = Order.Guid,
                    AsType = Order.FactorType,
                };

                await new frmNoteMainNew(ContextGuid, filter).ShowAsync(this).ConfigureAwait(true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Insert and ShowList sit in the flow panel and Exit sits below it; all click, load, close
        /// and key handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmNoteDialog));
            btnInsert = new UcButtons();
            btnShowList = new UcButtons();
            btnExit = new UcButtons();
            pnlHeader = new UcGroupBox();
            flowLayoutPanel1 = new FlowLayoutPanel();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // btnInsert
            // 
            btnInsert.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            btnInsert.CornerType = EnButtonCornerType.AllCorner;
            btnInsert.DisplayText = "[افزودن یادداشت جدید (F1)]";
            btnInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnInsert.IsShowMoreDetails = false;
            btnInsert.Location = new System.Drawing.Point(6, 5);
            btnInsert.Margin = new Padding(4, 5, 4, 5);
            btnInsert.Name = "btnInsert";
            btnInsert.RightToLeft = RightToLeft.Yes;
            btnInsert.Size = new System.Drawing.Size(222, 37);
            btnInsert.TabIndex = 0;
            btnInsert.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnInsert.Type = default(EnButtonType);
            btnInsert.OnClick += btnInsert_OnClick;
            // 
            // btnShowList
            // 
            btnShowList.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            btnShowList.CornerType = EnButtonCornerType.AllCorner;
            btnShowList.DisplayText = "[مشاهده لیست یادادشت ها (F2)]";
            btnShowList.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnShowList.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnShowList.IsShowMoreDetails = false;
            btnShowList.Location = new System.Drawing.Point(6, 52);
            btnShowList.Margin = new Padding(4, 5, 4, 5);
            btnShowList.Name = "btnShowList";
            btnShowList.RightToLeft = RightToLeft.Yes;
            btnShowList.Size = new System.Drawing.Size(222, 37);
            btnShowList.TabIndex = 1;
            btnShowList.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnShowList.Type = default(EnButtonType);
            btnShowList.OnClick += btnShowList_OnClick;
            // 
            // btnExit
            // 
            btnExit.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            btnExit.CornerType = EnButtonCornerType.AllCorner;
            btnExit.DisplayText = "[انصراف]";
            btnExit.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnExit.IsShowMoreDetails = false;
            btnExit.Location = new System.Drawing.Point(24, 282);
            btnExit.Margin = new Padding(4, 5, 4, 5);
            btnExit.Name = "btnExit";
            btnExit.RightToLeft = RightToLeft.Yes;
            btnExit.Size = new System.Drawing.Size(222, 37);
            btnExit.TabIndex = 1;
            btnExit.TitleFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            btnExit.Type = default(EnButtonType);
            btnExit.OnClick += btnExit_OnClick;
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = System.Drawing.Color.Transparent;
            pnlHeader.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            pnlHeader.HeadHeight = 40;
            pnlHeader.IsShowHeader = false;
            pnlHeader.Location = new System.Drawing.Point(0, 0);
            pnlHeader.Margin = new Padding(4, 5, 4, 5);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.RightToLeft = RightToLeft.Yes;
            pnlHeader.Size = new System.Drawing.Size(263, 332);
            pnlHeader.TabIndex = 0;
            pnlHeader.Title = "        عنوان";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            flowLayoutPanel1.Controls.Add(btnInsert);
            flowLayoutPanel1.Controls.Add(btnShowList);
            flowLayoutPanel1.Location = new System.Drawing.Point(19, 12);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(232, 99);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // frmNoteDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(263, 332);
            Controls.Add(flowLayoutPanel1);
            Controls.Add(btnExit);
            Controls.Add(pnlHeader);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNoteDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[مشاهده یادداشت ها]";
            FormClosed += frmBankActivityDialog_FormClosed;
            Load += frmKhazaneDialog_Load;
            KeyDown += frmBankActivityDialog_KeyDown;
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
