/*
 * Fills a list box with the companies from SqlCompany.GetAll, sorted by Ordinal, as soon as the
 * form is built. It closes with OK only when a company is actually selected.
 */
using AccountingDal.SqlServerMaliYearClass;
using FormCustom.Cache;
using Serilog;
using System;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.WizardForms
{
    /// <summary>
    /// Company picker of the fiscal-year choice: lists the companies of this machine and returns the
    /// one chosen in Current.
    /// </summary>
    public class frmCompanyList : CacheBaseForm
    {
        private readonly ListBox lstCompany;

        public frmCompanyList(string contextGuid) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("انتخاب شرکت");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Width = 360;
            Height = 400;
            // Each item shows its Name property; if the bound type had no such property, WinForms
            // would show ToString instead.
            lstCompany = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };
            var btnOk = new Button { Text = PacketParser.Utilities.GetTranslate("انتخاب"), Dock = DockStyle.Bottom, Height = 32 };
            btnOk.Click += (s, e) => Choose();
            lstCompany.DoubleClick += (s, e) => Choose();
            Controls.Add(lstCompany);
            Controls.Add(btnOk);
            try
            {
                // If GetAll returns null, the null-conditional chain sets DataSource to null, and
                // an exception is only logged; either way the list is empty.
                lstCompany.DataSource = SqlCompany.GetAll()?.OrderBy(q => q.Ordinal).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public SqlCompany Current { get; private set; }

        private void Choose()
        {
            // With nothing selected, Current becomes null and the form stays open, so OK always
            // comes with a company.
            Current = lstCompany.SelectedItem as SqlCompany;
            if (Current == null) return;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
