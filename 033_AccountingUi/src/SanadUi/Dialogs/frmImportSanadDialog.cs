/*
 * Fills the detail lines of a voucher (the SanadBusiness passed in and exposed as Sanad) from one
 * of four sources: an Excel import dialog, an attendance file, another voucher picked by number,
 * or the clipboard. Each button handler asks for its source, changes the lines of Sanad, then sets
 * DialogResult to OK and closes. A cancelled picker returns early and leaves the dialog open. The
 * caller should read Sanad after the dialog closes, because the attendance path replaces the
 * object instead of editing it. Closing the form disposes it, and a flag makes any later Dispose
 * call return at once.
 */
using AccountingDal.ClipBoard;
using AccountingUi.SanadUi.Dialogs;
using AccountingUi.SanadUi.Excel;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using TimeAttendanceDAL.Dal.DALNENORSanad;

namespace AccountingUi.SanadUi.Dialogs
{
    public class frmImportSanadDialog : AccountingBaseForm
    {
	    /// <summary>
	    /// Set by the first Dispose call, so later calls return without disposing twice.
	    /// </summary>
	    private bool _isDisposed;

	    /// <summary>
	    /// Handlers change this voucher in place, except the attendance path, which assigns a newly
	    /// mapped voucher.
	    /// </summary>
	    public SanadBusiness Sanad { get; private set; }

	    private System.ComponentModel.IContainer components;
	    private FormCustom.UC.UcGroupBox ucGroupBox1;
	    private FormCustom.UC.UcButtons btnExcel;
	    private FormCustom.UC.UcButtons btnHozor;
	    private FormCustom.UC.UcButtons btnAnitherSanad;
	    private FormCustom.UC.UcButtons btnClipBoard;

	    public new bool IsDisposed
	    {
		    get
		    {
			    return base.IsDisposed || _isDisposed;
		    }
	    }
        public IMenuAccess Access { get; private set; }
		/// <summary>
		/// The flag is set before base.Dispose, so a nested call returns early. Exceptions are
		/// logged and swallowed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
				{
					return;
				}

				_isDisposed = true;
				components?.Dispose();

