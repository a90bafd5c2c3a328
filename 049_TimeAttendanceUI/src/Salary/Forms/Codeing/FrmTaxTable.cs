/*
 * A dialog for adding or editing one income tax table entry: year, start and end dates, a price
 * range, a tax percentage, an initial value and a description. The plain constructor creates a new
 * entry and fills the controls at once. The id constructor hands LoadDataAsync to a Waiter; that
 * method fetches or creates the entry and then fills the form. On accept, GetData copies the
 * controls back into _clsTaxTable, TaxTableValidation checks it, and SaveAsync stores it before
 * the dialog closes. _clsTaxTable is the state shared by FillForm, GetData and the save path, so
 * it must be set before any of them runs.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using Serilog;
using TimeAttendance.ValidatorAttribute.Salary.Codeing;
using TimeAttendanceDAL.Dal.Salary;

using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Forms.Codeing
{
    public partial class FrmTaxTable : FormExtention
    {
        /// <summary>
        /// The edit constructor replaces this caption. FrmTaxTable_Load translates whichever text
        /// is here and shows it as the window title.
        /// </summary>
        private string Frm_Text = "[افزودن میزان مالیات بر درآمد حقوق ماهانه]";
        private TaxTable _clsTaxTable;

        private string _searchString = "";

        private CancellationTokenSource _loadDataToken = null;
        private CancellationTokenSource _searchToken = null;
        /// <summary>
        /// Set at the start of Dispose, so IsDisposed reports true while base disposal is still
        /// running.
        /// </summary>
        private bool _isDisposed;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeated Dispose call returns here, so the tokens and components are released
                // at most once.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancelling before disposing lets a pending load see the token. If GetAsync
                // observes it, LoadDataAsync takes its cancel branch and skips FillForm.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so closing the form does not
                // throw.
                Log.Error(ex, "");
            }
        }

        public FrmTaxTable(string contextGuid)
                : base(contextGuid, true, true)
        {
            try
            {
                InitializeComponent();
                // The entry must exist before FillForm, which reads every property of it.
                _clsTaxTable = new TaxTable(ContextGuid);
                Frm_Text = "[افزودن میزان مالیات بر درآمد حقوق ماهانه]";
                FillForm();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        public FrmTaxTable(string contextGuid, int id)
                : base(contextGuid, true, true)
        {
            InitializeComponent();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            // The Waiter receives the already started LoadDataAsync task. The form is filled from
            // inside that task, not by this constructor.
            var waiter = new FormCustom.Waiting.Waiter("بارگذاری داده", this, LoadDataAsync(id, token));

            Frm_Text = "[ویرایش میزان مالیات بر درآمد حقوق ماهانه]";
        }

        /// <summary>
        /// Runs inside the Waiter started by the id constructor. A non-positive id or a failed load
        /// gives a fresh unsaved entry; the form is filled once the entry is set. A cancelled load
        /// leaves _clsTaxTable and the form as they were.
        /// </summary>
        private async Task LoadDataAsync(int taxTableId, CancellationToken token)
        {
            try
            {
                if (taxTableId > 0)
                {
                    _clsTaxTable = await TaxTable.GetAsync(ContextGuid, taxTableId, token);
                }
                else
                {
                    _clsTaxTable = new TaxTable(ContextGuid);
                }
            }
            catch (OperationCanceledException)
            {
                //task cancelled we dont care about it
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                _clsTaxTable = new TaxTable(ContextGuid);
            }
            FillForm();
        }

        private void FillForm()
        {
            TxtYear.Text = _clsTaxTable.Year.ToString();
            // Stored dates are Gregorian; MiladiToCalture turns them into the text the date boxes
            // display.
            TxtStartDate.Text = Calendar.MiladiToCalture(_clsTaxTable.StartDateM);
            TxtEndDate.Text = Calendar.MiladiToCalture(_clsTaxTable.EndDateM);
            TxtFromPrice.Text = _clsTaxTable.FromPrice.ToString();
            TxtToPrice.Text = _clsTaxTable.ToPrice.ToString();
            TxtTaxPrecentage.Text = _clsTaxTable.TaxPercentage.ToString();
            TxtInitValue.Text = _clsTaxTable.InitialValue.ToString();

            TxtDescription.Text = _clsTaxTable.Description;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The base OK event is routed to the same handler as the accept button.
            base.OK_Click += new CrmEventHandler(BtnAccept_Click);
            BtnCancel.Click += new EventHandler(base.BtnCancel_Click);
            // These two controls are registered as allowed to stay empty; the other inputs are
            // not.
            objsCanEmpty.Add(TxtDescription);
            objsCanEmpty.Add(TxtInitValue);
        }

        private void GetData()
        {
            // GetData mirrors FillForm. Dates are read from MiladiDate rather than parsed back
            // from the box text.
            _clsTaxTable.Year = Utilities.ParseToShort(TxtYear.Text);
            _clsTaxTable.StartDateM = TxtStartDate.MiladiDate;
            _clsTaxTable.EndDateM = TxtEndDate.MiladiDate;
            _clsTaxTable.FromPrice = Utilities.ParseToDecimal(TxtFromPrice.Text);
            _clsTaxTable.ToPrice = Utilities.ParseToDecimal(TxtToPrice.Text);
            _clsTaxTable.TaxPercentage = Utilities.ParseToDecimal(TxtTaxPrecentage.Text);
            _clsTaxTable.InitialValue = Utilities.ParseToDecimal(TxtInitValue.Text);
            _clsTaxTable.Description = TxtDescription.Text;
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                GetData();
                // Yes or Ignore saves. Cancel closes without saving. Any other result leaves the
                // dialog open so the user can correct the input.
                DialogResult validate = TaxTableValidation.CheckValidation(ContextGuid, _clsTaxTable, true);

                if (validate == DialogResult.Yes || validate == DialogResult.Ignore)
                {
                    bool isSuccessfull = await _clsTaxTable.SaveAsync();

                    // A failed save still closes the dialog, with Cancel as the result. The change
                    // state is reset before Close.
                    DialogResult = isSuccessfull ? DialogResult.OK : DialogResult.Cancel;
                    ResetControlChanged();
                    Close();
                }
                else if (validate == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and the dialog stays open with the values
                // already copied into _clsTaxTable.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        private void FrmTaxTable_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = Utilities.GetTranslate(Frm_Text);
                this.Text = Frm_Text;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }
    }
}
