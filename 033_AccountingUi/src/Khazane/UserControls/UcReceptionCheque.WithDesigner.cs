/*
 * Lays out the received-cheque panel with the designer: bank name with suggestions and a search
 * dialog, account number, serial, personal or other-party type, back number, amount, due date in
 * three Shamsi boxes, description, cheque type and Sayadi fields. InitAsync loads bank suggestions
 * and cheque types, waits for a window handle, then copies a ReceptionCheckBusiness into the
 * controls on the UI thread. It also decides whether the amount and the Sayadi fields can be
 * edited. The three date boxes share one handler that keeps Date up to date, and SetDateUi shows
 * that date in words. The owner reads entries through the read-only properties and calls
 * SaveSelectedValueAsync to keep the chosen type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Khazane.Reception.BankCheck;
using AccountingUi.Setting.Key.Key;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.ExtendedControls;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Khazane.UserControls;

public class UcReceptionCheque : UserControl, IHasContext
{
	private IContainer components;

	internal BindingSource ChequeTypeBindingSource;

	internal BindingSource BankSegestBindingSource;

	private DevComponents.DotNetBar.PanelEx panelEx3;

	internal CustomeComboBox cmbChequeType;

	private CheckBox chbSayadi;

	internal NumericUpDown TXTNaghdiYear;

	internal Label Label23;

	internal TextBox TXTNaghdiDesc;

	internal Label lblDateTitle;

	internal TextBoxFa TXTNaghd_Price;

	internal NumericUpDown TXTNaghdiDay;

	internal NumericUpDown TXTNaghdiMonth;

	internal Label LBLNaghd_Price;

	internal Label Label1;

	internal Label label34;

	internal Label LBLNaghdiDate;

	internal Label label3;

	internal Label label19;

	internal Label label21;

	internal TextBox txtChequeMSayadiIdentity;

	internal TextBox txtChequeMName;

	internal TextBox txtChequeMNationalCode;

	private UcButtons BTNSearchBankSuggest;

	internal ComboBox CMBCheckBankSegest;

	internal Label Label10;

	internal RadioButton RBAshkhas;

	internal Label Label7;

	internal TextBox TXTPoshtnomreh;

	internal Label Label6;

	internal RadioButton RBPersonal;

	internal Label Label16;

	internal TextBox TXTCheckHesab;

	internal Label Label13;

	internal TextBox TXTCheck_Number;

	/// <summary>
	/// ContextGuid is null until InitAsync sets it; key handling, the bank search dialog and the
	/// type setting all depend on it.
	/// </summary>
	public string ContextGuid { get; private set; }

	public ReceptionCheckBusiness Cheque { get; private set; }

	public string ChequeTypeKey => "ReceptionChequeType";

	/// <summary>
	/// Date holds the Shamsi text built by TXTNaghdiDay_ValueChanged. It stays null until a date
	/// box changes, and SetDateUi skips the label while it is empty.
	/// </summary>
	public string Date { get; private set; }

	public string SayadiName => txtChequeMName.Text;

	public string SayadiNationalCode => txtChequeMNationalCode.Text;

	public string SayadiIdentity => txtChequeMSayadiIdentity.Text;

	public string Description => TXTNaghdiDesc.Text;

	public long PoshtNomre => PacketParser.Utilities.ParseToLong(TXTPoshtnomreh.Text);

	public bool IsPersonal => RBPersonal.Checked;

	public string HesabNumber => TXTCheckHesab.Text;

	public decimal Price => PacketParser.Utilities.ParseToDecimal(TXTNaghd_Price.Text, 0m);

	/// <summary>
	/// The combo's typed text is returned after FixString, so a bank name that matches no
	/// suggestion is still returned.
	/// </summary>
	public string BankName => PacketParser.Text.FixString(CMBCheckBankSegest.Text);

	public string Number => TXTCheck_Number.Text;

	/// <summary>
	/// The year, month and day are joined as a Shamsi string, for example 1402, 5 and 7 become
	/// "1402/5/7" before conversion.
	/// </summary>
	public DateTime DateM => Calendar.ShamsiToMiladi(TXTNaghdiYear.Value + "/" + TXTNaghdiMonth.Value + "/" + TXTNaghdiDay.Value);

	public bool SayadiRegistered => chbSayadi.Checked;

	/// <summary>
	/// Unboxing requires SelectedValue to hold a short. That matches ValueMember "ChequeTypeShort".
	/// </summary>
	public EnChequeType ChequeType => (EnChequeType)(short)cmbChequeType.SelectedValue;

	public async Task InitAsync(string contextGuid, ReceptionCheckBusiness _str)
	{
		try
		{
			ContextGuid = contextGuid;
			Cheque = _str;
			// This token limits the handle wait and is checked again on the UI thread before any
			// control is filled.
			CancellationToken token = new CancellationTokenSource(60000).Token;
			IEnumerable<SuggestedBankBusiness> seggestionList = await SuggestedBankBusiness.GetAllAsync(ContextGuid);
			await BankBusiness.GetAllAsync(ContextGuid, EnSystem.EnAccounting);
			List<ChequeTypeModel> list = new List<ChequeTypeModel>();
			// One ChequeTypeModel is built per enum member, in declaration order.
			foreach (EnChequeType item in Enum.GetValues(typeof(EnChequeType)))
			{
				list.Add(new ChequeTypeModel(item));
			}
			// BeginInvoke needs a window handle, so this polls every 100 ms until the handle
			// exists. It stops early if the control is disposed or the 60-second token expires.
			while (!IsHandleCreated)
			{
				await Task.Delay(100);
				if (IsDisposed || token.IsCancellationRequested)
				{
					break;
				}
			}
			// The loop only breaks, so this check returns before any UI work is queued.
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			// The async lambda runs on the UI thread as fire-and-forget. Its exceptions are caught
			// and logged inside, because nothing awaits it.
			this.BeginInvoke(new Func<Task>(async () =>
			{
				// The state is checked again on the UI thread, because disposal or timeout can
				// happen between queuing and running.
				if (!IsDisposed && !token.IsCancellationRequested)
				{
					try
					{
						ChequeTypeBindingSource.DataSource = list;
						// All Sayadi fields start disabled. They are re-enabled below only when
						// the cheque type or a stored Sayadi identity calls for it.
						chbSayadi.Enabled = (txtChequeMName.Enabled = (txtChequeMNationalCode.Enabled = (txtChequeMSayadiIdentity.Enabled = false)));
						// A null suggestion list leaves the combo without items.
						BankSegestBindingSource.DataSource = seggestionList?.ToSortableBindingList();
						// The amount stays editable only for a new or a collected cheque. For any
						// other status it is locked.
						if (Cheque.Status != ENUMCheck.Mojod && Cheque.Status != ENUMCheck.vosolshode)
						{
							TXTNaghd_Price.Enabled = false;
						}
						// The stored name is shown as free text, even when no suggestion matches
						// it.
						CMBCheckBankSegest.Text = Cheque.BankName;
						TXTCheckHesab.Text = Cheque.HesabNum;
						TXTCheck_Number.Text = Cheque.Number;
						// Checking one radio button clears the other, because both sit in the same
						// panel.
						if (Cheque.Personal)
						{
							RBPersonal.Checked = true;
						}
						else
						{
							RBAshkhas.Checked = true;
						}
						// N0 groups thousands with no decimals, for example 1250000 becomes
						// 1,250,000 in a culture that uses commas, and the TextChanged handler
						// then rebuilds the amount in words.
						TXTNaghd_Price.Text = Cheque.Price.ToString("N0");
						// An empty conversion result falls back to today's Shamsi date, so the
						// three date boxes always receive a value.
						string dateSh = Calendar.MiladiToShamsi(Cheque.Date);
						if (string.IsNullOrEmpty(dateSh))
						{
							dateSh = Calendar.MiladiToShamsi(DateTime.Now);
						}
						// Each assignment fires TXTNaghdiDay_ValueChanged, so Date is recomputed
						// three times; only the last one sees all three parts.
						TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(dateSh);
						TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(dateSh);
						TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(dateSh);
						TXTPoshtnomreh.Text = Cheque.PoshtNomreh.ToString();
						TXTNaghdiDesc.Text = Cheque.Description;
						txtChequeMSayadiIdentity.Text = Cheque.SayadiIdentity;
						txtChequeMNationalCode.Text = Cheque.SayadiNationalCode;
						txtChequeMName.Text = Cheque.SayadiName;
						chbSayadi.Checked = Cheque.SayadiRegistered;
						// MetaData is created if it is missing, so the ChequeType read below
						// cannot hit null.
						if (Cheque.MetaData == null)
						{
							Cheque.MetaData = new ReceptionChequeMetaData();
						}
						// This raises SelectedValueChanged, whose handler enables fields by type;
						// the flag lines below then also allow for a stored Sayadi identity.
						cmbChequeType.SelectedValue = (short)Cheque.MetaData.ChequeType;
						// The Sayadi fields are enabled when the type is the Sayadi system or an
						// identity is already stored. In both cases the combo is then forced to
						// value 2.
						bool flag = Cheque.MetaData.ChequeType == EnChequeType.Sayadi || !string.IsNullOrEmpty(Cheque.SayadiIdentity);
						chbSayadi.Enabled = flag;
						txtChequeMSayadiIdentity.Enabled = (txtChequeMNationalCode.Enabled = (txtChequeMName.Enabled = flag));
						if (flag)
						{
							cmbChequeType.SelectedValue = (short)2;
						}
						// Only an unsaved cheque (empty Guid) restores the last chosen type from
						// the ChequeTypeKey setting. That overrides the selection made just above.
						if (Cheque.Guid == Guid.Empty)
						{
							await cmbChequeType.SetSelectedValueAsync(ContextGuid, ChequeTypeKey);
						}
					}
					catch (Exception exception2)
					{
						Log.Error(exception2, "");
					}
					// This runs even after a failure above, so the date label is still refreshed.
					SetDateUi();
				}
			}));
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void SetDateUi()
	{
		try
		{
			// The day's text is selected so the next keystroke replaces it.
			TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
			// The label is refreshed only once Date has been set by a date change.
			if (!string.IsNullOrEmpty(Date))
			{
				LBLNaghdiDate.ForeColor = Color.Blue;
				// Date is converted from Shamsi to Miladi and back into a worded Shamsi date,
				// shown in blue.
				LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(Date));
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public async Task KeysDownAsync(KeyEventArgs e)
	{
		try
		{
			switch (e.KeyCode)
			{
			// Return acts like Tab, except in the multiline description, where it is left for new
			// lines.
			case Keys.Return:
				if (TXTNaghdiDesc.Focused)
				{
					break;
				}
				SendKeys.Send("{Tab}");
				break;
			default:
				// Every other key except F2 goes to KeyManagment.
				await new KeyManagment(ContextGuid, this, 0).PressAsync(e);
				break;
			case Keys.F2:
				// F2 opens the bank search exactly as a click on the button does.
				BTNSearchBankSuggest.PerformClick();
				break;
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public async Task<ReturnedSaveFuncInfo> SaveSelectedValueAsync()
	{
		ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
		try
		{
			// The type is saved under ChequeTypeKey. InitAsync reads it back for the next new
			// cheque.
			res.AddReturnedValue((await cmbChequeType.SaveSelecetdValueAsync(ContextGuid, ChequeTypeKey, new CustomeComoBoxModel(EnDataType.String))), ReturnedState._Error);
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
			res.AddReturnedValue(exception, "", "SaveSelectedValueAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\UserControls\\UcReceptionCheque.cs", 157);
		}
		return res;
	}

	/// <summary>
	/// The control stays empty until InitAsync is called.
	/// </summary>
	public UcReceptionCheque()
	{
		InitializeComponent();
	}

	private void BTNSearchBankSuggest_OnClick(object sender, EventArgs e)
	{
		try
		{
			FRMBankCheck fRMBankCheck = new FRMBankCheck(ContextGuid);
			FormCustom.Utilities.CheckVisibility(this, "BTNSearchBankSuggest_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\UserControls\\UcReceptionCheque.cs");
			// Bank name and account are copied only when the dialog returns OK with a selection.
			// Cancel leaves both fields untouched.
			if (fRMBankCheck.ShowDialog(this) == DialogResult.OK && fRMBankCheck.Current != null)
			{
				CMBCheckBankSegest.Text = fRMBankCheck.Current.BankName;
				TXTCheckHesab.Text = fRMBankCheck.Current.AccountNo;
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
	{
		try
		{
			// The Shamsi numbers are joined into a Shamsi string in the same form as DateM, so a
			// day past the month's end is read as its last day, as it is saved.
			Date = TXTNaghdiYear.Value + "/" + TXTNaghdiMonth.Value + "/" + TXTNaghdiDay.Value;
			SetDateUi();
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
	{
		// The amount in words, with a rial suffix, is rebuilt on every text change.
		LBLNaghd_Price.Text = TXTNaghd_Price.Value.AdadToHoroof() + " ریال ";
	}

	/// <summary>
	/// This async void handler relies on KeysDownAsync catching its own exceptions, since none may
	/// escape an event handler.
	/// </summary>
	private async void UcChequeSh_KeyDown(object sender, KeyEventArgs e)
	{
		await KeysDownAsync(e);
	}

	private void TXTNaghdiDay_Enter(object sender, EventArgs e)
	{
		try
		{
			// Selecting the whole text lets typing replace the number instead of appending to it.
			if (sender is NumericUpDown numericUpDown)
			{
				numericUpDown.Select(0, numericUpDown.Text.Length);
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void cmbChequeType_SelectedValueChanged(object sender, EventArgs e)
	{
		try
		{
			if (cmbChequeType.SelectedValue != null)
			{
				EnChequeType enChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;
				// Only the Sayadi-system type enables the checkbox and the three registry fields.
				// Any other type disables all four. A null SelectedValue, as during binding,
				// leaves them as they are.
				chbSayadi.Enabled = enChequeType == EnChequeType.Sayadi;
				txtChequeMNationalCode.Enabled = (txtChequeMName.Enabled = (txtChequeMSayadiIdentity.Enabled = chbSayadi.Enabled));
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	protected override void Dispose(bool disposing)
	{
		// The binding sources belong to components, so they are disposed here together with it.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates the controls, sets their layout and wires the events. The year, month and day boxes
	/// share TXTNaghdiDay_ValueChanged and TXTNaghdiDay_Enter, and the year is bounded to 1370–1500
	/// with a start value of 1387. The search button's OnClick, the amount's TextChanged, the type
	/// combo's SelectedValueChanged and the control's KeyDown are attached here.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.ChequeTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
		this.BankSegestBindingSource = new System.Windows.Forms.BindingSource(this.components);
		this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
		this.BTNSearchBankSuggest = new FormCustom.UC.UcButtons();
		this.CMBCheckBankSegest = new System.Windows.Forms.ComboBox();
		this.Label10 = new System.Windows.Forms.Label();
		this.RBAshkhas = new System.Windows.Forms.RadioButton();
		this.Label7 = new System.Windows.Forms.Label();
		this.TXTPoshtnomreh = new System.Windows.Forms.TextBox();
		this.Label6 = new System.Windows.Forms.Label();
		this.RBPersonal = new System.Windows.Forms.RadioButton();
		this.Label16 = new System.Windows.Forms.Label();
		this.TXTCheckHesab = new System.Windows.Forms.TextBox();
		this.Label13 = new System.Windows.Forms.Label();
		this.TXTCheck_Number = new System.Windows.Forms.TextBox();
		this.cmbChequeType = new FormCustom.ExtendedControls.CustomeComboBox();
		this.chbSayadi = new System.Windows.Forms.CheckBox();
		this.TXTNaghdiYear = new System.Windows.Forms.NumericUpDown();
		this.Label23 = new System.Windows.Forms.Label();
		this.TXTNaghdiDesc = new System.Windows.Forms.TextBox();
		this.lblDateTitle = new System.Windows.Forms.Label();
		this.TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
		this.TXTNaghdiDay = new System.Windows.Forms.NumericUpDown();
		this.TXTNaghdiMonth = new System.Windows.Forms.NumericUpDown();
		this.LBLNaghd_Price = new System.Windows.Forms.Label();
		this.Label1 = new System.Windows.Forms.Label();
		this.label34 = new System.Windows.Forms.Label();
		this.LBLNaghdiDate = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label19 = new System.Windows.Forms.Label();
		this.label21 = new System.Windows.Forms.Label();
		this.txtChequeMSayadiIdentity = new System.Windows.Forms.TextBox();
		this.txtChequeMName = new System.Windows.Forms.TextBox();
		this.txtChequeMNationalCode = new System.Windows.Forms.TextBox();
		((System.ComponentModel.ISupportInitialize)this.ChequeTypeBindingSource).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.BankSegestBindingSource).BeginInit();
		this.panelEx3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiYear).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiDay).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiMonth).BeginInit();
		base.SuspendLayout();
		this.ChequeTypeBindingSource.DataSource = typeof(ChequeTypeModel);
		this.BankSegestBindingSource.DataSource = typeof(EntityCache.Business.SuggestedBankBusiness);
		this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
		this.panelEx3.Controls.Add(this.BTNSearchBankSuggest);
		this.panelEx3.Controls.Add(this.CMBCheckBankSegest);
		this.panelEx3.Controls.Add(this.Label10);
		this.panelEx3.Controls.Add(this.RBAshkhas);
		this.panelEx3.Controls.Add(this.Label7);
		this.panelEx3.Controls.Add(this.TXTPoshtnomreh);
		this.panelEx3.Controls.Add(this.Label6);
		this.panelEx3.Controls.Add(this.RBPersonal);
		this.panelEx3.Controls.Add(this.Label16);
		this.panelEx3.Controls.Add(this.TXTCheckHesab);
		this.panelEx3.Controls.Add(this.Label13);
		this.panelEx3.Controls.Add(this.TXTCheck_Number);
		this.panelEx3.Controls.Add(this.cmbChequeType);
		this.panelEx3.Controls.Add(this.chbSayadi);
		this.panelEx3.Controls.Add(this.TXTNaghdiYear);
		this.panelEx3.Controls.Add(this.Label23);
		this.panelEx3.Controls.Add(this.TXTNaghdiDesc);
		this.panelEx3.Controls.Add(this.lblDateTitle);
		this.panelEx3.Controls.Add(this.TXTNaghd_Price);
		this.panelEx3.Controls.Add(this.TXTNaghdiDay);
		this.panelEx3.Controls.Add(this.TXTNaghdiMonth);
		this.panelEx3.Controls.Add(this.LBLNaghd_Price);
		this.panelEx3.Controls.Add(this.Label1);
		this.panelEx3.Controls.Add(this.label34);
		this.panelEx3.Controls.Add(this.LBLNaghdiDate);
		this.panelEx3.Controls.Add(this.label3);
		this.panelEx3.Controls.Add(this.label19);
		this.panelEx3.Controls.Add(this.label21);
		this.panelEx3.Controls.Add(this.txtChequeMSayadiIdentity);
		this.panelEx3.Controls.Add(this.txtChequeMName);
		this.panelEx3.Controls.Add(this.txtChequeMNationalCode);
		this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
		this.panelEx3.Location = new System.Drawing.Point(1, 1);
		this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		this.panelEx3.Name = "panelEx3";
		this.panelEx3.Size = new System.Drawing.Size(446, 496);
		this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
		this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
		this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
		this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
		this.panelEx3.Style.BorderWidth = 2;
		this.panelEx3.Style.CornerDiameter = 10;
		this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		this.panelEx3.TabIndex = 0;
		this.BTNSearchBankSuggest.BackColor = System.Drawing.Color.Transparent;
		this.BTNSearchBankSuggest.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
		this.BTNSearchBankSuggest.Cursor = System.Windows.Forms.Cursors.Hand;
		this.BTNSearchBankSuggest.DisplayText = "...";
		this.BTNSearchBankSuggest.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.BTNSearchBankSuggest.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		this.BTNSearchBankSuggest.IsShowMoreDetails = true;
		this.BTNSearchBankSuggest.Location = new System.Drawing.Point(16, 74);
		this.BTNSearchBankSuggest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		this.BTNSearchBankSuggest.Name = "BTNSearchBankSuggest";
		this.BTNSearchBankSuggest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.BTNSearchBankSuggest.Size = new System.Drawing.Size(32, 26);
		this.BTNSearchBankSuggest.TabIndex = 72;
		this.BTNSearchBankSuggest.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.BTNSearchBankSuggest.Type = default(FormCustom.UC.EnButtonType);
		this.BTNSearchBankSuggest.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(BTNSearchBankSuggest_OnClick);
		this.CMBCheckBankSegest.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
		this.CMBCheckBankSegest.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
		this.CMBCheckBankSegest.DataSource = this.BankSegestBindingSource;
		this.CMBCheckBankSegest.DisplayMember = "BankName";
		this.CMBCheckBankSegest.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.CMBCheckBankSegest.FormattingEnabled = true;
		this.CMBCheckBankSegest.Location = new System.Drawing.Point(55, 74);
		this.CMBCheckBankSegest.Name = "CMBCheckBankSegest";
		this.CMBCheckBankSegest.Size = new System.Drawing.Size(266, 35);
		this.CMBCheckBankSegest.TabIndex = 4;
		this.CMBCheckBankSegest.ValueMember = "Guid";
		this.Label10.AutoSize = true;
		this.Label10.BackColor = System.Drawing.Color.Transparent;
		this.Label10.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label10.Location = new System.Drawing.Point(385, 77);
		this.Label10.Name = "Label10";
		this.Label10.Size = new System.Drawing.Size(74, 28);
		this.Label10.TabIndex = 79;
		this.Label10.Text = "[بانک :]";
		this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.RBAshkhas.BackColor = System.Drawing.Color.Transparent;
		this.RBAshkhas.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.RBAshkhas.Location = new System.Drawing.Point(206, 102);
		this.RBAshkhas.Name = "RBAshkhas";
		this.RBAshkhas.Size = new System.Drawing.Size(115, 29);
		this.RBAshkhas.TabIndex = 5;
		this.RBAshkhas.Text = "[چک اشخاص]";
		this.RBAshkhas.UseVisualStyleBackColor = false;
		this.Label7.AutoSize = true;
		this.Label7.BackColor = System.Drawing.Color.Transparent;
		this.Label7.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label7.Location = new System.Drawing.Point(392, 107);
		this.Label7.Name = "Label7";
		this.Label7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.Label7.Size = new System.Drawing.Size(62, 28);
		this.Label7.TabIndex = 82;
		this.Label7.Text = "[نوع :]";
		this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.TXTPoshtnomreh.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTPoshtnomreh.Location = new System.Drawing.Point(16, 163);
		this.TXTPoshtnomreh.MaxLength = 15;
		this.TXTPoshtnomreh.Name = "TXTPoshtnomreh";
		this.TXTPoshtnomreh.Size = new System.Drawing.Size(305, 35);
		this.TXTPoshtnomreh.TabIndex = 8;
		this.Label6.AutoSize = true;
		this.Label6.BackColor = System.Drawing.Color.Transparent;
		this.Label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label6.Location = new System.Drawing.Point(354, 201);
		this.Label6.Name = "Label6";
		this.Label6.Size = new System.Drawing.Size(134, 28);
		this.Label6.TabIndex = 80;
		this.Label6.Text = "[شماره حساب :]";
		this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.RBPersonal.BackColor = System.Drawing.Color.Transparent;
		this.RBPersonal.Checked = true;
		this.RBPersonal.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.RBPersonal.Location = new System.Drawing.Point(74, 102);
		this.RBPersonal.Name = "RBPersonal";
		this.RBPersonal.Size = new System.Drawing.Size(115, 29);
		this.RBPersonal.TabIndex = 6;
		this.RBPersonal.TabStop = true;
		this.RBPersonal.Text = "[چک شخصی]";
		this.RBPersonal.UseVisualStyleBackColor = false;
		this.Label16.AutoSize = true;
		this.Label16.BackColor = System.Drawing.Color.Transparent;
		this.Label16.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label16.Location = new System.Drawing.Point(361, 166);
		this.Label16.Name = "Label16";
		this.Label16.Size = new System.Drawing.Size(111, 28);
		this.Label16.TabIndex = 78;
		this.Label16.Text = "[پشت نمره :]";
		this.Label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.TXTCheckHesab.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTCheckHesab.Location = new System.Drawing.Point(16, 195);
		this.TXTCheckHesab.MaxLength = 20;
		this.TXTCheckHesab.Name = "TXTCheckHesab";
		this.TXTCheckHesab.Size = new System.Drawing.Size(305, 35);
		this.TXTCheckHesab.TabIndex = 9;
		this.Label13.AutoSize = true;
		this.Label13.BackColor = System.Drawing.Color.Transparent;
		this.Label13.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label13.Location = new System.Drawing.Point(354, 134);
		this.Label13.Name = "Label13";
		this.Label13.Size = new System.Drawing.Size(132, 28);
		this.Label13.TabIndex = 81;
		this.Label13.Text = "[شماره سریال :]";
		this.Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.TXTCheck_Number.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTCheck_Number.ForeColor = System.Drawing.Color.Red;
		this.TXTCheck_Number.Location = new System.Drawing.Point(16, 131);
		this.TXTCheck_Number.MaxLength = 20;
		this.TXTCheck_Number.Name = "TXTCheck_Number";
		this.TXTCheck_Number.Size = new System.Drawing.Size(305, 35);
		this.TXTCheck_Number.TabIndex = 7;
		this.cmbChequeType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.cmbChequeType.Cursor = System.Windows.Forms.Cursors.Hand;
		this.cmbChequeType.DataSource = this.ChequeTypeBindingSource;
		this.cmbChequeType.DisplayMember = "ChequeTypeStr";
		this.cmbChequeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbChequeType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.cmbChequeType.FormattingEnabled = true;
		this.cmbChequeType.Location = new System.Drawing.Point(14, 227);
		this.cmbChequeType.Name = "cmbChequeType";
		this.cmbChequeType.Size = new System.Drawing.Size(305, 35);
		this.cmbChequeType.TabIndex = 10;
		this.cmbChequeType.ValueMember = "ChequeTypeShort";
		this.cmbChequeType.SelectedValueChanged += new System.EventHandler(cmbChequeType_SelectedValueChanged);
		this.chbSayadi.AutoSize = true;
		this.chbSayadi.BackColor = System.Drawing.Color.Transparent;
		this.chbSayadi.Cursor = System.Windows.Forms.Cursors.Hand;
		this.chbSayadi.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.chbSayadi.Location = new System.Drawing.Point(113, 260);
		this.chbSayadi.Name = "chbSayadi";
		this.chbSayadi.Size = new System.Drawing.Size(333, 32);
		this.chbSayadi.TabIndex = 11;
		this.chbSayadi.Text = "[چک در سامانه صیادی ثبت شده است]";
		this.chbSayadi.UseVisualStyleBackColor = false;
		this.TXTNaghdiYear.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTNaghdiYear.Location = new System.Drawing.Point(160, 10);
		this.TXTNaghdiYear.Maximum = new decimal(new int[4] { 1500, 0, 0, 0 });
		this.TXTNaghdiYear.Minimum = new decimal(new int[4] { 1370, 0, 0, 0 });
		this.TXTNaghdiYear.Name = "TXTNaghdiYear";
		this.TXTNaghdiYear.Size = new System.Drawing.Size(58, 35);
		this.TXTNaghdiYear.TabIndex = 2;
		this.TXTNaghdiYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
		this.TXTNaghdiYear.Value = new decimal(new int[4] { 1387, 0, 0, 0 });
		this.TXTNaghdiYear.ValueChanged += new System.EventHandler(TXTNaghdiDay_ValueChanged);
		this.TXTNaghdiYear.Enter += new System.EventHandler(TXTNaghdiDay_Enter);
		this.Label23.AutoSize = true;
		this.Label23.BackColor = System.Drawing.Color.Transparent;
		this.Label23.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label23.Location = new System.Drawing.Point(384, 390);
		this.Label23.Name = "Label23";
		this.Label23.Size = new System.Drawing.Size(71, 28);
		this.Label23.TabIndex = 53;
		this.Label23.Text = "[شرح :]";
		this.Label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.TXTNaghdiDesc.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTNaghdiDesc.ForeColor = System.Drawing.Color.Black;
		this.TXTNaghdiDesc.Location = new System.Drawing.Point(14, 387);
		this.TXTNaghdiDesc.MaxLength = 200;
		this.TXTNaghdiDesc.Multiline = true;
		this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
		this.TXTNaghdiDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		this.TXTNaghdiDesc.Size = new System.Drawing.Size(305, 98);
		this.TXTNaghdiDesc.TabIndex = 15;
		this.lblDateTitle.AutoSize = true;
		this.lblDateTitle.BackColor = System.Drawing.Color.Transparent;
		this.lblDateTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.lblDateTitle.Location = new System.Drawing.Point(355, 12);
		this.lblDateTitle.Name = "lblDateTitle";
		this.lblDateTitle.Size = new System.Drawing.Size(139, 28);
		this.lblDateTitle.TabIndex = 51;
		this.lblDateTitle.Text = "[تاریخ سررسید:]";
		this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.TXTNaghd_Price.AllowEmpty = false;
		this.TXTNaghd_Price.BackColor = System.Drawing.Color.White;
		this.TXTNaghd_Price.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
		this.TXTNaghd_Price.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
		this.TXTNaghd_Price.BackcolorTooltip = System.Drawing.Color.Red;
		this.TXTNaghd_Price.CurrencyFormat = "N0";
		this.TXTNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTNaghd_Price.ForeColor = System.Drawing.Color.Black;
		this.TXTNaghd_Price.ForeColorTooltip = System.Drawing.Color.Black;
		this.TXTNaghd_Price.GetColoresFromSettingDLL = true;
		this.TXTNaghd_Price.HandleKeydown = false;
		this.TXTNaghd_Price.Location = new System.Drawing.Point(160, 42);
		this.TXTNaghd_Price.MaxLength = 19;
		this.TXTNaghd_Price.Name = "TXTNaghd_Price";
		this.TXTNaghd_Price.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.TXTNaghd_Price.SendShiftTabAfterDown = true;
		this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
		this.TXTNaghd_Price.SendTabAfterEnter = false;
		this.TXTNaghd_Price.SendTabAfterUP = true;
		this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
		this.TXTNaghd_Price.ShowToolTipText = true;
		this.TXTNaghd_Price.Size = new System.Drawing.Size(160, 35);
		this.TXTNaghd_Price.TabIndex = 3;
		this.TXTNaghd_Price.Text = "0";
		this.TXTNaghd_Price.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.TXTNaghd_Price.ToolTipPostFix = "";
		this.TXTNaghd_Price.TootTipDelay = 10000;
		this.TXTNaghd_Price.Value = new decimal(new int[4] { 0, 0, 0, 0 });
		this.TXTNaghd_Price.TextChanged += new System.EventHandler(TXTNaghd_Price_TextChanged);
		this.TXTNaghdiDay.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTNaghdiDay.Location = new System.Drawing.Point(273, 10);
		this.TXTNaghdiDay.Maximum = new decimal(new int[4] { 31, 0, 0, 0 });
		this.TXTNaghdiDay.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.TXTNaghdiDay.Name = "TXTNaghdiDay";
		this.TXTNaghdiDay.Size = new System.Drawing.Size(47, 35);
		this.TXTNaghdiDay.TabIndex = 0;
		this.TXTNaghdiDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
		this.TXTNaghdiDay.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		this.TXTNaghdiDay.ValueChanged += new System.EventHandler(TXTNaghdiDay_ValueChanged);
		this.TXTNaghdiDay.Enter += new System.EventHandler(TXTNaghdiDay_Enter);
		this.TXTNaghdiMonth.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.TXTNaghdiMonth.Location = new System.Drawing.Point(224, 10);
		this.TXTNaghdiMonth.Maximum = new decimal(new int[4] { 12, 0, 0, 0 });
		this.TXTNaghdiMonth.Minimum = new decimal(new int[4] { 1, 0, 0, 0 });
		this.TXTNaghdiMonth.Name = "TXTNaghdiMonth";
		this.TXTNaghdiMonth.Size = new System.Drawing.Size(43, 35);
		this.TXTNaghdiMonth.TabIndex = 1;
		this.TXTNaghdiMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
		this.TXTNaghdiMonth.Value = new decimal(new int[4] { 1, 0, 0, 0 });
		this.TXTNaghdiMonth.ValueChanged += new System.EventHandler(TXTNaghdiDay_ValueChanged);
		this.TXTNaghdiMonth.Enter += new System.EventHandler(TXTNaghdiDay_Enter);
		this.LBLNaghd_Price.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.LBLNaghd_Price.BackColor = System.Drawing.Color.Transparent;
		this.LBLNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.LBLNaghd_Price.ForeColor = System.Drawing.Color.Blue;
		this.LBLNaghd_Price.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.LBLNaghd_Price.Location = new System.Drawing.Point(8, 40);
		this.LBLNaghd_Price.Name = "LBLNaghd_Price";
		this.LBLNaghd_Price.Size = new System.Drawing.Size(146, 29);
		this.LBLNaghd_Price.TabIndex = 46;
		this.LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
		this.LBLNaghd_Price.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.Label1.AutoSize = true;
		this.Label1.BackColor = System.Drawing.Color.Transparent;
		this.Label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.Label1.Location = new System.Drawing.Point(386, 45);
		this.Label1.Name = "Label1";
		this.Label1.Size = new System.Drawing.Size(70, 28);
		this.Label1.TabIndex = 45;
		this.Label1.Text = "[مبلغ :]";
		this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.label34.AutoSize = true;
		this.label34.BackColor = System.Drawing.Color.Transparent;
		this.label34.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.label34.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.label34.Location = new System.Drawing.Point(343, 357);
		this.label34.Name = "label34";
		this.label34.Size = new System.Drawing.Size(143, 28);
		this.label34.TabIndex = 68;
		this.label34.Text = "[شناسه صیادی :]";
		this.label34.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.LBLNaghdiDate.BackColor = System.Drawing.Color.Transparent;
		this.LBLNaghdiDate.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.LBLNaghdiDate.ForeColor = System.Drawing.Color.Blue;
		this.LBLNaghdiDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.LBLNaghdiDate.Location = new System.Drawing.Point(3, 7);
		this.LBLNaghdiDate.Name = "LBLNaghdiDate";
		this.LBLNaghdiDate.Size = new System.Drawing.Size(151, 29);
		this.LBLNaghdiDate.TabIndex = 52;
		this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
		this.LBLNaghdiDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.label3.AutoSize = true;
		this.label3.BackColor = System.Drawing.Color.Transparent;
		this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.label3.Location = new System.Drawing.Point(367, 230);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(99, 28);
		this.label3.TabIndex = 66;
		this.label3.Text = "[نوع چک:]";
		this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.label19.AutoSize = true;
		this.label19.BackColor = System.Drawing.Color.Transparent;
		this.label19.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.label19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.label19.Location = new System.Drawing.Point(325, 292);
		this.label19.Name = "label19";
		this.label19.Size = new System.Drawing.Size(175, 28);
		this.label19.TabIndex = 66;
		this.label19.Text = "[کد ملی/اقتصادی :]";
		this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.label21.AutoSize = true;
		this.label21.BackColor = System.Drawing.Color.Transparent;
		this.label21.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.label21.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.label21.Location = new System.Drawing.Point(343, 325);
		this.label21.Name = "label21";
		this.label21.Size = new System.Drawing.Size(150, 28);
		this.label21.TabIndex = 69;
		this.label21.Text = "[نام طرف حساب :]";
		this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		this.txtChequeMSayadiIdentity.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.txtChequeMSayadiIdentity.ForeColor = System.Drawing.Color.Red;
		this.txtChequeMSayadiIdentity.Location = new System.Drawing.Point(15, 354);
		this.txtChequeMSayadiIdentity.MaxLength = 20;
		this.txtChequeMSayadiIdentity.Name = "txtChequeMSayadiIdentity";
		this.txtChequeMSayadiIdentity.Size = new System.Drawing.Size(305, 35);
		this.txtChequeMSayadiIdentity.TabIndex = 14;
		this.txtChequeMName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.txtChequeMName.ForeColor = System.Drawing.Color.Black;
		this.txtChequeMName.Location = new System.Drawing.Point(15, 322);
		this.txtChequeMName.MaxLength = 200;
		this.txtChequeMName.Name = "txtChequeMName";
		this.txtChequeMName.Size = new System.Drawing.Size(305, 35);
		this.txtChequeMName.TabIndex = 13;
		this.txtChequeMNationalCode.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999f, System.Drawing.FontStyle.Bold);
		this.txtChequeMNationalCode.ForeColor = System.Drawing.Color.Black;
		this.txtChequeMNationalCode.Location = new System.Drawing.Point(15, 290);
		this.txtChequeMNationalCode.MaxLength = 20;
		this.txtChequeMNationalCode.Name = "txtChequeMNationalCode";
		this.txtChequeMNationalCode.Size = new System.Drawing.Size(305, 35);
		this.txtChequeMNationalCode.TabIndex = 12;
		base.AutoScaleDimensions = new System.Drawing.SizeF(12f, 30f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.Transparent;
		base.Controls.Add(this.panelEx3);
		this.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		base.Name = "UcReceptionCheque";
		base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		base.Size = new System.Drawing.Size(446, 496);
		base.KeyDown += new System.Windows.Forms.KeyEventHandler(UcChequeSh_KeyDown);
		((System.ComponentModel.ISupportInitialize)this.ChequeTypeBindingSource).EndInit();
		((System.ComponentModel.ISupportInitialize)this.BankSegestBindingSource).EndInit();
		this.panelEx3.ResumeLayout(false);
		this.panelEx3.PerformLayout();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiYear).EndInit();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiDay).EndInit();
		((System.ComponentModel.ISupportInitialize)this.TXTNaghdiMonth).EndInit();
		base.ResumeLayout(false);
	}
}