				base.Dispose(disposing);
			}
			catch (Exception e)
			{
				Log.Error(e, "");
			}
		}
		/// <summary>
		/// If InitializeComponent throws, the error is only logged, and Sanad and Access stay
		/// unset.
		/// </summary>
		public frmImportSanadDialog(string contextGuid,SanadBusiness _sanad,IMenuAccess _menu) : base(contextGuid)
        {
	        try
	        {
		        InitializeComponent();
		        Sanad = _sanad;
		        Access = _menu;
			}
	        catch (Exception e)
	        {
		        Log.Error(e, "");
	        }
        }

        private void frmSanadCoverPrint_KeyDown(object sender, KeyEventArgs e)
        {
	        try
	        {
		        // Escape closes with Cancel and runs no import.
		        if (e.KeyCode == Keys.Escape)
		        {
			        DialogResult = DialogResult.Cancel;

			        Close();
		        }
			}
	        catch (Exception ex)
	        {
		        Log.Error(ex, "");
	        }
        }

        private void frmSanadCoverPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
	        // Disposes on close, so the caller's own Dispose later hits the flag and does nothing.
	        Dispose(true);
        }

        private async void btnExcel_OnClick(object sender, EventArgs e)
        {
	        // Everything is caught, logged and shown, because an exception escaping an async void
	        // handler would surface on the UI thread.
	        try
	        {
		        var excel = new FRMSanad_AddExcel(ContextGuid, false);
		        Utilities.CheckVisibility(this);
		        // Returns on cancel, or when the dialog produced a null or empty row list.
		        if (excel.ShowDialog(this) != DialogResult.OK || excel?.SanadExcelList?.Any() != true)
		        {
			        return;
		        }
		        // The current lines are dropped only after every row has mapped, so a cancel, an
		        // empty file or a failing row leaves them untouched.
		        var previousLines = Sanad.ListSanad_Det?.ToList() ?? new System.Collections.Generic.List<Sanad_DetBusiness>();

		        try
		        {
			        foreach (var excel_Sanad in excel.SanadExcelList)
			        {
				        // Each row's mapping appends its lines to Sanad, so they sit beside the
				        // old lines until the loop ends.
				        await excel_Sanad.MapAsync(ContextGuid, Sanad);
			        }
		        }
		        catch
		        {
			        // Take out the lines this import added; the voucher keeps the lines it had.
			        foreach (var line in (Sanad.ListSanad_Det ?? previousLines).Except(previousLines).ToList())
			        {
				        await Sanad.RemoveFromListSanad(line.Guid, system);
			        }
			        throw;
		        }
		        // Removing the saved lines by Guid leaves only the imported ones: with 3 old lines
		        // and 5 rows, the list goes from 3 to 8 and then to 5.
		        foreach (var line in previousLines)
		        {
			        await Sanad.RemoveFromListSanad(line.Guid, system);
		        }
		        DialogResult = DialogResult.OK;
		        Close();
			}
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
		        this.ShowError(exception.Message, "خطا");
	        }
        }

        private async void btnHozor_OnClick(object sender, EventArgs e)
        {
	        try
	        {
		        var hozorsunad = new System.Collections.Generic.List<Sanad>();

		        var openFile = new OpenFileDialog() { Multiselect = false };
		        Utilities.CheckVisibility(this);
		        if (openFile.ShowDialog(this) != DialogResult.OK)
		        {
			        return;
		        }

		        hozorsunad.Add(new Sanad(openFile.FileName, false));

		        if (hozorsunad?.Count <= 0)
		        {
			        return;
		        }
		        // A parsed file whose List is null or empty returns early with Sanad unchanged.
		        if (hozorsunad?.Count == 1 && hozorsunad[0].List == null)
		        {
			        return;
		        }
		        if (hozorsunad?.Count == 1 && hozorsunad[0].List?.Count <= 0)
		        {
			        return;
		        }
		        // Mapped before the current lines are cleared, so a file that fails to map leaves
		        // them untouched.
		        var mapped = await CLSEditSanad.MapperAsync(ContextGuid, hozorsunad[0]);
		        Sanad.ClearListSanad(system);
		        // Sanad now points to a different object than the one the caller passed in.
		        Sanad = mapped;

		        DialogResult = DialogResult.OK;
		        Close();

			}
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
		        this.ShowError(exception.Message, "خطا");
	        }
        }

        private async void btnAnitherSanad_OnClick(object sender, EventArgs e)
        {
	        try
	        {
		        var sanadNo =new FRMSanadNO(ContextGuid,Access);
		        Utilities.CheckVisibility(this);
		        if (sanadNo.ShowDialog(this) != DialogResult.OK)
		        {
			        return;
		        }

		        // A number that does not parse becomes 0. A voucher that is missing or has no
		        // lines shows an error and keeps the current lines.
		        var sanad = await SanadBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToInt(sanadNo.Number, 0));

		        if (sanad?.ListSanad_Det?.Any() != true)
		        {
			        this.ShowError(PacketParser.Utilities.GetTranslate("سند مورد نظر یافت نشد"),"خطا");
			        return;
		        }

		        Sanad.ClearListSanad(system);

		        foreach (var item in sanad.ListSanad_Det)
		        {
			        // Each copied line is linked to this voucher and gets a fresh Guid, so it
			        // shares no id with the source voucher's line. The fetched items themselves
			        // are changed.
			        item.AsType = Document.Sanad_Group;
			        item.AsGuid = Sanad.Guid;
			        item.Guid = Guid.NewGuid();
			        await Sanad.AddToListSanadAsync(item, system);
		        }

		        DialogResult = DialogResult.OK;
		        Close();
			}
	        catch (Exception ex)
	        {
		        // Failures here are only logged; no message is shown.
		        Log.Error(ex, "");
	        }
        }

        private async void btnClipBoard_OnClick(object sender, EventArgs e)
        {
	        try
	        {
		        // Parsed clipboard lines are written into Sanad, and the dialog then closes with
		        // OK.
		        await ClipBoardDataParser.ParseSanadDetailAsync(Sanad);

		        DialogResult = DialogResult.OK;
		        Close();
			}
	        catch (Exception exception)
	        {
		        Log.Error(exception, "");
	        }
        }

        /// <summary>
        /// Stacks the four buttons at y 36, 92, 148 and 204, 56 pixels apart, over the group box,
        /// and wires their clicks plus the FormClosed and KeyDown handlers.
        /// </summary>
        private void InitializeComponent()
        {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImportSanadDialog));
	        this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
	        this.btnExcel = new FormCustom.UC.UcButtons();
	        this.btnHozor = new FormCustom.UC.UcButtons();
	        this.btnAnitherSanad = new FormCustom.UC.UcButtons();
	        this.btnClipBoard = new FormCustom.UC.UcButtons();
	        this.SuspendLayout();
	        // 
	        // ucGroupBox1
	        // 
	        this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
	        this.ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
	        this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.ucGroupBox1.HeadHeight = 30;
	        this.ucGroupBox1.IsShowHeader = true;
	        this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
	        this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.ucGroupBox1.Name = "ucGroupBox1";
	        this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	        this.ucGroupBox1.Size = new System.Drawing.Size(311, 260);
	        this.ucGroupBox1.TabIndex = 1;
	        this.ucGroupBox1.Title = "[دریافت اطلاعات از ...]";
	        // 
	        // btnExcel
	        // 
	        this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
	        this.btnExcel.BackColor = System.Drawing.Color.Transparent;
	        this.btnExcel.CornerType = FormCustom.UC.EnButtonCornerType.Down_Top;
	        this.btnExcel.DisplayText = "[فایل اکسل]";
	        this.btnExcel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnExcel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
	        this.btnExcel.IsShowMoreDetails = false;
	        this.btnExcel.Location = new System.Drawing.Point(12, 36);
	        this.btnExcel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.btnExcel.Name = "btnExcel";
	        this.btnExcel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	        this.btnExcel.Size = new System.Drawing.Size(290, 46);
	        this.btnExcel.TabIndex = 4;
	        this.btnExcel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnExcel.Type = FormCustom.UC.EnButtonType.SimpleButton;
	        this.btnExcel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExcel_OnClick);
	        // 
	        // btnHozor
	        // 
	        this.btnHozor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
	        this.btnHozor.BackColor = System.Drawing.Color.Transparent;
	        this.btnHozor.CornerType = FormCustom.UC.EnButtonCornerType.Down_Top;
	        this.btnHozor.DisplayText = "[سند حضور و غیاب]";
	        this.btnHozor.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnHozor.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
	        this.btnHozor.IsShowMoreDetails = false;
	        this.btnHozor.Location = new System.Drawing.Point(12, 92);
	        this.btnHozor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.btnHozor.Name = "btnHozor";
	        this.btnHozor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	        this.btnHozor.Size = new System.Drawing.Size(290, 46);
	        this.btnHozor.TabIndex = 4;
	        this.btnHozor.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnHozor.Type = FormCustom.UC.EnButtonType.SimpleButton;
	        this.btnHozor.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnHozor_OnClick);
	        // 
	        // btnAnitherSanad
	        // 
	        this.btnAnitherSanad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
	        this.btnAnitherSanad.BackColor = System.Drawing.Color.Transparent;
	        this.btnAnitherSanad.CornerType = FormCustom.UC.EnButtonCornerType.Down_Top;
	        this.btnAnitherSanad.DisplayText = "[سند دیگر]";
	        this.btnAnitherSanad.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnAnitherSanad.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
	        this.btnAnitherSanad.IsShowMoreDetails = false;
	        this.btnAnitherSanad.Location = new System.Drawing.Point(12, 148);
	        this.btnAnitherSanad.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.btnAnitherSanad.Name = "btnAnitherSanad";
	        this.btnAnitherSanad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	        this.btnAnitherSanad.Size = new System.Drawing.Size(290, 46);
	        this.btnAnitherSanad.TabIndex = 4;
	        this.btnAnitherSanad.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnAnitherSanad.Type = FormCustom.UC.EnButtonType.SimpleButton;
	        this.btnAnitherSanad.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAnitherSanad_OnClick);
	        // 
	        // btnClipBoard
	        // 
	        this.btnClipBoard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
	        this.btnClipBoard.BackColor = System.Drawing.Color.Transparent;
	        this.btnClipBoard.CornerType = FormCustom.UC.EnButtonCornerType.Down_Top;
	        this.btnClipBoard.DisplayText = "[کلیپ بورد]";
	        this.btnClipBoard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnClipBoard.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
	        this.btnClipBoard.IsShowMoreDetails = false;
	        this.btnClipBoard.Location = new System.Drawing.Point(12, 204);
	        this.btnClipBoard.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.btnClipBoard.Name = "btnClipBoard";
	        this.btnClipBoard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
	        this.btnClipBoard.Size = new System.Drawing.Size(290, 46);
	        this.btnClipBoard.TabIndex = 4;
	        this.btnClipBoard.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.btnClipBoard.Type = FormCustom.UC.EnButtonType.SimpleButton;
	        this.btnClipBoard.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnClipBoard_OnClick);
	        // 
	        // frmImportSanadDialog
	        // 
	        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.BackColor = System.Drawing.Color.White;
	        this.ClientSize = new System.Drawing.Size(311, 260);
	        this.Controls.Add(this.btnClipBoard);
	        this.Controls.Add(this.btnAnitherSanad);
	        this.Controls.Add(this.btnHozor);
	        this.Controls.Add(this.btnExcel);
	        this.Controls.Add(this.ucGroupBox1);
	        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
	        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
	        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
	        this.MaximizeBox = false;
	        this.MinimizeBox = false;
	        this.Name = "frmImportSanadDialog";
	        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
	        this.Text = "[دریافت اطلاعات سند]";
	        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadCoverPrint_FormClosed);
	        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadCoverPrint_KeyDown);
	        this.ResumeLayout(false);

        }
    }
}
