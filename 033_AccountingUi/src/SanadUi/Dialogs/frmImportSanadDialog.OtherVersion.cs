/*
 * Lets the user fill the voucher held in Sanad with lines from one of four sources: an Excel
 * sheet, an attendance file, another stored voucher picked by number, or the clipboard. On success
 * each button's handler sets DialogResult to OK and closes the form, while Escape closes it with
 * Cancel. A handler that throws logs the error and leaves the dialog open, and the Excel and
 * attendance paths also show the message. Closing runs Dispose through FormClosed, so after
 * ShowDialog returns the caller reads Sanad rather than touching the form again.
 */
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.ClipBoard;
using AccountingDal.Classes;
using AccountingDal.Sanad2;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Classes;
using FormCustom.EnUM;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attribute;
using PacketParser.Valid.Valid;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using EntityCache.Cache;
using AccountingDal.Access.Interfaces;
using AccountingDal.Access.Interfaces.Data;

namespace AccountingUi.SanadUi.Dialogs
{
	public class frmImportSanadDialog : CacheBaseForm
	{
		private bool _isDisposed;
		private IContainer components;
		private UcGroupBox ucGroupBox1;
		private UcButtons btnExcel;
		private UcButtons btnHozor;
		private UcButtons btnAnitherSanad;
		private UcButtons btnClipBoard;

		/// <summary>
		/// The voucher being filled. The handlers add to it or clear it, and the attendance path
		/// replaces it.
		/// </summary>
		public SanadBusiness Sanad { get; private set; }
		/// <summary>
		/// Also true once this form's own Dispose has begun, even before the base form has marked
		/// itself disposed.
		/// </summary>
		public new bool IsDisposed
		{
			get { return base.IsDisposed || _isDisposed; }
		}

		/// <summary>
		/// Passed on to the number dialog of the other-voucher path.
		/// </summary>
		public IMenuAccess Access { get; private set; }

