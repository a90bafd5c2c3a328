/*
 * A small dialog that lets the user choose A4 or A5 and then preview, design or print the report
 * for the reference id passed to the constructor. Each of the three button handlers picks a report
 * factory by the checked radio button, gives it RefrenceId, and then runs one action on it. Errors
 * anywhere are logged and not shown to the user. Closing the form disposes it at once, and a
 * private flag makes later Dispose calls return early and feeds the IsDisposed property.
 */
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;
using PrintV6;
using Serilog;

namespace AccountingUi.Products.Product.ProductsVahed.Catalog
{
    public class frmSelectTypePrint : AccountingBaseForm
    {
		/// <summary>
		/// Set at the start of Dispose so that repeat calls return early.
		/// </summary>
		bool _isdisposed;
		/// <summary>
		/// Hides the base property, so it reads true from the moment Dispose begins and not only
		/// after base disposal ends.
		/// </summary>
		public new bool IsDisposed => base.IsDisposed || _isdisposed;

		private System.ComponentModel.IContainer components = null;
		private UcGroupBox ucGroupBox1;
		private RadioButton rbA4;
		private RadioButton rbA5;
		private UcButtons btnPreview;
		private UcButtons btnDesigningPrint;
		private UcButtons btnPrint;

		/// <summary>
        /// سازنده کلاس فرم
        /// </summary>
        /// <param name="contextGuid">شناسه کانتکست مربوط به این نمونه از فرم</param>
        /// <param name="refrenceId">شناسه آیتم انتخاب شده در لیست پاپ آپ</param>
        public frmSelectTypePrint(string contextGuid,int refrenceId) : base(contextGuid)
        {
	        try
	        {
		        InitializeComponent();
		        // Handed to every report factory the buttons create.
		        RefrenceId = refrenceId;
		        // Starts with A4 selected. Both radio buttons share the form as their container,
		        // so the user can switch between them but cannot clear both.
		        rbA4.Checked = true;
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }

        }

        /// <summary>
        /// شناسه
        /// </summary>
        public int RefrenceId { get; private set; }

		#region dispose

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Dispose can be reached more than once, for example from the FormClosed handler
				// and again by the form's own disposal. The flag turns the second call into a
				// no-op.
				if (_isdisposed) return;
				_isdisposed = true;
				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}

		#endregion dispose

		#region Events

