/*
 * Shows one account's code, name and current balance, plus its balance after a voucher, and opens
 * the account report dialogs from buttons or from the keyboard. The constructor stores the account
 * and detail ids, the amount and the voucher number in fields. LoadLables then fills the labels
 * from these fields. When a voucher number is given, AfterSanad computes the balance from the
 * database, and it uses DateSanad to get the voucher's date. The key handler sends F3 and F4
 * through the two buttons, so their guard checks still apply.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Filter_Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace AccountingUi.SanadUi.Forms;

public partial class FRMMoeinReport : AccountingBaseForm
{
    public FRMMoeinReport(string contextGuid, Guid guidMoein, Guid guidTafsil, decimal price, int sanadNo, IMenuAccess menu) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            this.Access = menu;
            _guidMoein = guidMoein;
            _guidTafsil = guidTafsil;
            _Price = price;
            _SanadNO = sanadNo;
            // The four fields are assigned first because LoadLables reads all of them.
            LoadLables();
        }
        catch (Exception ex)
        {
            // If anything fails, the error is only logged and the form still opens, with whatever
            // labels were already filled.
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// ExecuteScalar returns the date from the first matching detail row. If there is no row, the
    /// null result cannot be unboxed and throws, so the catch returns DateTime.MinValue.
    /// </summary>
    private DateTime DateSanad()
    {
        try
        {
            var oConnection = new SqlConnection(ContextGuid.GetSqlConnectionString());
            var oCommand = new SqlCommand("Select isnull(Date,'') from VSanadDetail where SanadNO=@SanadNO", oConnection);
            oCommand.Parameters.AddWithValue("@SanadNO", _SanadNO);
            oConnection.Open();
            var result = (DateTime)oCommand.ExecuteScalar();
            oConnection.Close();
            return result;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Sums credit minus debit for this account over rows dated strictly before the voucher date,
    /// so the voucher's own rows are left out. The outer isnull turns no rows into 0, and then the
    /// amount is added. For example, credits of 500 and debits of 800 give -300, and an amount of
    /// 100 gives -200.
    /// </summary>
    private decimal AfterSanad()
    {
        try
        {
            var oConnection = new SqlConnection(ContextGuid.GetSqlConnectionString());
            var oCommand = new SqlCommand("Select isnull((SELECT sum(isnull([Credit],0)-isnull([Debit],0)) as Mandeh FROM [VSanadDetail] where MoeinGuid=@HTreeGuid and Date<@SanadDate),0)", oConnection)
            {
                CommandType = System.Data.CommandType.Text
            };
            oCommand.Parameters.AddWithValue("@HTreeGuid", _guidMoein);
            oCommand.Parameters.AddWithValue("@SanadDate", DateSanad());
            oConnection.Open();
            var result = (decimal)oCommand.ExecuteScalar();
            oConnection.Close();
            return result + _Price;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            // On failure the label shows zero with no side word, the same as a true zero balance.
            return decimal.Zero;
        }
    }

    private void LoadLables()
    {
        try
        {
            string text = "";
            string check;
            decimal num = default(decimal);
            MoeinBusiness moeinBusiness = MoeinBusiness.Get(ContextGuid, _guidMoein);
            LBLCode.Text = moeinBusiness?.Code.ToString();
            LBLName.Text = moeinBusiness?.Name;
            num = moeinBusiness?.Account ?? decimal.Zero;
            // The label shows the magnitude without a sign, and the sign picks the word. For
            // example, -1500 is formatted as 1,500 followed by the debit word, and zero gets no
            // word.
            string str = Strings.Format(Math.Abs(num), "N0");
            switch (Math.Sign(num))
            {
                case -1:
                    {
                        str += "بدهکار".GetTranslate();
                        break;
                    }
                case 0:
                    str += "";
                    break;
                default:
                    str += "بستانکار".GetTranslate();
                    break;
            }
            LBLMande.Text = str;
            // With no voucher number, nothing is queried: the amount is simply added to the cached
            // account balance, so 1000 plus -1500 shows 500 with the debit word.
            if (_SanadNO == 0)
            {
                str = Strings.Format(Math.Abs(num + _Price), "N0");
                switch (Math.Sign(num + _Price))
                {
                    case -1:
                        check = "بدهکار".GetTranslate();
                        break;
                    case 0:
                        check = "";
                        break;
                    default:
                        check = ("بستانکار".GetTranslate());
                        break;
                }
                str += check;
                LBLAfterSanad.Text = str;
            }
            else
            {
                str = Strings.Format(Math.Abs(AfterSanad()), "N0");
                // AfterSanad is called a second time here, which runs both queries again, once for
                // the text and once for the sign.
                check = Math.Sign(AfterSanad()) switch
                {
                    -1 => ("بدهکار".GetTranslate()),
                    0 => "",
                    _ => ("بستانکار".GetTranslate()),
                };
                str += check;
                LBLAfterSanad.Text = str;
            }
            // The detail name is only looked up when a detail id was given. An unknown id falls
            // back to an empty name.
            if (_guidTafsil != Guid.Empty)
            {
                TafsilBusiness tafsilBusiness = TafsilBusiness.Get(ContextGuid, _guidTafsil);
                text = tafsilBusiness?.Name ?? "";
            }
            // The F4 button keeps its designer text unless a detail name was found.
            if (!Operators.ConditionalCompareObjectEqual(text, "", false))
            {
                BTNMoeinTafsil.Text = "گزارش معین با تفصیل ".GetTranslate() + text + " (F4)".GetTranslate();
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void BTNMoein_Click(object sender, EventArgs e)
    {
        try
        {
            // Without an account id, the click does nothing.
            if (_guidMoein == Guid.Empty)
            {
                return;
            }
            FRMFilterMoein frm = new FRMFilterMoein(ContextGuid, _guidMoein, Access);
            this.CheckVisibility("BTNMoein_Click");
            frm.ShowDialog(this);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    private void BTNMoeinTafsil_Click(object sender, EventArgs e)
    {
        try
        {
            // This report needs both an account id and a detail id.
            if (_guidMoein == Guid.Empty || _guidTafsil == Guid.Empty)
            {
                return;
            }
            FRMFilterForms frm = new FRMFilterForms(ContextGuid, _guidMoein, _guidTafsil);
            this.CheckVisibility("BTNMoeinTafsil_Click");
            frm.ShowDialog(this);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Because the designer sets KeyPreview, these keys reach the form even when a button has
    /// focus.
    /// </summary>
    private void FRMMoeinReport_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
                case Keys.F3:
                    BTNMoein.PerformClick();
                    break;
                case Keys.F4:
                    BTNMoeinTafsil.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
