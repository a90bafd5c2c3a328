/*
 * Fills the fields from the passed account. On save it copies them back into that same object
 * before validating, so the caller's instance holds the typed values even when validation or
 * saving stops. The save button and the base form's OK_Click both run BtnSave_Click. A validation
 * answer of Yes or Ignore lets the save go ahead. A successful save closes the form with OK;
 * otherwise the form stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendance.ValidatorAttribute.Salary.Codeing;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendanceUI.Salary.Forms.Codeing;

/// <summary>
/// Adds or edits one pay-slip account (the account list's add and edit buttons): its name, codes, whether it is
/// taxable and insured, and a description. The account is checked by its validator, then saved; OK once saved.
/// </summary>
public class FrmHesab : FormExtention
{
    /// <summary>
    /// The caller's account object is edited in place: Id 0 means a new account, anything else an
    /// existing one.
    /// </summary>
    private readonly FishHesab _hesab;
    private readonly TextBox TxtName = new TextBox { Name = "TxtName", Dock = DockStyle.Top };
    private readonly NumericUpDown TxtCodeMoein = new NumericUpDown { Name = "TxtCodeMoein", Dock = DockStyle.Top, Maximum = decimal.MaxValue };
    private readonly NumericUpDown TxtCodeTafsil = new NumericUpDown { Name = "TxtCodeTafsil", Dock = DockStyle.Top, Maximum = decimal.MaxValue };
    private readonly CheckBox ChkTaxable = new CheckBox { Name = "ChkTaxable", Text = "مشمول مالیات", Dock = DockStyle.Top };
    private readonly CheckBox ChkInsurance = new CheckBox { Name = "ChkInsurance", Text = "مشمول بیمه", Dock = DockStyle.Top };
    private readonly TextBox TxtDescription = new TextBox { Name = "TxtDescription", Dock = DockStyle.Top };
    private readonly Button BtnSave = new Button { Name = "BtnSave", Text = "ثبت (F5)", Dock = DockStyle.Bottom };

    public FrmHesab(string contextGuid, FishHesab hesab) : base(contextGuid, true, true)
    {
        _hesab = hesab;
        Name = nameof(FrmHesab);
        // The title follows the same Id test, so an account with Id 0 opens as "add" and any other
        // as "edit".
        Text = hesab.Id == 0 ? "افزودن حساب" : "ویرایش حساب";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(380, 300);
        // Controls docked Top stack with the last one added at the top, so they are added
        // bottom-up. The name label, added last among them, ends up first, and the save button
        // sits docked at the bottom.
        Controls.Add(TxtDescription);
        Controls.Add(new Label { Text = "توضیحات", Dock = DockStyle.Top });
        Controls.Add(ChkInsurance);
        Controls.Add(ChkTaxable);
        Controls.Add(TxtCodeTafsil);
        Controls.Add(new Label { Text = "کد تفصیلی", Dock = DockStyle.Top });
        Controls.Add(TxtCodeMoein);
        Controls.Add(new Label { Text = "کد معین", Dock = DockStyle.Top });
        Controls.Add(TxtName);
        Controls.Add(new Label { Text = "نام حساب", Dock = DockStyle.Top });
        Controls.Add(BtnSave);
        TxtName.Text = hesab.Name;
        TxtCodeMoein.Value = hesab.CodeMoein;
        TxtCodeTafsil.Value = hesab.CodeTafsil;
        ChkTaxable.Checked = hesab.Taxable;
        ChkInsurance.Checked = hesab.Insurance;
        TxtDescription.Text = hesab.Description;
        BtnSave.Click += BtnSave_Click;
        // The base form's OK_Click runs the same save as the button, so both paths validate and
        // store identically.
        OK_Click += BtnSave_Click;
    }

    private async void BtnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // Every field is written into the account before validation, so a rejected or failed
            // save still leaves the typed values in the caller's object.
            _hesab.Name = TxtName.Text;
            _hesab.CodeMoein = (long)TxtCodeMoein.Value;
            _hesab.CodeTafsil = (long)TxtCodeTafsil.Value;
            _hesab.Taxable = ChkTaxable.Checked;
            _hesab.Insurance = ChkInsurance.Checked;
            _hesab.Description = TxtDescription.Text;
            var dr = await CodeingHesabCheckValidation.CheckValidationAsync(ContextGuid, _hesab, true);
            // Any validation answer other than Yes or Ignore (for example No or Cancel) stops here
            // and leaves the form open for correction.
            if (dr != DialogResult.Yes && dr != DialogResult.Ignore)
                return;
            // When SaveAsync returns false, nothing more happens and the form stays open with the
            // values entered.
            if (await _hesab.SaveAsync())
            {
                // The base form's record of changed controls is reset once the account is stored,
                // and then the form closes with OK.
                ResetControlChanged();
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
}