		private void SelectTypePrint_KeyDown(object sender, KeyEventArgs e)
        {
	        try
	        {
		        if (e.KeyCode == Keys.Escape)
			        Close();
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        /// <summary>
        /// This is an async void event handler, so it catches everything itself. An exception that
        /// escaped would go to the UI context, not to the caller.
        /// </summary>
        private async void btnPreview_OnClick(object sender, EventArgs e)
        {
            try
            {
                ReportGenerator reportFactory = null;
                // Both checks run, but the radio buttons are exclusive, so at most one factory is
                // requested.
                if(rbA4.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A4);
                }
                if(rbA5.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A5);
                }

                // If the factory lookup yields null, the click does nothing.
                if(reportFactory != null)
                {
                    // RefrenceId has to be set before the action so the report targets the right
                    // record.
                    reportFactory.RefrenceId = RefrenceId;
                    await reportFactory.PrintPreviewAsync(this);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Uses the same size selection as preview but opens the report designer, which takes no
        /// owner window.
        /// </summary>
        private async void btnDesigningPrint_OnClick(object sender, EventArgs e)
        {
            try
            {
                ReportGenerator reportFactory = null;
                if(rbA4.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A4);
                }
                if(rbA5.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A5);
                }

                if(reportFactory != null)
                {
                    reportFactory.RefrenceId = RefrenceId;
                    await reportFactory.DesignAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same selection again, but it sends the report to print with this form as owner.
        /// </summary>
        private async void btnPrint_OnClick(object sender, EventArgs e)
        {
            try
            {
                ReportGenerator reportFactory = null;
                if (rbA4.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A4);
                }

                if (rbA5.Checked)
                {
                    reportFactory = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.Factor, ENPrintType.A5);
                }

                if (reportFactory != null)
                {
                    reportFactory.RefrenceId = RefrenceId;
                    await reportFactory.PrintAsync(this);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

		#endregion Event

		/// <summary>
		/// Disposes right after closing. Dispose's flag covers any later disposal.
		/// </summary>
		private void frmSelectTypePrint_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(true);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The radio buttons and buttons are children of the form itself, not of the full-size
		/// group box behind them. KeyPreview lets the form see Escape before the focused control
		/// does.
		/// </summary>
		private void InitializeComponent()
		{
			this.ucGroupBox1 = new UcGroupBox();
			this.rbA4 = new RadioButton();
			this.rbA5 = new RadioButton();
			this.btnPreview = new UcButtons();
			this.btnDesigningPrint = new UcButtons();
			this.btnPrint = new UcButtons();
			this.SuspendLayout();
			// 
			// ucGroupBox1
			// 
			this.ucGroupBox1.BackColor = Color.Transparent;
			this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.ucGroupBox1.Dock = DockStyle.Fill;
			this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.ucGroupBox1.HeadHeight = 40;
			this.ucGroupBox1.IsShowHeader = true;
			this.ucGroupBox1.Location = new Point(0, 0);
			this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
			this.ucGroupBox1.Name = "ucGroupBox1";
			this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
			this.ucGroupBox1.Size = new Size(293, 138);
			this.ucGroupBox1.TabIndex = 0;
			this.ucGroupBox1.Title = "[سایز چاپ]";
			// 
			// rbA4
			// 
			this.rbA4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.rbA4.AutoSize = true;
			this.rbA4.BackColor = Color.FromArgb(249, 250, 255);
			this.rbA4.Cursor = Cursors.Hand;
			this.rbA4.ForeColor = Color.Black;
			this.rbA4.Location = new Point(221, 55);
			this.rbA4.Name = "rbA4";
			this.rbA4.Size = new Size(38, 17);
			this.rbA4.TabIndex = 1;
			this.rbA4.TabStop = true;
			this.rbA4.Text = "A4";
			this.rbA4.UseVisualStyleBackColor = false;
			// 
			// rbA5
			// 
			this.rbA5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.rbA5.AutoSize = true;
			this.rbA5.BackColor = Color.FromArgb(249, 250, 255);
			this.rbA5.Cursor = Cursors.Hand;
			this.rbA5.ForeColor = Color.Black;
			this.rbA5.Location = new Point(137, 55);
			this.rbA5.Name = "rbA5";
			this.rbA5.Size = new Size(38, 17);
			this.rbA5.TabIndex = 2;
			this.rbA5.TabStop = true;
			this.rbA5.Text = "A5";
			this.rbA5.UseVisualStyleBackColor = false;
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnPreview.BackColor = Color.Transparent;
			this.btnPreview.CornerType = default(EnButtonCornerType);
			this.btnPreview.DisplayText = "[پیش نمایش]";
			this.btnPreview.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnPreview.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnPreview.IsShowMoreDetails = false;
			this.btnPreview.Location = new Point(198, 91);
			this.btnPreview.Margin = new Padding(4, 5, 4, 5);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.RightToLeft = RightToLeft.Yes;
			this.btnPreview.Size = new Size(85, 30);
			this.btnPreview.TabIndex = 3;
			this.btnPreview.TitleFont = new Font("PeydaWeb SemBd", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.btnPreview.Type = default(EnButtonType);
			this.btnPreview.OnClick += new UcButtons.OnClickEventHandler(this.btnPreview_OnClick);
			// 
			// btnDesigningPrint
			// 
			this.btnDesigningPrint.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnDesigningPrint.BackColor = Color.Transparent;
			this.btnDesigningPrint.CornerType = default(EnButtonCornerType);
			this.btnDesigningPrint.DisplayText = "[طراحی چاپ]";
			this.btnDesigningPrint.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnDesigningPrint.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnDesigningPrint.IsShowMoreDetails = false;
			this.btnDesigningPrint.Location = new Point(100, 91);
			this.btnDesigningPrint.Margin = new Padding(4, 5, 4, 5);
			this.btnDesigningPrint.Name = "btnDesigningPrint";
			this.btnDesigningPrint.RightToLeft = RightToLeft.Yes;
			this.btnDesigningPrint.Size = new Size(90, 30);
			this.btnDesigningPrint.TabIndex = 4;
			this.btnDesigningPrint.TitleFont = new Font("PeydaWeb SemBd", 9.749999F, FontStyle.Bold);
			this.btnDesigningPrint.Type = default(EnButtonType);
			this.btnDesigningPrint.OnClick += new UcButtons.OnClickEventHandler(this.btnDesigningPrint_OnClick);
			// 
			// btnPrint
			// 
			this.btnPrint.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnPrint.BackColor = Color.Transparent;
			this.btnPrint.CornerType = default(EnButtonCornerType);
			this.btnPrint.DisplayText = "[چاپ ]";
			this.btnPrint.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnPrint.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnPrint.IsShowMoreDetails = false;
			this.btnPrint.Location = new Point(13, 91);
			this.btnPrint.Margin = new Padding(4, 5, 4, 5);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.RightToLeft = RightToLeft.Yes;
			this.btnPrint.Size = new Size(79, 30);
			this.btnPrint.TabIndex = 5;
			this.btnPrint.TitleFont = new Font("PeydaWeb SemBd", 9.749999F, FontStyle.Bold);
			this.btnPrint.Type = default(EnButtonType);
			this.btnPrint.OnClick += new UcButtons.OnClickEventHandler(this.btnPrint_OnClick);
			// 
			// frmSelectTypePrint
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(293, 138);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.btnDesigningPrint);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.rbA5);
			this.Controls.Add(this.rbA4);
			this.Controls.Add(this.ucGroupBox1);
			this.ForeColor = Color.FromArgb(252, 252, 255);
			this.KeyPreview = true;
			this.Name = "frmSelectTypePrint";
			this.RightToLeft = RightToLeft.Yes;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "[چاپ]";
			this.FormClosed += new FormClosedEventHandler(this.frmSelectTypePrint_FormClosed);
			this.KeyDown += new KeyEventHandler(this.SelectTypePrint_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
