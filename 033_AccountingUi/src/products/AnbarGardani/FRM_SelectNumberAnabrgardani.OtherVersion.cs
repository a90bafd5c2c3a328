/*
 * Asks for a sheet number, looks up that record through PrdAnbarGardaniBusiness.GetByNumberAsync,
 * and hands the caller the record plus two choices through public members. DialogResult becomes OK
 * only after a record is found. A Yes to the date question sets ChangeDate, and the checkbox state
 * becomes MoveEzafatKosoorat. However the form closes, Dispose(true) runs, and the _isDisposed
 * flag keeps it to one pass.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani
{
    public partial class FRM_SelectNumberAnabrgardani : AccountingBaseForm
    {
        /// <summary>
        /// Set by Dispose so that a second call returns early; IsDisposed also reads it.
        /// </summary>
        private bool _isDisposed;

        public PrdAnbarGardaniBusiness AnbarGardaniObj;

        public bool MoveEzafatKosoorat { get; private set; }

        public bool ChangeDate { get; private set; }

        /// <summary>
        /// Hides the base property so the form counts as disposed once the flag is set, even while
        /// base.IsDisposed is still false.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public FRM_SelectNumberAnabrgardani(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

        public void BTN_Cancel_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public async void BTN_Ok_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Text that does not parse becomes 0, which is then looked up like any other
                // number.
                var AnbarGardani =
                    await PrdAnbarGardaniBusiness.GetByNumberAsync(ContextGuid, Utilities.ParseToInt(TXT_NumberAnbarGardani.Text, 0));
                // A number with no record keeps the dialog open so the user can type another.
                if (AnbarGardani is null)
                {
                    MessageBox.Show(Utilities.GetTranslate("شماره برگه ی انبار گردانی صحیح نمی باشد"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    return;
                }

                // Answering No leaves ChangeDate false.
                if (MessageBox.Show(Utilities.GetTranslate("آیا مایل به تغییر تاریخ  برگه انبارداری جاری به تاریخ این برگه هستید ؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    ChangeDate = true;
                }

                AnbarGardaniObj = AnbarGardani;
                MoveEzafatKosoorat = CB_MoveEzafatKosoorat.Checked;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception)
            {
                MessageBox.Show(Utilities.GetTranslate("شماره برگه ی انبار گردانی صحیح نمی باشد"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        private void FRM_SelectNumberAnabrgardani_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
    }
}
