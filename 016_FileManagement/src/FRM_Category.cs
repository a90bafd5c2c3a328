/*
 * A dialog that edits one FileCategory. The constructors load either a blank category or the one
 * with a given id and fill four input controls from it. Ok_Click validates the input, writes it
 * back onto that same object and saves it. The form stays open on any failed check, failed save or
 * exception. Only a successful save sets ReturnedValue, sets DialogResult to OK and closes the
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;

namespace FileManagement
{
    /// <summary>
    /// Adds or edits one document category (name, code, description, active) and saves it; on OK the
    /// saved category is in <see cref="ReturnedValue"/>. Written from its caller (FRM_File_Categorys).
    /// </summary>
    public class FRM_Category : FormCustom.Cache.CacheBaseForm
    {
        private readonly TextBox _txtName = new TextBox();
        private readonly NumericUpDown _numCode = new NumericUpDown { Minimum = 1, Maximum = int.MaxValue };
        private readonly TextBox _txtDescription = new TextBox { Multiline = true, Height = 60 };
        private readonly CheckBox _chkStatus = new CheckBox { Text = "فعال", Checked = true };
        /// <summary>
        /// The object is edited in place: Ok_Click changes its fields directly, so a rejected code
        /// stays on it while the dialog is still open.
        /// </summary>
        private readonly FileCategory _category;

        /// <summary>The category saved by OK.</summary>
        public FileCategory ReturnedValue { get; private set; }

        /// <summary>A new category.</summary>
        public FRM_Category(string contextGuid) : this(contextGuid, new FileCategory())
        {
        }

        /// <summary>The category with this id, read from the database.</summary>
        public FRM_Category(string contextGuid, short id) : this(contextGuid, new FileCategory(id))
        {
        }

        /// <summary>
        /// Both public constructors end here. An Id above zero marks an existing category and picks
        /// the edit title.
        /// </summary>
        private FRM_Category(string contextGuid, FileCategory category) : base(contextGuid)
        {
            _category = category;
            Text = category.Id > 0 ? "ویرایش دسته بندی" : "دسته بندی جدید";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 220);

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, "عنوان", _txtName);
            AddRow(layout, "کد", _numCode);
            AddRow(layout, "توضیحات", _txtDescription);
            AddRow(layout, "", _chkStatus);

            // DialogResult None keeps the form open when OK is pressed, so Ok_Click can reject the
            // input; Ok_Click closes the form itself after a successful save.
            var ok = new Button { Text = "ثبت", DialogResult = DialogResult.None, Width = 80 };
            var cancel = new Button { Text = "انصراف", DialogResult = DialogResult.Cancel, Width = 80 };
            ok.Click += Ok_Click;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.LeftToRight };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(layout);
            Controls.Add(buttons);

            _txtName.Text = category.Name ?? "";
            // The spinner cannot go below 1, so a stored code of 0 or less shows as 1 and is saved
            // as 1 unless the user changes it.
            _numCode.Value = Math.Max(_numCode.Minimum, category.Code);
            _txtDescription.Text = category.Description ?? "";
            _chkStatus.Checked = category.Status;
        }

        /// <summary>
        /// Adds a caption label and then its control. With two columns, each call fills exactly one
        /// row.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, string caption, Control control)
        {
            control.Dock = DockStyle.Fill;
            layout.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft });
            layout.Controls.Add(control);
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(_txtName.Text))
                {
                    MessageBox.Show(this, "عنوان دسته بندی را وارد کنید", "خطا");
                    return;
                }
                int code = (int)_numCode.Value;
                // The uniqueness check runs only for a new category or a changed code. For
                // example, editing category 3 while keeping its code 12 skips the check, so the
                // category never finds its own code 12 as taken.
                bool codeChanged = _category.Id <= 0 || code != _category.Code;
                // CheckCode takes no argument, so the entered code is put on the category before
                // the check runs.
                _category.Code = code;
                if (codeChanged && _category.CheckCode())
                {
                    MessageBox.Show(this, "این کد قبلا ثبت شده است", "خطا");
                    return;
                }
                _category.Name = _txtName.Text.Trim();
                _category.Description = _txtDescription.Text;
                _category.Status = _chkStatus.Checked;
                if (!_category.save())
                {
                    MessageBox.Show(this, "ثبت دسته بندی انجام نشد", "خطا");
                    return;
                }
                ReturnedValue = _category;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Errors are only logged: the dialog stays open and shows no message.
                Log.Error(ex, "");
            }
        }
    }
}