		protected override void Dispose(bool disposing)
		{
			try
			{
				// Dispose can run twice, once from FormClosed and again from the owner, so the
				// flag keeps the second call from disposing components again.
				if (_isDisposed)
					return;

				_isDisposed = true;
				components?.Dispose();

				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public frmImportSanadDialog(string contextGuid, SanadBusiness _sanad, IMenuAccess _menu) : base(contextGuid)
		{
			try
			{
				InitializeComponent();

				Sanad = _sanad;
				Access = _menu;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void frmSanadCoverPrint_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// KeyPreview is set, so Escape reaches the form even while a button has focus.
				if (e.KeyCode != Keys.Escape)
					return;

				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void frmSanadCoverPrint_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(true);
		}

		private async void btnExcel_OnClick(object sender, EventArgs e)
		{
			try
			{
				var frm = new Excel.FRMSanad_AddExcel(ContextGuid, false);
				this.CheckVisibility();

				// Nothing changes when the sheet dialog is cancelled or returns no rows.
				if (frm.ShowDialog(this) != DialogResult.OK || frm?.SanadExcelList?.Any() != true)
					return;

				// The existing lines are dropped only after every row has mapped, so cancelling, an
				// empty file or a failing row leaves the voucher as it was.
				var previousLines = Sanad.ListSanad_Det?.ToList() ?? new List<Sanad_DetBusiness>();
				try
				{
					foreach (var item in frm.SanadExcelList)
						await item.MapAsync(ContextGuid, Sanad);
				}
				catch
				{
					// Take out the lines this import added; the voucher keeps the lines it had.
					foreach (var line in (Sanad.ListSanad_Det ?? previousLines).Except(previousLines).ToList())
						await Sanad.RemoveFromListSanad(line.Guid, system);
					// The rethrow reaches the outer catch, which shows the message and keeps the
					// dialog open.
					throw;
				}
				// Removing the old lines by Guid leaves only the imported ones: a voucher with 3
				// lines and a 5-row sheet holds 8 lines after mapping and 5 after this loop.
				foreach (var line in previousLines)
					await Sanad.RemoveFromListSanad(line.Guid, system);

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				this.ShowError(ex.Message, "خطا");
			}
		}

		private async void btnHozor_OnClick(object sender, EventArgs e)
		{
			try
			{
				List<Sanad> listSanad = new List<Sanad>();
				var ofd = new OpenFileDialog { Multiselect = false };
				this.CheckVisibility();

				if (ofd.ShowDialog(this) != DialogResult.OK)
					return;

				// The list only ever holds this one parsed file, so the checks below come down to
				// its List being non-null and non-empty.
				listSanad.Add(new Sanad(ofd.FileName, false));

				if (listSanad == null || listSanad.Count <= 0)
					return;

				if (listSanad.Count == 1 && listSanad[0].List == null)
					return;

				if (listSanad.Count == 1 && listSanad[0].List.Count <= 0)
					return;

				// Mapping runs before the old lines are cleared, so a file that fails to map
				// leaves the current voucher untouched.
				var mapped = await CLSEditSanad.MapperAsync(ContextGuid, listSanad[0]);
				Sanad.ClearListSanad(system);
				// Sanad is replaced by a new object, so the caller must read the Sanad property
				// after OK rather than keep its own reference.
				Sanad = mapped;

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				this.ShowError(ex.Message, "خطا");
			}
		}

		private async void btnAnitherSanad_OnClick(object sender, EventArgs e)
		{
			try
			{
				var frm = new FRMSanadNO(ContextGuid, Access);
				this.CheckVisibility();

				if (frm.ShowDialog(this) != DialogResult.OK)
					return;

				// A number that does not parse becomes 0.
				var sanad = await SanadBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToInt(frm.Number, 0));

				// A voucher that is missing or has no lines is reported and nothing is cleared.
				if (sanad?.ListSanad_Det?.Any() != true)
				{
					this.ShowError(@"سند مورد نظر یافت نشد", "خطا");
					return;
				}

				Sanad.ClearListSanad(system);

				foreach (var item in sanad.ListSanad_Det)
				{
					// Copied lines get a new Guid and are rebound to the current voucher, so they
					// never point back to the source voucher.
					item.AsType = EnSystemKind.Document;
					item.AsGuid = Sanad.Guid;
					item.Guid = Guid.NewGuid();

					await Sanad.AddToListSanadAsync(item);
				}

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				// Failures on this path are logged but not shown, unlike on the Excel and
				// attendance paths.
				Log.Error(ex, "");
			}
		}

		private async void btnClipBoard_OnClick(object sender, EventArgs e)
		{
			try
			{
				// This path always reports OK, even if the clipboard held no usable lines.
				await ClipBoardDataParser.ParseSanadDetailAsync(Sanad);

				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				// Clipboard failures are only logged, and the dialog stays open.
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Lays out the group box and the four buttons 56 pixels apart (y = 66, 122, 178, 234) and
		/// wires their OnClick handlers. It also sets KeyPreview and attaches the KeyDown and
		/// FormClosed handlers, which the Escape and dispose behaviour depend on.
		/// </summary>
		private void InitializeComponent()
		{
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
			this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.ucGroupBox1.IsShowHeader = true;
			this.ucGroupBox1.Location = new System.Drawing.Point(13, 12);
			this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.ucGroupBox1.Name = "ucGroupBox1";
			this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.ucGroupBox1.Size = new System.Drawing.Size(282, 285);
			this.ucGroupBox1.TabIndex = 1;
			this.ucGroupBox1.Title = "دریافت اطلاعات از ...";
			// 
			// btnExcel
			// 
			this.btnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExcel.BackColor = System.Drawing.Color.Transparent;
			this.btnExcel.CornerType = default(FormCustom.UC.EnButtonCornerType);
			this.btnExcel.DisplayText = "فایل اکسل";
			this.btnExcel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.btnExcel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.btnExcel.IsShowMoreDetails = false;
			this.btnExcel.Location = new System.Drawing.Point(42, 66);
			this.btnExcel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnExcel.Name = "btnExcel";
			this.btnExcel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.btnExcel.Size = new System.Drawing.Size(227, 46);
			this.btnExcel.TabIndex = 4;
			this.btnExcel.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
			this.btnExcel.Type = default(FormCustom.UC.EnButtonType);
			this.btnExcel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExcel_OnClick);
			// 
			// btnHozor
			// 
			this.btnHozor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnHozor.BackColor = System.Drawing.Color.Transparent;
			this.btnHozor.CornerType = default(FormCustom.UC.EnButtonCornerType);
			this.btnHozor.DisplayText = "سند حضور و غیاب";
			this.btnHozor.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.btnHozor.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.btnHozor.IsShowMoreDetails = false;
			this.btnHozor.Location = new System.Drawing.Point(42, 122);
			this.btnHozor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnHozor.Name = "btnHozor";
			this.btnHozor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.btnHozor.Size = new System.Drawing.Size(227, 46);
			this.btnHozor.TabIndex = 4;
			this.btnHozor.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
			this.btnHozor.Type = default(FormCustom.UC.EnButtonType);
			this.btnHozor.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnHozor_OnClick);
			// 
			// btnAnitherSanad
			// 
			this.btnAnitherSanad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAnitherSanad.BackColor = System.Drawing.Color.Transparent;
			this.btnAnitherSanad.CornerType = default(FormCustom.UC.EnButtonCornerType);
			this.btnAnitherSanad.DisplayText = "سند دیگر";
			this.btnAnitherSanad.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.btnAnitherSanad.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.btnAnitherSanad.IsShowMoreDetails = false;
			this.btnAnitherSanad.Location = new System.Drawing.Point(42, 178);
			this.btnAnitherSanad.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnAnitherSanad.Name = "btnAnitherSanad";
			this.btnAnitherSanad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.btnAnitherSanad.Size = new System.Drawing.Size(227, 46);
			this.btnAnitherSanad.TabIndex = 4;
			this.btnAnitherSanad.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
			this.btnAnitherSanad.Type = default(FormCustom.UC.EnButtonType);
			this.btnAnitherSanad.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAnitherSanad_OnClick);
			// 
			// btnClipBoard
			// 
			this.btnClipBoard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClipBoard.BackColor = System.Drawing.Color.Transparent;
			this.btnClipBoard.CornerType = default(FormCustom.UC.EnButtonCornerType);
			this.btnClipBoard.DisplayText = "کلیپ بورد";
			this.btnClipBoard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.btnClipBoard.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.btnClipBoard.IsShowMoreDetails = false;
			this.btnClipBoard.Location = new System.Drawing.Point(42, 234);
			this.btnClipBoard.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.btnClipBoard.Name = "btnClipBoard";
			this.btnClipBoard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.btnClipBoard.Size = new System.Drawing.Size(227, 46);
			this.btnClipBoard.TabIndex = 4;
			this.btnClipBoard.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
			this.btnClipBoard.Type = default(FormCustom.UC.EnButtonType);
			this.btnClipBoard.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnClipBoard_OnClick);
			// 
			// frmImportSanadDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(311, 301);
			this.Controls.Add(this.btnClipBoard);
			this.Controls.Add(this.btnAnitherSanad);
			this.Controls.Add(this.btnHozor);
			this.Controls.Add(this.btnExcel);
			this.Controls.Add(this.ucGroupBox1);
			this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.KeyPreview = true;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportSanadDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadCoverPrint_FormClosed);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadCoverPrint_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
