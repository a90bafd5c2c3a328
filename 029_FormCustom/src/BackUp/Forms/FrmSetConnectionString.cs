/*
 * Splits a given connection string into editable fields and rebuilds it from them. The constructor
 * parses the string with SqlConnectionStringBuilder, Build merges the fields back over that same
 * string, and both OK and Test go through Build. ConnectionString holds the given string until OK
 * replaces it with the rebuilt one. The SQL sign-in radio button enables or disables the user and
 * password boxes.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.BackUp.Forms
{
    /// <summary>
    /// Asks for an SQL Server connection string (server, database, Windows or SQL Server sign-in) for a
    /// service or a part of the program (the source); OK gives it in ConnectionString. Written from its
    /// callers (UcServiceManager, AccountingUi's settings, PayamakUi's web SMS start).
    /// </summary>
    public class FrmSetConnectionString : CacheBaseForm
    {
        private readonly TextBox txtServer = new TextBox();
        private readonly TextBox txtDatabase = new TextBox();
        private readonly RadioButton rdoWindows = new RadioButton { Text = "Windows Authentication", AutoSize = true };
        private readonly RadioButton rdoSql = new RadioButton { Text = "SQL Server Authentication", AutoSize = true };
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly Button btnTest = new Button { Text = "تست اتصال", AutoSize = true };
        private readonly Button btnOk = new Button { Text = "تایید", AutoSize = true };
        private readonly Button btnCancel = new Button { Text = "انصراف", AutoSize = true, DialogResult = DialogResult.Cancel };

        public ENSource Source { get; private set; }

        /// <summary>The string the fields make (empty server: the one the form was given).</summary>
        public string ConnectionString { get; private set; }

        public FrmSetConnectionString(string contextGuid, ENSource source, string connectionString) : base(contextGuid)
        {
            Source = source;
            // A null string becomes empty, which the builder parses as a string with no keywords.
            ConnectionString = connectionString ?? "";
            // Layout and handlers are set up before the fields are filled, so setting the radio
            // buttons below can already run the CheckedChanged handler.
            InitializeComponent();
            try
            {
                var builder = new SqlConnectionStringBuilder(ConnectionString);
                txtServer.Text = builder.DataSource;
                txtDatabase.Text = builder.InitialCatalog;
                rdoWindows.Checked = builder.IntegratedSecurity;
                rdoSql.Checked = !builder.IntegratedSecurity;
                txtUser.Text = builder.UserID;
                txtPassword.Text = builder.Password;
            }
            catch (Exception ex)
            {
                // A string that is not a connection string starts the fields empty.
                Log.Error(ex, "");
                // With nothing parsed, SQL Server sign-in is preselected.
                rdoSql.Checked = true;
            }
        }

        private void InitializeComponent()
        {
            Text = "رشته اتصال";
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(380, 230);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            void Row(string label, Control control)
            {
                control.Dock = DockStyle.Fill;
                table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Right });
                table.Controls.Add(control);
            }
            Row("سرور", txtServer);
            Row("پایگاه داده", txtDatabase);
            Row("", rdoWindows);
            Row("", rdoSql);
            Row("نام کاربری", txtUser);
            Row("رمز عبور", txtPassword);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel, btnTest });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            rdoSql.CheckedChanged += (s, e) => txtUser.Enabled = txtPassword.Enabled = rdoSql.Checked;
            btnOk.Click += BtnOk_Click;
            btnTest.Click += BtnTest_Click;
        }

        private string Build()
        {
            // Starting from the stored string keeps any other keywords it had, such as timeouts.
            // Only the server, database and sign-in are overwritten.
            var builder = new SqlConnectionStringBuilder(ConnectionString ?? "")
            {
                DataSource = txtServer.Text.Trim(),
                InitialCatalog = txtDatabase.Text.Trim(),
                IntegratedSecurity = rdoWindows.Checked
            };
            // Windows sign-in drops the user and password keys so no SQL login is left behind. The
            // password is not trimmed, since spaces may belong to it.
            if (rdoWindows.Checked)
            {
                builder.Remove("User ID");
                builder.Remove("Password");
            }
            else
            {
                builder.UserID = txtUser.Text.Trim();
                builder.Password = txtPassword.Text;
            }
            return builder.ConnectionString;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty server keeps the dialog open and shows an error message.
                if (string.IsNullOrWhiteSpace(txtServer.Text))
                {
                    MessageBox.Show(this, "نام سرور وارد نشده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    return;
                }
                ConnectionString = Build();
                // The result is set before Close so the caller sees OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnTest_Click(object sender, EventArgs e)
        {
            // The button stays off while the test runs, so clicks cannot start overlapping tests;
            // finally turns it back on.
            btnTest.Enabled = false;
            try
            {
                // The connection is only opened and then closed. Any failure, including one thrown
                // by Build, shows the exception message.
                using (var connection = new SqlConnection(Build()))
                    await connection.OpenAsync();
                MessageBox.Show(this, "اتصال برقرار شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            finally
            {
                btnTest.Enabled = true;
            }
        }
    }
}
