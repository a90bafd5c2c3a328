/*
 * Builds the template editor entirely in code and keeps the edited text in Message. The
 * record-list constructor keeps only enabled records, takes their Text and chains to the
 * string-list constructor, which calls Build to lay out the controls. InsertTemplate runs on the
 * list's double-click or Enter and writes into the text box, and OK copies that box into Message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Records;
using PacketParser.Settings.Accounting;

namespace AccountingUi.Setting
{
    /// <summary>
    /// Edits an SMS template: the text box holds the template, the list holds the placeholders the
    /// sender replaces; a double-click (or Enter) on a placeholder puts it at the caret. OK hands
    /// the edited text back in Message.
    /// </summary>
    public class FrmMessageParser : AccountingBaseForm
    {
        private readonly TextBox _txtMessage = new TextBox();
        private readonly ListBox _lstTemplates = new ListBox();
        private readonly Button _btnOk = new Button();
        private readonly Button _btnCancel = new Button();

        /// <summary>
        /// Holds the incoming text, with null turned into an empty string, until OK replaces it. On
        /// Cancel or when the window is closed it still returns that original text.
        /// </summary>
        public string Message { get; private set; }

        public FrmMessageParser(string contextGuid, string message, List<string> templates) : base(contextGuid)
        {
            Message = message ?? "";
            Build(templates ?? new List<string>());
        }

        /// <summary>
        /// A null record list makes the projection null, which the chained constructor then turns
        /// into an empty list.
        /// </summary>
        public FrmMessageParser(string contextGuid, string message, List<SmsTemplateRecord> templates)
            : this(contextGuid, message, templates?.Where(p => p.Enabled).Select(p => p.Text).ToList())
        {
        }

        private void Build(List<string> templates)
        {
            Text = "الگوی پیامک";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(560, 300);

            _lstTemplates.Dock = DockStyle.Right;
            _lstTemplates.Width = 170;
            _lstTemplates.Items.AddRange(templates.Cast<object>().ToArray());
            _lstTemplates.DoubleClick += (s, e) => InsertTemplate();
            _lstTemplates.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) InsertTemplate(); };

            _txtMessage.Dock = DockStyle.Fill;
            _txtMessage.Multiline = true;
            _txtMessage.ScrollBars = ScrollBars.Vertical;
            _txtMessage.Text = Message;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            _btnOk.Text = "تایید";
            _btnOk.Click += (s, e) => { Message = _txtMessage.Text; DialogResult = DialogResult.OK; Close(); };
            _btnCancel.Text = "انصراف";
            _btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            buttons.Controls.Add(_btnOk);
            buttons.Controls.Add(_btnCancel);

            // The Fill text box is added first so that docking gives it only the space left after
            // the right-hand list and the bottom button bar.
            Controls.Add(_txtMessage);
            Controls.Add(_lstTemplates);
            Controls.Add(buttons);
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
        }

        private void InsertTemplate()
        {
            if (_lstTemplates.SelectedItem is not string template)
                return;
            var start = _txtMessage.SelectionStart;
            // The template is inserted at the caret without replacing any selected text. For "Hi "
            // with the caret at 3 and "{Name}" chosen, the text becomes "Hi {Name}" and the caret
            // moves to 9.
            _txtMessage.Text = _txtMessage.Text.Insert(start, template);
            _txtMessage.SelectionStart = start + template.Length;
            _txtMessage.Focus();
        }
    }
}
