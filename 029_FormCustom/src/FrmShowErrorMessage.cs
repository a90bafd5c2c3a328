using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;

namespace FormCustom
{
    /// <summary>
    /// The desktop's message box for one context: a plain message, or the errors, warnings and notes of a
    /// ReturnedSaveFuncInfo, with the buttons asked for. The answer is the dialog result; a form shown
    /// modeless hands it on through <see cref="DialogResultTask"/> when it closes.
    /// Written from its callers (AggregatorExtention, FRMExitAutoBackup, FRMActivation and the accounting forms).
    /// </summary>
    public class FrmShowErrorMessage : CacheBaseForm
    {
        private readonly TextBox _txtMessage = new TextBox();
        private readonly TextBox _txtKeys = new TextBox();
        private readonly FlowLayoutPanel _buttons = new FlowLayoutPanel();

        /// <summary>Completed with the dialog result when the form closes.</summary>
        public TaskCompletionSource<DialogResult> DialogResultTask { get; } = new TaskCompletionSource<DialogResult>();

        public FrmShowErrorMessage(string contextGuid, string message, string title = "پیغام سیستم",
            MessageBoxButtons buttons = MessageBoxButtons.OK, bool useTranslate = false, LanguageTypes enLanguage = LanguageTypes.Farsi)
            : base(contextGuid)
        {
            Build(useTranslate ? PacketParser.Utilities.GetTranslate(message ?? "") : message ?? "", "",
                useTranslate ? PacketParser.Utilities.GetTranslate(title ?? "") : title, buttons, enLanguage);
        }

        /// <summary>
        /// Lists errors first, then warnings and notes. With visibleHaveException the keys of the errors
        /// (where the fault came from) are shown under the messages.
        /// </summary>
        public FrmShowErrorMessage(string contextGuid, ReturnedSaveFuncInfo info, string title = "پیغام سیستم",
            MessageBoxButtons buttons = MessageBoxButtons.OK, bool visibleHaveException = true, LanguageTypes enLanguage = LanguageTypes.Farsi)
            : base(contextGuid)
        {
            info ??= new ReturnedSaveFuncInfo();
            string text = string.Join(Environment.NewLine, info.ErrorList.Concat(info.WarningList).Concat(info.InformationList));
            string keys = visibleHaveException
                ? string.Join(Environment.NewLine, info.Errors.Select(e => e.Item1).Where(k => !string.IsNullOrEmpty(k)))
                : "";
            Build(text, keys, title, buttons, enLanguage);
        }

        /// <summary>
        /// The same message with the caller's method and file for the log; a question asks Yes or
        /// No whatever buttons were given.
        /// </summary>
        public FrmShowErrorMessage(string contextGuid, string message, string title, MessageBoxButtons buttons, bool isQuestion,
            LanguageTypes enLanguage, string callerName, string callerPath)
            : this(contextGuid, message, title, isQuestion ? MessageBoxButtons.YesNo : buttons, false, enLanguage)
        {
            Serilog.Log.Debug("{Caller} ({Path}): {Message}", callerName, callerPath, message);
        }

        public FrmShowErrorMessage(string contextGuid, ReturnedSaveFuncInfo info, string title, MessageBoxButtons buttons, bool isQuestion,
            LanguageTypes enLanguage, string callerName, string callerPath)
            : this(contextGuid, info, title, isQuestion ? MessageBoxButtons.YesNo : buttons, true, enLanguage)
        {
        }

        private void Build(string message, string keys, string title, MessageBoxButtons buttons, LanguageTypes language)
        {
            Text = title ?? "";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 220);
            bool rightToLeft = language == LanguageTypes.Farsi || language == LanguageTypes.Arbic;
            RightToLeft = rightToLeft ? RightToLeft.Yes : RightToLeft.No;
            RightToLeftLayout = rightToLeft;

            _txtMessage.Multiline = _txtKeys.Multiline = true;
            _txtMessage.ReadOnly = _txtKeys.ReadOnly = true;
            _txtMessage.ScrollBars = _txtKeys.ScrollBars = ScrollBars.Vertical;
            _txtMessage.Dock = DockStyle.Fill;
            _txtMessage.Text = message;
            _txtKeys.Dock = DockStyle.Bottom;
            _txtKeys.Height = 50;
            _txtKeys.Text = keys;
            _txtKeys.Visible = keys.Length > 0;

            _buttons.Dock = DockStyle.Bottom;
            _buttons.Height = 38;
            _buttons.FlowDirection = FlowDirection.RightToLeft;
            var results = Results(buttons);
            foreach (var result in results)
                AddButton(result, results);

            Controls.Add(_txtMessage);
            Controls.Add(_txtKeys);
            Controls.Add(_buttons);
            FormClosed += (s, e) => DialogResultTask.TrySetResult(DialogResult);
        }

        private static DialogResult[] Results(MessageBoxButtons buttons) => buttons switch
        {
            MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
            MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
            MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
            MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
            _ => new[] { DialogResult.OK },
        };

        private void AddButton(DialogResult result, DialogResult[] buttons)
        {
            var button = new Button
            {
                Text = PacketParser.Utilities.GetTranslate(Caption(result)),
                DialogResult = result,
                Width = 90,
            };
            // The button sets DialogResult, which closes only a modal form; the callers show it modeless too.
            button.Click += (s, e) => { if (!Modal) Close(); };
            _buttons.Controls.Add(button);
            if (AcceptButton == null)
                AcceptButton = button;
            if (result == DialogResult.Cancel || result == DialogResult.No || buttons.Length == 1)
                CancelButton = button;
        }

        private static string Caption(DialogResult result) => result switch
        {
            DialogResult.OK => "تایید",
            DialogResult.Cancel => "انصراف",
            DialogResult.Abort => "توقف",
            DialogResult.Retry => "تلاش دوباره",
            DialogResult.Ignore => "ادامه",
            DialogResult.Yes => "بله",
            DialogResult.No => "خیر",
            _ => result.ToString(),
        };
    }
}
