using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// The login: hosts the steps of EnLoginStep one at a time (the step forms of this folder) and
    /// closes with OK once a fiscal year is opened. Its callers read ContextGuid (the context the
    /// opened year lives in), CurrentMaliYear and DialogResult.
    /// </summary>
    public class frmLogin : AccountingBaseForm
    {
        /// <summary>Mode of FRMMain's year switch: the year is already open, only the cashier logs in.</summary>
        public const int ModeCashierOnly = 2;

        private readonly string _contextGuidVersion5;
        private readonly ENSource _source;
        private readonly int _mode;
        private readonly FiscalYearHolder _holder;
        private readonly Panel _pnlStep;
        private Form _stepForm;
        private SqlCompany _company;
        private bool _isDisposed;

        public EnLoginStep Step { get; private set; }

        public SqlMaliYears CurrentMaliYear
        {
            get => _holder.CurrentMaliYear;
            private set => _holder.CurrentMaliYear = value;
        }

        public CacheContext Context { get; private set; }

        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public frmLogin(string contextGuid, string contextGuidVersion5, ENSource source, int mode) : base(contextGuid)
        {
            _contextGuidVersion5 = contextGuidVersion5;
            _source = source;
            _mode = mode;
            Context = new CacheContext(contextGuid);
            _holder = new FiscalYearHolder(this, OnMaliYearSelectAsync, OnExitRequestAsync, OnBackRequestAsync,
                OnMaliYearManageAsync, OnCompanyManageAsync, OnLoginRequestAsync, ShowStepAsync, OnActionResponseAsync,
                OnApplicationSelectAsync, OnBackUpRequestAsync);

            _pnlStep = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(507, 260);
            Controls.Add(_pnlStep);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmLogin";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "ورود";
            Load += frmLogin_Load;
            // Closed in any other way than by an opened year, the login counts as cancelled.
            FormClosing += (s, e) => { if (DialogResult != DialogResult.OK) DialogResult = DialogResult.Cancel; };
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The owner disposes the form once it has read the result; a second call does nothing.
                if (_isDisposed) return;
                _isDisposed = true;
                _stepForm?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void frmLogin_Load(object sender, EventArgs e)
        {
            try
            {
                // The lock service starts with the login (its notify window waits for this form's
                // handle); FRMMain's year switch has it running and only needs the cashier step.
                if (_mode != ModeCashierOnly) _ = _holder.ActivationAsync(ContextGuid, _source);
                await ShowStepAsync(_mode == ModeCashierOnly ? EnLoginStep.SelectCashier : EnLoginStep.SelectFiscalYear);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Steps

        /// <summary>
        /// Puts the form of the step into the login window. A step whose form is not in this
        /// folder keeps the current step and says so.
        /// </summary>
        private async Task ShowStepAsync(EnLoginStep step)
        {
            try
            {
                var version = Application.ProductVersion;
                Form frm = step switch
                {
                    EnLoginStep.SelectFiscalYear => new FrmSelectMaliYear(ContextGuid, _contextGuidVersion5,
                        OnMaliYearSelectAsync, OnExitRequestAsync, mali => OnMaliYearManageAsync(mali, _company)),
                    EnLoginStep.CompanyMain => new frm02_CompanyMain(ContextGuid, _company ?? new SqlCompany(), _holder),
                    EnLoginStep.FiscqalYearMain => new frmMaliYearMain(ContextGuid, CurrentMaliYear ?? new SqlMaliYears(),
                        OnMaliYearCreatedAsync, OnBackRequestAsync),
                    EnLoginStep.ExchangeKey => new frm11_ExchangeKey(ContextGuid, _contextGuidVersion5, version, _holder),
                    EnLoginStep.ConnectionString => new frm12_InitialConnectionString(ContextGuid,
                        CurrentMaliYear?.ConnectionString ?? "", _holder),
                    _ => null
                };

                if (frm == null)
                {
                    var res = new ReturnedSaveFuncInfo();
                    res.AddError(EnSystem.Main, PacketParser.Utilities.GetTranslate("این مرحله در دسترس نیست"), "", nameof(ShowStepAsync), step.ToString());
                    // The cashier-only login has no other step to fall back to: it ends without a login.
                    if (_mode == ModeCashierOnly)
                    {
                        await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                        DialogResult = DialogResult.Cancel;
                        Close();
                        return;
                    }

                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                    return;
                }

                var old = _stepForm;
                frm.TopLevel = false;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.Dock = DockStyle.Fill;
                _pnlStep.Controls.Add(frm);
                ClientSize = frm.ClientSize;
                BackgroundImage = frm.BackgroundImage;
                TransparencyKey = frm.TransparencyKey;
                frm.Show();
                frm.BringToFront();
                _stepForm = frm;
                Step = step;
                if (old != null)
                {
                    _pnlStep.Controls.Remove(old);
                    old.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Holder events

        /// <summary>
        /// A year that opened without error ends the login with OK in the context it was opened in;
        /// otherwise the error is shown and the year choice stays.
        /// </summary>
        private async Task OnMaliYearSelectAsync(SqlMaliYears mali, ReturnedSaveFuncInfo res, CacheContext context)
        {
            if (res?.HasError ?? false)
            {
                await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "خطا در باز کردن دوره مالی");
                return;
            }

            // A deleted year reports null: nothing is open yet.
            if (mali == null || context == null) return;
            Context = context;
            ContextGuid = context.ContextGuid;
            CurrentMaliYear = mali;
            DialogResult = DialogResult.OK;
            Close();
        }

        private Task OnExitRequestAsync(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
            return Task.CompletedTask;
        }

        private Task OnBackRequestAsync(object sender, EventArgs e) => ShowStepAsync(EnLoginStep.SelectFiscalYear);

        private Task OnMaliYearManageAsync(SqlMaliYears mali, SqlCompany company)
        {
            _company = company;
            CurrentMaliYear = mali;
            return ShowStepAsync(EnLoginStep.FiscqalYearMain);
        }

        private async Task OnMaliYearCreatedAsync(ReturnedSaveFuncInfo res)
        {
            if (res?.HasError ?? false)
            {
                await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                return;
            }

            await ShowStepAsync(EnLoginStep.SelectFiscalYear);
        }

        private Task OnCompanyManageAsync(SqlCompany company)
        {
            _company = company;
            return ShowStepAsync(EnLoginStep.CompanyMain);
        }

        private async Task OnLoginRequestAsync(ReturnedSaveFuncInfo res)
        {
            if (res?.HasError ?? false)
            {
                await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
                return;
            }

            await _holder.SelectMaliYearAsync(this, Context, _contextGuidVersion5);
        }

        /// <summary>
        /// A step that finished its work (company saved, connection string set) returns to the
        /// year choice; an error is shown and the step stays.
        /// </summary>
        private async Task OnActionResponseAsync(ReturnedSaveFuncInfo res, string errorTitle)
        {
            if (res?.HasError ?? false)
            {
                await this.ShowInvokedReturnedSavedFuncInfoAsync(res, errorTitle);
                return;
            }

            await ShowStepAsync(EnLoginStep.SelectFiscalYear);
        }

        /// <summary>The application type is chosen: the year is opened with it.</summary>
        private async Task OnApplicationSelectAsync(SqlMaliYears mali, SqlCompany company)
        {
            _company = company;
            CurrentMaliYear = mali;
            await _holder.SelectMaliYearAsync(this, Context, _contextGuidVersion5);
        }

        private async Task OnBackUpRequestAsync(List<SqlCompany> companies)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var company in companies ?? new List<SqlCompany>())
                foreach (var mali in company.MaliYears ?? new List<SqlMaliYears>())
                {
                    var path = System.IO.Path.Combine(Application.StartupPath, "BackUp", _holder.GetBackUpFileName() + "_" + mali.Guid);
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                    res.AddReturnedValue(await _holder.CreateBackUpAsync(ContextGuid, path, mali.ConnectionString, mali.TypeApp));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            await this.ShowInvokedReturnedSavedFuncInfoAsync(res);
        }

        #endregion
    }
}
