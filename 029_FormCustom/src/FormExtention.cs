using System;
using System.Windows.Forms;

namespace FormCustom
{
    /// <summary>
    /// Base of the entry windows (production, ticket, contract, salary ... windows): an accounting form with a status
    /// strip at its bottom, OK/Cancel events the window's keys raise (F5 raises OK_Click, Esc raises Cancel_Click, when
    /// the window handles keys and its own key handlers left the key unhandled) and a flag that tells whether the
    /// user changed a control since the last ResetControlChanged (kept only when trackChanges).
    /// Written from the windows that derive from it.
    /// </summary>
    public class FormExtention : AccountingBaseForm
    {
        public delegate void CrmEventHandler(object sender, EventArgs e);

        /// <summary>Raised by F5; the windows hang their save on it.</summary>
        public event CrmEventHandler OK_Click;

        /// <summary>Raised by Esc; windows that want the default close hang <see cref="BtnCancel_Click"/> on it.</summary>
        public event CrmEventHandler Cancel_Click;

        /// <summary>The list keys on the window's grid, as FrmExtList's: Insert adds, F7 edits, Delete deletes, F6 the
        /// window's other add (049's contract window: additions, edit, deductions, delete of its pay lines).</summary>
        public event CrmEventHandler Insert_Click, Edit_Click, Other_Click, Delete_Click;

        /// <summary>Whether the user's edits are recorded in IsFormContentsChanged (off while a window fills itself).</summary>
        public bool CaptureContentsChanged { get; set; } = true;

        protected StatusStrip statusStrip1;

        /// <summary>The inputs a window lets stay empty (049's salary and contract windows add theirs while filling).</summary>
        protected readonly System.Collections.Generic.List<Control> objsCanEmpty = new System.Collections.Generic.List<Control>();

        private readonly bool _trackChanges;
        private readonly bool _isHandleKeyDown;

        /// <summary>True once the user changed a control (when changes are tracked); the windows set it themselves too.</summary>
        public bool IsFormContentsChanged { get; set; }

        public FormExtention() : this("")
        {
        }

        public FormExtention(string contextGuid, bool trackChanges = true, bool isHandleKeyDown = true) : base(contextGuid)
        {
            _trackChanges = trackChanges;
            _isHandleKeyDown = isHandleKeyDown;
            statusStrip1 = new StatusStrip { Name = nameof(statusStrip1), Dock = DockStyle.Bottom, RightToLeft = RightToLeft.Yes };
            Controls.Add(statusStrip1);
            if (isHandleKeyDown)
                KeyPreview = true;
        }

        /// <summary>Forgets the changes made so far (after loading or saving the window's data).</summary>
        public void ResetControlChanged()
        {
            IsFormContentsChanged = false;
        }

        /// <summary>The default cancel: closes the window with DialogResult.Cancel.</summary>
        public void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_trackChanges)
            {
                foreach (Control control in Controls)
                    TrackChanges(control);
                ResetControlChanged();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!_isHandleKeyDown || e.Handled)
                return;
            switch (e.KeyCode)
            {
                case Keys.F5 when OK_Click != null:
                    OK_Click(this, EventArgs.Empty);
                    e.Handled = true;
                    break;
                case Keys.Escape when Cancel_Click != null:
                    Cancel_Click(this, EventArgs.Empty);
                    e.Handled = true;
                    break;
                case Keys.Insert or Keys.F6 or Keys.F7 or Keys.Delete when ActiveControl is DataGridView:
                    var handler = e.KeyCode switch { Keys.Insert => Insert_Click, Keys.F7 => Edit_Click, Keys.F6 => Other_Click, _ => Delete_Click };
                    handler?.Invoke(this, EventArgs.Empty);
                    e.Handled = handler != null;
                    break;
            }
        }

        private void TrackChanges(Control control)
        {
            if (control == statusStrip1)
                return;
            switch (control)
            {
                case CheckBox checkBox:
                    checkBox.CheckedChanged += OnControlChanged;
                    break;
                case RadioButton radioButton:
                    radioButton.CheckedChanged += OnControlChanged;
                    break;
                case ComboBox comboBox:
                    comboBox.SelectedIndexChanged += OnControlChanged;
                    comboBox.TextChanged += OnControlChanged;
                    break;
                case NumericUpDown numeric:
                    numeric.ValueChanged += OnControlChanged;
                    break;
                case DateTimePicker picker:
                    picker.ValueChanged += OnControlChanged;
                    break;
                case TextBoxBase textBox:
                    textBox.TextChanged += OnControlChanged;
                    break;
            }

            foreach (Control child in control.Controls)
                TrackChanges(child);
        }

        private void OnControlChanged(object sender, EventArgs e)
        {
            if (CaptureContentsChanged)
                IsFormContentsChanged = true;
        }
    }
}
