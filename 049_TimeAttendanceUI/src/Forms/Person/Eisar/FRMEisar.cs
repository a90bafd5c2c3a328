/*
 * A dialog for adding or editing one Per_Eisar record with a name and a description. Each
 * constructor passes LoadDataAsync to a Waiter; that task fills trDictionary with translated
 * captions, then either fetches the record for a positive ID or creates an empty one in _cls.
 * TranslateControlText applies those captions. GetData copies the trimmed text boxes back into
 * _cls, and BtnRegister_Click saves it. All loading and saving share _loadDataToken, which Dispose
 * cancels.
 */
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Forms.Person.Eisar
{
    public partial class FRMEisar : CacheBaseForm, IHasContext
    {
        /// <summary>
        /// The record being edited; it stays null until LoadDataAsync assigns it.
        /// </summary>
        private Per_Eisar _cls;
        /// <summary>
        /// Caption cache keyed by bracketed phrase; the form reads captions from here instead of
        /// calling Utilities.GetTranslate again.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Each load or save replaces this source after cancelling the previous one, so only the
        /// latest operation can be cancelled by Dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private bool _isDisposed;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose call returns here, so the token is not cancelled twice and
                // base.Dispose runs only once.
                if (_isDisposed) return;

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region SetTrDictionaryAsync

        private async Task SetTrDictionaryAsync()
        {
            try
            {
                // Recreates the dictionary if it was set to null, so the lookups below never hit a
                // null reference.
                trDictionary ??= [];

                // Each key is added only when missing, so repeated calls skip existing keys
                // instead of making Add throw on a duplicate.
                if (!trDictionary.TryGetValue("[ذخیره]", out _))
                    trDictionary.Add("[ذخیره]", Utilities.GetTranslate("[ذخیره]"));
                if (!trDictionary.TryGetValue("[افزودن نوع ایثارگری]", out _))
                    trDictionary.Add("[افزودن نوع ایثارگری]", Utilities.GetTranslate("[افزودن نوع ایثارگری]"));
                if (!trDictionary.TryGetValue("[ویرایش نوع ایثارگری]", out _))
                    trDictionary.Add("[ویرایش نوع ایثارگری]", Utilities.GetTranslate("[ویرایش نوع ایثارگری]"));
                if (!trDictionary.TryGetValue("[لغو]", out _))
                    trDictionary.Add("[لغو]", Utilities.GetTranslate("[لغو]"));
                if (!trDictionary.TryGetValue("[شرح]", out _))
                    trDictionary.Add("[شرح]", Utilities.GetTranslate("[شرح]"));
                if (!trDictionary.TryGetValue("[نوع ایثارگری]", out _))
                    trDictionary.Add("[نوع ایثارگری]", Utilities.GetTranslate("[نوع ایثارگری]"));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        public FRMEisar(string contextGuid) : base(contextGuid, false)
        {
            try
            {
                InitializeComponent();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(0, token),
                    false, EnWaiterType.MarqueeProgress);

                Text = "افزودن ایثارگری";

                // If the key is absent, the untranslated fallback title set just above stays in
                // place.
                if (trDictionary.TryGetValue("[افزودن نوع ایثارگری]", out var value))
                    Text = value;

                TranslateControlText();
            }
            catch (Exception
                exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        public FRMEisar(string contextGuid, short ID) : base(contextGuid, false)
        {
            try
            {
                InitializeComponent();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(ID, token),
                    false, EnWaiterType.MarqueeProgress);

                // FillForm reads _cls, so it needs LoadDataAsync to have already assigned the
                // record; while _cls is null the property read throws and the catch below logs it.
                FillForm();
                Text = "ویرایش ایثارگری";

                if (trDictionary.TryGetValue("[ویرایش نوع ایثارگری]", out var value))
                    Text = value;

                TranslateControlText();
            }
            catch (Exception
                exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async Task LoadDataAsync(short eisarId, CancellationToken token)
        {
            try
            {
                await SetTrDictionaryAsync();

                // An ID of 0 or less means a new record, and the add constructor passes 0 for
                // this. For example, ID 7 fetches record 7.
                if (eisarId > 0)
                    _cls = await Per_Eisar.GetAsync(ContextGuid, eisarId, token);
                else
                    _cls = new Per_Eisar(ContextGuid);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TranslateControlText()
        {
            try
            {
                // The shortcut suffix is appended to the translated word, so "[ذخیره]" becomes its
                // translation followed by " (F5)". Missing keys leave the designer text as it is.
                if (trDictionary.TryGetValue("[ذخیره]", out var value))
                    BtnRegister.Text = value + " (F5)";

                if (trDictionary.TryGetValue("[لغو]", out value))
                    Btncancela.Text = value + " (Esc)";

                if (trDictionary.TryGetValue("[شرح]", out value))
                    labelX2.Text = value + ":";

                if (trDictionary.TryGetValue("[نوع ایثارگری]", out value))
                    LabelX1.Text = value + ":";
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private void FillForm()
        {
            TxtType.Text = _cls.Name;
            TxtDesc.Text = _cls.Desc;
        }

        private void GetData()
        {
            // Trimmed and passed through FixString before storing, so text with only whitespace is
            // stored as an empty string rather than spaces.
            _cls.Name = TxtType.Text.Trim().FixString();
            _cls.Desc = TxtDesc.Text.Trim().FixString();
        }

        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            // F5 also reaches this handler through PerformClick, so this check keeps a hidden or
            // disabled button from saving.
            if (!BtnRegister.Visible || !BtnRegister.Enabled) return;

            try
            {
                GetData();

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();

                var token = _loadDataToken.Token;

                // When SaveAsync returns false, the dialog stays open with the user's input
                // intact, so it can be corrected and saved again.
                if (await _cls.SaveAsync(token))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception e1)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e1);
            }
        }

        private void Btncancela_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Both text boxes share this handler, which selects the existing text and highlights the
        /// box yellow until Leave resets it.
        /// </summary>
        private void TxtType_Enter(object sender, EventArgs e)
        {
            ((TextBox) sender).SelectAll();
            ((TextBox) sender).BackColor = System.Drawing.Color.Yellow;
        }

        private void FRMEisar_KeyDown(object sender, KeyEventArgs e)
        {
            // This works because KeyPreview is set in the designer, so the form sees these keys
            // before the focused control.
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    e.Handled = true;
                    // Enter moves focus forward in tab order and wraps around at the end, so the
                    // keyboard moves between the fields instead of submitting.
                    SelectNextControl(ActiveControl, true, true, true, true);
                    break;
                case Keys.F5:
                    e.Handled = true;
                    BtnRegister.PerformClick();
                    break;
                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;
            }
        }

        private void FRMEisar_Load(object sender, EventArgs e)
        {
            // Puts the cursor in the type box when the dialog opens.
            TxtType.Focus();
        }

        private void TxtType_Leave(object sender, EventArgs e)
        {
            ((TextBox) sender).BackColor = System.Drawing.Color.White;
        }
    }
}
