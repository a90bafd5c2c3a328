using FormCustom;
using FormCustom.Cache;
using AccountingUi.Customers.Customers;
using EntityCache.Business;
using PacketParser;
using Serilog;
using System;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace AccountingUi.Setting;

public partial class FRMSettings : CacheBaseForm
{
	private async void BTNAddMotafaregheCustomer_Click(object sender, EventArgs e)
	{
		try
		{
			DGCustomerMotafareghe.Focus();
			FrmCustomerMainNew frmCustomerMainNew = new FrmCustomerMainNew(ContextGuid, Access, true);
			this.CheckVisibility();
			if (frmCustomerMainNew.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			DGCustomerMotafareghe.Rows.Add();
			DGCustomerMotafareghe[DGMotafaregheID.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = frmCustomerMainNew.SelectedGuid;
			CusCompactBusiness result = await CusCompactBusiness.GetAsync(ContextGuid, system, frmCustomerMainNew.SelectedGuid);
			DGCustomerMotafareghe[DGMotafaregheName.Index, DGCustomerMotafareghe.Rows.Count - 1].Value = result?.FullName;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNCreditEzafatMoein_Click(object sender, EventArgs e)
	{
		try
		{
			FRMKolMoein frm = new FRMKolMoein(ContextGuid);
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_ezafatCreditMoeinGuid = frm.SelectedMoeinGuid;
				MoeinBusiness result = await MoeinBusiness.GetAsync(ContextGuid, _ezafatCreditMoeinGuid);
				LBLCreditEzafatMoein.Text = result?.Name;
				LBLCreditEzafat_CodeMoein.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNCreditEzafat_Click(object sender, EventArgs e)
	{
		try
		{
			FRMTafsil_Main frm;
			if (LBLCreditEzafatMoein.Text == "")
			{
				frm = new FRMTafsil_Main(ContextGuid, Access, "");
			}
			else
			{
				MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, LBLCreditEzafat_CodeMoein.Text.ParseToLong());
				Guid guid = moein?.Guid ?? Guid.Empty;
				frm = new FRMTafsil_Main(ContextGuid, Access, "", guid);
			}
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_ezafatCreditTafsilGuid = frm.SelectedGuid;
				TafsilBusiness result = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Hesab, _ezafatCreditTafsilGuid);
				LBLCreditEzafatTafsil.Text = result?.Name;
				LBLCreditEzafat_CodeTafsil.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNCreditKosoratMoein_Click(object sender, EventArgs e)
	{
		try
		{
			FRMKolMoein frm = new FRMKolMoein(ContextGuid);
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_kosoratCreditMoeinGuid = frm.SelectedMoeinGuid;
				MoeinBusiness result = await MoeinBusiness.GetAsync(ContextGuid, _kosoratCreditMoeinGuid);
				LBLCreditKosoratMoein.Text = result?.Name;
				LBLCreditKosorat_CodeMoein.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNCreditKosorat_Click(object sender, EventArgs e)
	{
		try
		{
			FRMTafsil_Main frm;
			if (LBLCreditKosoratMoein.Text == "")
			{
				frm = new FRMTafsil_Main(ContextGuid, Access, "");
			}
			else
			{
				MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, LBLCreditKosorat_CodeMoein.Text.ParseToLong());
				Guid guid = moein?.Guid ?? Guid.Empty;
				frm = new FRMTafsil_Main(ContextGuid, Access, "", guid);
			}
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_kosoratCreditTafsilGuid = frm.SelectedGuid;
				TafsilBusiness result = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Hesab, _kosoratCreditTafsilGuid);
				LBLCreditKosoratTafsil.Text = result?.Name;
				LBLCreditKosorat_CodeTafsil.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNDebitEzafatMoein_Click(object sender, EventArgs e)
	{
		try
		{
			FRMKolMoein frm = new FRMKolMoein(ContextGuid);
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_ezafatDebitMoeinGuid = frm.SelectedMoeinGuid;
				MoeinBusiness result = await MoeinBusiness.GetAsync(ContextGuid, _ezafatDebitMoeinGuid);
				LBLDebitEzafatMoein.Text = result?.Name;
				LBLDebitEzafat_CodeMoein.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	private async void BTNDebitEzafat_Click(object sender, EventArgs e)
	{
		try
		{
			FRMTafsil_Main frm;
			if (LBLDebitEzafatMoein.Text == "")
			{
				frm = new FRMTafsil_Main(ContextGuid, Access, "");
			}
			else
			{
				MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, LBLDebitEzafat_CodeMoein.Text.ParseToLong());
				Guid guid = moein?.Guid ?? Guid.Empty;
				frm = new FRMTafsil_Main(ContextGuid, Access, "", guid);
			}
			this.CheckVisibility();
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				_ezafatDebitTafsilGuid = frm.SelectedGuid;
				TafsilBusiness result = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Hesab, _ezafatDebitTafsilGuid);
				LBLDebitEzafatTafsil.Text = result?.Name;
				LBLDebitEzafat_CodeTafsil.Text = result?.Code.ToString();
			}
			frm.Dispose();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}
}
