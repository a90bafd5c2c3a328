/*
 * Shows a dialog that edits a caller-supplied ReceptionChequeFilter for received cheques. The
 * constructor starts SetDataAsync in the background, which loads banks and cash boxes into the
 * location combo and launches LoadTafsilAsync and LoadPlaceAsync to fill the two read-only name
 * boxes. Every background path waits for the window handle and then marshals onto the UI thread
 * with BeginInvoke. The pick and clear handlers write a Guid into Filter and restart the matching
 * name lookup under the shared _loadTafsilToken. btnFinish_OnClick copies the combo and radio
 * states back into Filter before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using AccountingUi.Desc;
using AccountingUi.Properties;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.ExtendedControls;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Check.Check;

public class frmChequeMFilter : AccountingBaseForm
{
	/// <summary>
	/// Set only by Dispose and folded into IsDisposed, so background loops and queued UI callbacks
	/// stop once the form is closed.
	/// </summary>
	private bool _isDisposed;

	/// <summary>
	/// Shared by the four pick and clear handlers, which each cancel the previous lookup and create
	/// a fresh 60-second source. A newer request therefore supersedes an older one, and Dispose
	/// cancels whatever is pending.
	/// </summary>
	private CancellationTokenSource _loadTafsilToken = new CancellationTokenSource();

	private IContainer components;

	private UcGroupBox ucGroupBox1;

	private System.Windows.Forms.Label label2;

	private System.Windows.Forms.Label label3;

	internal DescriptionTextBox txtPardazandeName;

	private UcButtons btnSearchPardazande;

	internal CustomeComboBox cmbBankSandouq;

	private UcButtons btnCancel;

	private UcButtons btnFinish;

	private BindingSource TafsilBindingSource;

	internal CustomeComboBox cmbSayadyRegistered;

	private System.Windows.Forms.Label label1;

	internal DescriptionTextBox txtReciver;

	private UcButtons btnReciver;

	internal PictureBox picRemovePlace;

	internal PictureBox picRemoveTafsil;

	private Panel panel1;

	private RadioButton rbtnImpersonalCheques;

	private RadioButton rbtnPersonalCheques;

	private RadioButton rbtnAllCheques;

	/// <summary>
	/// The handlers and btnFinish_OnClick assign its properties directly, so a picked payer or
	/// receiver is already written even if the dialog is then cancelled.
	/// </summary>
	public ReceptionChequeFilter Filter { get; private set; }

	public IMenuAccess Access { get; private set; }

	/// <summary>
	/// Only ENUMCheck.kharjshode enables the receiver picker and its clear icon in SetDataAsync.
	/// </summary>
	public ENUMCheck? ChequeStatus { get; private set; }

	public new bool IsDisposed => base.IsDisposed || _isDisposed;

	private async Task SetDataAsync(CancellationToken token = default(CancellationToken))
	{
		try
		{
			IEnumerable<BankBusiness> bankList = await BankBusiness.GetAllAsync(base.ContextGuid, base.system, "", token, true, "");
			IEnumerable<SandoghBusiness> list = await SandoghBusiness.GetAllAsync(base.ContextGuid, base.system, "", true, "", token);
			// The placeholder row has Guid.Empty and sorts by Name with the real entries. If it is
			// chosen, btnFinish_OnClick stores Guid.Empty as DebitTafsilGuid.
			List<TafsilBusiness> tafsilList = new List<TafsilBusiness>
			{
				new TafsilBusiness(base.ContextGuid)
				{
					Guid = Guid.Empty,
					Name = PacketParser.Utilities.GetTranslate("[لطفا محل چک را انتخاب نمایید ...]")
				}
			};
			if (bankList != null && bankList.Any())
			{
				tafsilList.AddRange(bankList.Select((BankBusiness q) => q.Tafsil));
			}

			if (list != null && list.Any())
			{
				tafsilList.AddRange(list.Select((SandoghBusiness q) => q.Tafsil));
			}

			// Fired without awaiting, so the two name boxes fill independently of the combo
			// binding. Both use the same token as this method.
			Task.Run(() => LoadTafsilAsync(token));
			Task.Run(() => LoadPlaceAsync(token));
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			// BeginInvoke needs a window handle, and the constructor starts this work before the
			// form is shown. Polling every 100 ms covers that gap.
			while (!IsHandleCreated)
			{
				await Task.Delay(100);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}

			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			BeginInvoke(new Action(delegate
			{
				// Checked again because the form may close between queuing this delegate and
				// running it.
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}

				try
				{
					TafsilBindingSource.DataSource = tafsilList?.OrderBy((TafsilBusiness q) => q.Name).ToSortableBindingList(token);
					// The stored location is preselected only when it is non-empty.
					if ((Filter?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
					{
						cmbBankSandouq.SelectedValue = Filter.DebitTafsilGuid.Value;
					}

					// The mapping null→0, true→1, false→2 follows the order of the combo items and
					// is reversed in btnFinish_OnClick.
					if (!Filter.IsSayadiRegistered.HasValue)
					{
						cmbSayadyRegistered.SelectedIndex = 0;
					}
					else if (Filter.IsSayadiRegistered.Value)
					{
						cmbSayadyRegistered.SelectedIndex = 1;
					}
					else
					{
						cmbSayadyRegistered.SelectedIndex = 2;
					}

					if (!Filter.IsPersonal.HasValue)
					{
						rbtnAllCheques.Checked = true;
					}
					else if (Filter.IsPersonal.Value)
					{
						rbtnPersonalCheques.Checked = true;
					}
					else
					{
						rbtnImpersonalCheques.Checked = true;
					}

					// Both controls are enabled together, and only when the status is kharjshode.
					btnReciver.Enabled = (picRemovePlace.Enabled = ChequeStatus == ENUMCheck.kharjshode);
				}
				catch (Exception ex3)
				{
					Log.Error(ex3, "");
				}
			}));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async Task LoadTafsilAsync(CancellationToken token = default(CancellationToken))
	{
		try
		{
			string creditTafsilName = "";
			// A null or empty TafsilGuid leaves the name as "". picRemoveTafsil_Click relies on
			// this to blank the box after clearing the Guid.
			if ((Filter.TafsilGuid ?? Guid.Empty) != Guid.Empty)
			{
				creditTafsilName = (await TafsilBusiness.GetAsync(base.ContextGuid, system, Filter.TafsilGuid.Value))?.Name ?? "";
			}

			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			while (!IsHandleCreated)
			{
				await Task.Delay(100);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}

			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			BeginInvoke(new Action(delegate
			{
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}

				try
				{
					txtPardazandeName.Text = creditTafsilName;
				}
				catch (Exception ex2)
				{
					Log.Error(ex2, "");
				}
			}));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async Task LoadPlaceAsync(CancellationToken token = default(CancellationToken))
	{
		try
		{
			string place = "";
			// Same empty-Guid rule as LoadTafsilAsync, so picRemovePlace_Click blanks txtReciver.
			if ((Filter.PlaceGuid ?? Guid.Empty) != Guid.Empty)
			{
				place = (await TafsilBusiness.GetAsync(base.ContextGuid, system, Filter.PlaceGuid.Value))?.Name ?? "";
			}

			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			while (!IsHandleCreated)
			{
				await Task.Delay(100);
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}

			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}

			BeginInvoke(new Action(delegate
			{
				if (IsDisposed || token.IsCancellationRequested)
				{
					return;
				}

				try
				{
					txtReciver.Text = place;
				}
				catch (Exception ex2)
				{
					Log.Error(ex2, "");
				}
			}));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	protected override void Dispose(bool disposing)
	{
		try
		{
			// Dispose can be reached from FormClosed and again from normal disposal. The flag
			// makes the cleanup run once.
			if (!_isDisposed)
			{
				_isDisposed = true;
				_loadTafsilToken?.Cancel();
				_loadTafsilToken = null;
				components?.Dispose();
				base.Dispose(disposing);
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public frmChequeMFilter(string contextGuid, ReceptionChequeFilter filter, ENUMCheck? st, IMenuAccess _menu)
		: base(contextGuid)
	{
		try
		{
			InitializeComponent();
			Filter = filter;
			Access = _menu;
			ChequeStatus = st;
			// Started with no token, so the initial load is stopped only by the IsDisposed checks.
			Task.Run(() => SetDataAsync());
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void frmChequeMFilter_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			switch (e.KeyCode)
			{
			case Keys.F5:
				btnFinish.PerformClick();
				break;
			case Keys.Escape:
				btnCancel.PerformClick();
				break;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void btnCancel_OnClick(object sender, EventArgs e)
	{
		try
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void btnFinish_OnClick(object sender, EventArgs e)
	{
		try
		{
			// Index -1 matches no case and leaves IsSayadiRegistered unchanged.
			switch (cmbSayadyRegistered.SelectedIndex)
			{
			case 0:
				Filter.IsSayadiRegistered = null;
				break;
			case 1:
				Filter.IsSayadiRegistered = true;
				break;
			case 2:
				Filter.IsSayadiRegistered = false;
				break;
			}

			// A null SelectedValue keeps the previous DebitTafsilGuid.
			if (cmbBankSandouq.SelectedValue != null)
			{
				Filter.DebitTafsilGuid = (Guid)cmbBankSandouq.SelectedValue;
			}

			if (rbtnAllCheques.Checked)
			{
				Filter.IsPersonal = null;
			}
			else if (rbtnPersonalCheques.Checked)
			{
				Filter.IsPersonal = true;
			}
			else
			{
				Filter.IsPersonal = false;
			}

			base.DialogResult = DialogResult.OK;
			Close();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void btnSearchPardazande_OnClick(object sender, EventArgs e)
	{
		try
		{
			FrmCustomerMainNew frmCustomerMainNew = new FrmCustomerMainNew(base.ContextGuid, Access, true);
			if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK)
			{
				// Filter is updated before the lookup starts, because LoadTafsilAsync reads the
				// Guid from Filter rather than taking it as an argument.
				Filter.TafsilGuid = frmCustomerMainNew.SelectedGuid;
				_loadTafsilToken?.Cancel();
				// Cancelling first makes any earlier lookup drop its result, so a slower older
				// request cannot overwrite this name. The 60000 ms timeout also cancels this
				// lookup if it runs too long.
				_loadTafsilToken = new CancellationTokenSource(60000);
				CancellationToken token = _loadTafsilToken.Token;
				Task.Run(() => LoadTafsilAsync(token));
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void frmChequeMFilter_FormClosed(object sender, FormClosedEventArgs e)
	{
		// Closing disposes the form at once, which also cancels any pending lookup.
		Dispose(disposing: true);
	}

	private void btnReciver_OnClick(object sender, EventArgs e)
	{
		try
		{
			FrmCustomerMainNew frmCustomerMainNew = new FrmCustomerMainNew(base.ContextGuid, Access, true);
			if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK)
			{
				Filter.PlaceGuid = frmCustomerMainNew.SelectedGuid;
				_loadTafsilToken?.Cancel();
				_loadTafsilToken = new CancellationTokenSource(60000);
				CancellationToken token = _loadTafsilToken.Token;
				// Shares _loadTafsilToken with the payer handlers, so picking a receiver also
				// cancels a payer lookup still in flight.
				Task.Run(() => LoadPlaceAsync(token));
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void picRemoveTafsil_Click(object sender, EventArgs e)
	{
		try
		{
			// After the Guid is cleared, the reload writes "" into txtPardazandeName.
			Filter.TafsilGuid = null;
			_loadTafsilToken?.Cancel();
			_loadTafsilToken = new CancellationTokenSource(60000);
			CancellationToken token = _loadTafsilToken.Token;
			Task.Run(() => LoadTafsilAsync(token));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private void picRemovePlace_Click(object sender, EventArgs e)
	{
		try
		{
			// Clearing PlaceGuid and reloading empties txtReciver the same way.
			Filter.PlaceGuid = null;
			_loadTafsilToken?.Cancel();
			_loadTafsilToken = new CancellationTokenSource(60000);
			CancellationToken token = _loadTafsilToken.Token;
			Task.Run(() => LoadPlaceAsync(token));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	/// <summary>
	/// The three cmbSayadyRegistered items must stay in this order, because SetDataAsync and
	/// btnFinish_OnClick map by index. cmbBankSandouq binds through TafsilBindingSource, showing
	/// Name and returning Guid.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(frmChequeMFilter));
		ucGroupBox1 = new UcGroupBox();
		label2 = new System.Windows.Forms.Label();
		label3 = new System.Windows.Forms.Label();
		txtPardazandeName = new DescriptionTextBox(components);
		btnSearchPardazande = new UcButtons();
		cmbBankSandouq = new CustomeComboBox();
		TafsilBindingSource = new BindingSource(components);
		btnCancel = new UcButtons();
		btnFinish = new UcButtons();
		cmbSayadyRegistered = new CustomeComboBox();
		label1 = new System.Windows.Forms.Label();
		txtReciver = new DescriptionTextBox(components);
		btnReciver = new UcButtons();
		picRemovePlace = new PictureBox();
		picRemoveTafsil = new PictureBox();
		panel1 = new Panel();
		rbtnAllCheques = new RadioButton();
		rbtnPersonalCheques = new RadioButton();
		rbtnImpersonalCheques = new RadioButton();
		((ISupportInitialize)TafsilBindingSource).BeginInit();
		((ISupportInitialize)picRemovePlace).BeginInit();
		((ISupportInitialize)picRemoveTafsil).BeginInit();
		panel1.SuspendLayout();
		SuspendLayout();
		// ucGroupBox1
		ucGroupBox1.BackColor = Color.Transparent;
		ucGroupBox1.DisplayFont = new Font("B Yekan", 12f, FontStyle.Regular, GraphicsUnit.Point, 178);
		ucGroupBox1.Dock = DockStyle.Fill;
		ucGroupBox1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		ucGroupBox1.HeadHeight = 30;
		ucGroupBox1.IsShowHeader = true;
		ucGroupBox1.Location = new Point(0, 0);
		ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
		ucGroupBox1.Name = "ucGroupBox1";
		ucGroupBox1.RightToLeft = RightToLeft.Yes;
		ucGroupBox1.Size = new Size(351, 340);
		ucGroupBox1.TabIndex = 0;
		ucGroupBox1.Title = "[جستجوی پیشرفته در اسناد دریافتنی]";
		// label2
		label2.AutoSize = true;
		label2.BackColor = Color.FromArgb(249, 250, 255);
		label2.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		label2.ForeColor = Color.FromArgb(106, 123, 132);
		label2.Location = new Point(280, 36);
		label2.Name = "label2";
		label2.Size = new Size(65, 20);
		label2.TabIndex = 65;
		label2.Text = "[پردازنده:]";
		label2.TextAlign = ContentAlignment.MiddleCenter;
		// label3
		label3.AutoSize = true;
		label3.BackColor = Color.FromArgb(249, 250, 255);
		label3.Font = new Font("B Yekan", 9.75f);
		label3.ForeColor = Color.FromArgb(106, 123, 132);
		label3.Location = new Point(277, 67);
		label3.Name = "label3";
		label3.Size = new Size(65, 20);
		label3.TabIndex = 65;
		label3.Text = "[محل چک:]";
		label3.TextAlign = ContentAlignment.MiddleCenter;
		// txtPardazandeName
		txtPardazandeName.ContextGuid = null;
		txtPardazandeName.Dest = null;
		txtPardazandeName.DestType = default(TicketTargetEnum);
		txtPardazandeName.Enabled = false;
		txtPardazandeName.Font = new Font("B Yekan", 9.75f);
		txtPardazandeName.ForeColor = Color.FromArgb(106, 123, 132);
		txtPardazandeName.Location = new Point(84, 33);
		txtPardazandeName.Name = "txtPardazandeName";
		txtPardazandeName.ReadOnly = true;
		txtPardazandeName.Section = default(DescSection);
		txtPardazandeName.Size = new Size(187, 27);
		txtPardazandeName.Src = null;
		txtPardazandeName.SrcType = default(TicketTargetEnum);
		txtPardazandeName.TabIndex = 201;
		txtPardazandeName.TabStop = false;
		// btnSearchPardazande
		btnSearchPardazande.BackColor = Color.Transparent;
		btnSearchPardazande.CornerType = EnButtonCornerType.Rounded;
		btnSearchPardazande.DisplayText = "...";
		btnSearchPardazande.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnSearchPardazande.Guid = Guid.Empty;
		btnSearchPardazande.IsShowMoreDetails = true;
		btnSearchPardazande.Location = new Point(47, 33);
		btnSearchPardazande.Margin = new Padding(4, 5, 4, 5);
		btnSearchPardazande.Name = "btnSearchPardazande";
		btnSearchPardazande.RightToLeft = RightToLeft.Yes;
		btnSearchPardazande.Size = new Size(30, 26);
		btnSearchPardazande.TabIndex = 202;
		btnSearchPardazande.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnSearchPardazande.Type = default(EnButtonType);
		btnSearchPardazande.OnClick += btnSearchPardazande_OnClick;
		// cmbBankSandouq
		cmbBankSandouq.Cursor = Cursors.Hand;
		cmbBankSandouq.DataSource = TafsilBindingSource;
		cmbBankSandouq.DisplayMember = "Name";
		cmbBankSandouq.DropDownStyle = ComboBoxStyle.DropDownList;
		cmbBankSandouq.Font = new Font("B Yekan", 9.75f);
		cmbBankSandouq.FormattingEnabled = true;
		cmbBankSandouq.Location = new Point(13, 64);
		cmbBankSandouq.Name = "cmbBankSandouq";
		cmbBankSandouq.Size = new Size(258, 28);
		cmbBankSandouq.TabIndex = 203;
		cmbBankSandouq.ValueMember = "Guid";
		// TafsilBindingSource
		TafsilBindingSource.DataSource = typeof(TafsilBusiness);
		// btnCancel
		btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		btnCancel.BackColor = Color.Transparent;
		btnCancel.CornerType = default(EnButtonCornerType);
		btnCancel.DisplayText = "[انصراف (Esc)]";
		btnCancel.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnCancel.Guid = Guid.Empty;
		btnCancel.IsShowMoreDetails = false;
		btnCancel.Location = new Point(13, 300);
		btnCancel.Margin = new Padding(4, 5, 4, 5);
		btnCancel.Name = "btnCancel";
		btnCancel.RightToLeft = RightToLeft.Yes;
		btnCancel.Size = new Size(324, 30);
		btnCancel.TabIndex = 207;
		btnCancel.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnCancel.Type = default(EnButtonType);
		btnCancel.OnClick += btnCancel_OnClick;
		// btnFinish
		btnFinish.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		btnFinish.BackColor = Color.Transparent;
		btnFinish.CornerType = default(EnButtonCornerType);
		btnFinish.DisplayText = "[اعمال فیلتر (F5)]";
		btnFinish.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnFinish.Guid = Guid.Empty;
		btnFinish.IsShowMoreDetails = false;
		btnFinish.Location = new Point(13, 260);
		btnFinish.Margin = new Padding(4, 5, 4, 5);
		btnFinish.Name = "btnFinish";
		btnFinish.RightToLeft = RightToLeft.Yes;
		btnFinish.Size = new Size(324, 30);
		btnFinish.TabIndex = 206;
		btnFinish.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnFinish.Type = EnButtonType.Primary;
		btnFinish.OnClick += btnFinish_OnClick;
		// cmbSayadyRegistered
		cmbSayadyRegistered.Cursor = Cursors.Hand;
		cmbSayadyRegistered.DisplayMember = "Name";
		cmbSayadyRegistered.DropDownStyle = ComboBoxStyle.DropDownList;
		cmbSayadyRegistered.Font = new Font("B Yekan", 9.75f);
		cmbSayadyRegistered.FormattingEnabled = true;
		cmbSayadyRegistered.Items.AddRange(new object[3] { "همه چک ها", "چک هایی که در سامانه صیادی ثبت شده اند", "چک هایی که در سامانه صیادی ثبت نشده اند" });
		cmbSayadyRegistered.Location = new Point(13, 96);
		cmbSayadyRegistered.Name = "cmbSayadyRegistered";
		cmbSayadyRegistered.Size = new Size(258, 28);
		cmbSayadyRegistered.TabIndex = 203;
		cmbSayadyRegistered.ValueMember = "Guid";
		// label1
		label1.AutoSize = true;
		label1.BackColor = Color.FromArgb(249, 250, 255);
		label1.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		label1.ForeColor = Color.FromArgb(106, 123, 132);
		label1.Location = new Point(280, 132);
		label1.Name = "label1";
		label1.Size = new Size(55, 20);
		label1.TabIndex = 65;
		label1.Text = "[گیرنده:]";
		label1.TextAlign = ContentAlignment.MiddleCenter;
		// txtReciver
		txtReciver.ContextGuid = null;
		txtReciver.Dest = null;
		txtReciver.DestType = default(TicketTargetEnum);
		txtReciver.Enabled = false;
		txtReciver.Font = new Font("B Yekan", 9.75f);
		txtReciver.ForeColor = Color.FromArgb(106, 123, 132);
		txtReciver.Location = new Point(84, 129);
		txtReciver.Name = "txtReciver";
		txtReciver.ReadOnly = true;
		txtReciver.Section = default(DescSection);
		txtReciver.Size = new Size(187, 27);
		txtReciver.Src = null;
		txtReciver.SrcType = default(TicketTargetEnum);
		txtReciver.TabIndex = 201;
		txtReciver.TabStop = false;
		// btnReciver
		btnReciver.BackColor = Color.Transparent;
		btnReciver.CornerType = EnButtonCornerType.Rounded;
		btnReciver.DisplayText = "...";
		btnReciver.Enabled = false;
		btnReciver.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnReciver.Guid = Guid.Empty;
		btnReciver.IsShowMoreDetails = true;
		btnReciver.Location = new Point(47, 130);
		btnReciver.Margin = new Padding(4, 5, 4, 5);
		btnReciver.Name = "btnReciver";
		btnReciver.RightToLeft = RightToLeft.Yes;
		btnReciver.Size = new Size(30, 26);
		btnReciver.TabIndex = 202;
		btnReciver.TitleFont = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		btnReciver.Type = default(EnButtonType);
		btnReciver.OnClick += btnReciver_OnClick;
		// picRemovePlace
		picRemovePlace.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		picRemovePlace.BackColor = Color.FromArgb(249, 250, 255);
		picRemovePlace.Enabled = false;
		picRemovePlace.Image = Resources.delete1;
		picRemovePlace.Location = new Point(13, 130);
		picRemovePlace.Name = "picRemovePlace";
		picRemovePlace.Size = new Size(30, 26);
		picRemovePlace.SizeMode = PictureBoxSizeMode.Zoom;
		picRemovePlace.TabIndex = 208;
		picRemovePlace.TabStop = false;
		picRemovePlace.Click += picRemovePlace_Click;
		// picRemoveTafsil
		picRemoveTafsil.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		picRemoveTafsil.BackColor = Color.FromArgb(249, 250, 255);
		picRemoveTafsil.Image = Resources.delete1;
		picRemoveTafsil.Location = new Point(13, 32);
		picRemoveTafsil.Name = "picRemoveTafsil";
		picRemoveTafsil.Size = new Size(30, 26);
		picRemoveTafsil.SizeMode = PictureBoxSizeMode.Zoom;
		picRemoveTafsil.TabIndex = 208;
		picRemoveTafsil.TabStop = false;
		picRemoveTafsil.Click += picRemoveTafsil_Click;
		// panel1
		panel1.BackColor = Color.FromArgb(249, 250, 255);
		panel1.Controls.Add(rbtnImpersonalCheques);
		panel1.Controls.Add(rbtnPersonalCheques);
		panel1.Controls.Add(rbtnAllCheques);
		panel1.Location = new Point(6, 162);
		panel1.Name = "panel1";
		panel1.Size = new Size(339, 38);
		panel1.TabIndex = 209;
		// rbtnAllCheques
		rbtnAllCheques.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		rbtnAllCheques.AutoSize = true;
		rbtnAllCheques.BackColor = Color.FromArgb(249, 250, 255);
		rbtnAllCheques.Checked = true;
		rbtnAllCheques.Cursor = Cursors.Hand;
		rbtnAllCheques.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		rbtnAllCheques.ForeColor = Color.FromArgb(98, 116, 125);
		rbtnAllCheques.Location = new Point(241, 8);
		rbtnAllCheques.Name = "rbtnAllCheques";
		rbtnAllCheques.Size = new Size(91, 24);
		rbtnAllCheques.TabIndex = 16;
		rbtnAllCheques.TabStop = true;
		rbtnAllCheques.Text = "[همه چک ها]";
		rbtnAllCheques.UseVisualStyleBackColor = false;
		// rbtnPersonalCheques
		rbtnPersonalCheques.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		rbtnPersonalCheques.AutoSize = true;
		rbtnPersonalCheques.BackColor = Color.FromArgb(249, 250, 255);
		rbtnPersonalCheques.Cursor = Cursors.Hand;
		rbtnPersonalCheques.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		rbtnPersonalCheques.ForeColor = Color.FromArgb(98, 116, 125);
		rbtnPersonalCheques.Location = new Point(122, 8);
		rbtnPersonalCheques.Name = "rbtnPersonalCheques";
		rbtnPersonalCheques.Size = new Size(113, 24);
		rbtnPersonalCheques.TabIndex = 16;
		rbtnPersonalCheques.Text = "[چک های شخصی]";
		rbtnPersonalCheques.UseVisualStyleBackColor = false;
		// rbtnImpersonalCheques
		rbtnImpersonalCheques.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		rbtnImpersonalCheques.AutoSize = true;
		rbtnImpersonalCheques.BackColor = Color.FromArgb(249, 250, 255);
		rbtnImpersonalCheques.Cursor = Cursors.Hand;
		rbtnImpersonalCheques.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		rbtnImpersonalCheques.ForeColor = Color.FromArgb(98, 116, 125);
		rbtnImpersonalCheques.Location = new Point(3, 8);
		rbtnImpersonalCheques.Name = "rbtnImpersonalCheques";
		rbtnImpersonalCheques.Size = new Size(116, 24);
		rbtnImpersonalCheques.TabIndex = 16;
		rbtnImpersonalCheques.Text = "[چک های اشخاص]";
		rbtnImpersonalCheques.UseVisualStyleBackColor = false;
		// frmChequeMFilter
		AutoScaleDimensions = new SizeF(8f, 20f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(351, 340);
		Controls.Add(panel1);
		Controls.Add(picRemoveTafsil);
		Controls.Add(picRemovePlace);
		Controls.Add(btnCancel);
		Controls.Add(btnFinish);
		Controls.Add(cmbSayadyRegistered);
		Controls.Add(cmbBankSandouq);
		Controls.Add(btnReciver);
		Controls.Add(btnSearchPardazande);
		Controls.Add(txtReciver);
		Controls.Add(txtPardazandeName);
		Controls.Add(label1);
		Controls.Add(label3);
		Controls.Add(label2);
		Controls.Add(ucGroupBox1);
		Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		Icon = (Icon)resources.GetObject("$this.Icon");
		Margin = new Padding(4, 5, 4, 5);
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "frmChequeMFilter";
		StartPosition = FormStartPosition.CenterScreen;
		Text = "[جستجوی پیشرفته اسناد دریافتنی]";
		FormClosed += frmChequeMFilter_FormClosed;
		KeyDown += frmChequeMFilter_KeyDown;
		((ISupportInitialize)TafsilBindingSource).EndInit();
		((ISupportInitialize)picRemovePlace).EndInit();
		((ISupportInitialize)picRemoveTafsil).EndInit();
		panel1.ResumeLayout(false);
		panel1.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
