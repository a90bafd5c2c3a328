/*
 * Lists every DecimalBusiness record as a button and opens frmProductPrices for the one the user
 * picks. The constructor starts loading on a background task. That task waits until the window
 * handle exists, then posts the button building to the UI thread. An OK result from the price
 * dialog closes this form with OK. If only one record exists, the price dialog opens immediately.
 * Escape closes the form with Cancel.
 */
using EntityCache.Business.Sanadim.Product;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Classes;
using FormCustom.Classes.Base;
using FormCustom.Classes.Enums;
using FormCustom.Interfaces;
using FormCustom.UC;
using ShopDAL.Classes.BaseClasses;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Persistence.Sanadim.Base;
using EntityCache.Persistence.Sanadim.Classes.Accounting.Base;
using Serilog;

namespace AccountingUi.Products.Product.UC
{
    public class frmListDecimal : AccountingBaseForm
    {
	    /// <summary>
	    /// Written by the background load and read by the UI-thread callback it posts.
	    /// </summary>
	    private IEnumerable<DecimalBusiness> _list;

	    private System.ComponentModel.IContainer components = null;
	    private UcGroupBox ucGroupBox1;
	    private FlowLayoutPanel flpListDecimal;

	    public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #region load
        private async Task LoadDataAsync()
        {
	        try
	        {
		        // Gives 60 seconds, counted from here, to the handle wait and the posted callback.
		        // For example, if the handle appears after 61 s, no buttons are built.
		        var token = new System.Threading.CancellationTokenSource(60000).Token;
		        _list = await DecimalBusiness.GetAllAsync(this.ContextGuid, true, default, "");
		        // With no records the panel stays empty and the form stays open.
		        if (_list == null || !_list.Any())
			        return;

		        // The task runs on the thread pool, and BeginInvoke needs a created handle. So it
		        // polls every 100 ms and quits if the form is disposed first.
		        while (!IsHandleCreated)
		        {
			        await Task.Delay(100);
			        if (IsDisposed || token.IsCancellationRequested)
				        return;
		        }

		        if (IsDisposed || token.IsCancellationRequested)
			        return;
		        // Controls must be created and added on the UI thread.
		        this.BeginInvoke((Action)(() =>
		        {
			        // Checked again because the form may be closed between posting and running.
			        if (IsDisposed || token.IsCancellationRequested)
				        return;
			        try
			        {
				        foreach (var item in _list)
				        {
					        // The Guid carries the record's identity to Uc_OnClick. N0 rounds and
					        // groups digits, for example 1234567.8 shows as 1,234,568 under a
					        // comma-grouping culture.
					        var uc = new UcButtons
					        {
						        DisplayText = $"{item.Abstract} {item.NameForDisplay} - {item.LastPrice:N0}",
						        Width = 278,
						        Height = 48,
						        TitleFont = new Font("PeydaWeb ExtBd", 12f),
						        Guid = item.Guid
					        };
					        uc.OnClick += Uc_OnClick;
					        flpListDecimal.Controls.Add(uc);
				        }

				        // The buttons are added first, so cancelling this automatic dialog leaves
				        // the single-button list in place.
				        if (_list.Count() == 1 &&
				            new frmProductPrices(this.ContextGuid, _list.First().Guid).ShowDialog(this) ==
				            DialogResult.OK)
				        {
					        DialogResult = DialogResult.OK;
					        Close();
				        }
			        }
			        catch (Exception ex)
			        {
				        Log.Error(ex, "");
			        }
		        }));
		    }
	        catch (Exception ex)
	        {
		        Log.Error(ex, "");
	        }
        }

        #endregion load

        #region dispose

        private bool _isDisposed;

        protected override void Dispose(bool disposing)
        {
	        try
	        {
		        if (_isDisposed) return;
		        _isDisposed = true;
		        components?.Dispose();
		        base.Dispose(disposing);
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        #endregion dispose

        public frmListDecimal(string contentGuid):base(contentGuid)
        {
	        try
	        {
		        InitializeComponent();
		        // This is fire-and-forget, so the constructor returns before any data arrives.
		        // Load errors are logged inside LoadDataAsync.
		        _ = Task.Run(LoadDataAsync);
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        private void frmListDecimal_KeyDown(object sender, KeyEventArgs e)
        {
	        try
	        {
		        if (e.KeyCode == Keys.Escape)
		        {
			        // Tells the caller that nothing was chosen.
			        DialogResult = DialogResult.Cancel;
			        Close();
		        }
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        private void frmListDecimal_FormClosed(object sender, FormClosedEventArgs e)
        {
	        Dispose(true);
        }

        private void Uc_OnClick(object sender, EventArgs e)
        {
	        try
	        {
		        // Only the buttons built in LoadDataAsync are wired to this handler.
		        var uc = (UcButtons) sender;
		        var frm = new frmProductPrices(ContextGuid, uc.Guid);
		        // The price dialog's OK is passed on as this form's result.
		        if (frm.ShowDialog(this) == DialogResult.OK)
		        {
			        DialogResult = DialogResult.OK;
			        Close();
		        }
	        }
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The panel is added before the group box, so it sits in front of it.
        /// </summary>
        private void InitializeComponent()
        {
	        this.ucGroupBox1 = new UcGroupBox();
	        this.flpListDecimal = new FlowLayoutPanel();
	        this.SuspendLayout();
	        // 
	        // ucGroupBox1
	        // 
	        this.ucGroupBox1.BackColor = Color.Transparent;
	        this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
	        this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
	        this.ucGroupBox1.HeadHeight = 40;
	        this.ucGroupBox1.IsShowHeader = true;
	        this.ucGroupBox1.Location = new Point(13, 14);
	        this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
	        this.ucGroupBox1.Name = "ucGroupBox1";
	        this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
	        this.ucGroupBox1.Size = new Size(336, 356);
	        this.ucGroupBox1.TabIndex = 0;
	        this.ucGroupBox1.Title = "[لیست ارزها]";
	        // 
	        // flpListDecimal
	        // 
	        this.flpListDecimal.AutoScroll = true;
	        this.flpListDecimal.Location = new Point(26, 61);
	        this.flpListDecimal.Name = "flpListDecimal";
	        this.flpListDecimal.Size = new Size(310, 295);
	        this.flpListDecimal.TabIndex = 1;
	        // 
	        // frmListDecimal
	        // 
	        this.AutoScaleDimensions = new SizeF(6F, 13F);
	        this.AutoScaleMode = AutoScaleMode.Font;
	        this.BackColor = Color.FromArgb(252, 252, 255);
	        this.ClientSize = new Size(362, 384);
	        this.Controls.Add(this.flpListDecimal);
	        this.Controls.Add(this.ucGroupBox1);
	        this.KeyPreview = true;
	        this.Name = "frmListDecimal";
	        this.RightToLeft = RightToLeft.Yes;
	        this.StartPosition = FormStartPosition.CenterParent;
	        this.FormClosed += new FormClosedEventHandler(this.frmListDecimal_FormClosed);
	        this.KeyDown += new KeyEventHandler(this.frmListDecimal_KeyDown);
	        this.ResumeLayout(false);
        }

        #endregion
    }
}
