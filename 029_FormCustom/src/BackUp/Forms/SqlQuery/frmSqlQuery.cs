/*
 * Edits the title and text of one SqlQuery object and saves it through that object's SaveAsync,
 * using the connection string given to the form. The first constructor creates a fresh SqlQuery
 * bound to the context's backup settings and passes it to the second, which builds the layout.
 * Save copies the text boxes into the object and then saves it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using JallaLio.AssistanceClasses;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.BackUp.Forms.SqlQuery
{
    /// <summary>
    /// Adds or edits one saved SQL query of frmShowQueries: title and text. Save stores it through
    /// SqlQuery.SaveAsync (insert for a new one, update for an existing one) and closes with OK.
    /// </summary>
    public class frmSqlQuery : CacheBaseForm
    {
        /// <summary>
        /// The query being edited. Save writes the text boxes into it, so it changes even when the
        /// save fails.
        /// </summary>
        private readonly JallaLio.AssistanceClasses.SqlQuery _cls;
        private readonly string _connectionString;
        private readonly TextBox txtTitle = new TextBox { Dock = DockStyle.Top };
        /// <summary>
        /// Left to right, without wrapping, and accepting Enter and Tab, so SQL text can be typed
        /// as code.
        /// </summary>
        private readonly TextBox txtQuery = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, RightToLeft = RightToLeft.No, WordWrap = false, AcceptsReturn = true, AcceptsTab = true };
        private readonly Button btnSave = new Button { Text = "ذخیره", AutoSize = true };
        private readonly Button btnCancel = new Button { Text = "انصراف", AutoSize = true, DialogResult = DialogResult.Cancel };

        /// <summary>New query.</summary>
        public frmSqlQuery(string contextGuid, ENSource source, string connectionString)
            : this(contextGuid, new JallaLio.AssistanceClasses.SqlQuery(BackupSettingsRepo.GetInstance(contextGuid), connectionString, source), source, connectionString)
        {
        }

        /// <summary>Edits the given query.</summary>
        public frmSqlQuery(string contextGuid, JallaLio.AssistanceClasses.SqlQuery cls, ENSource source, string connectionString) : base(contextGuid)
        {
            _cls = cls;
            _connectionString = connectionString;
            Text = "دستور SQL";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 400);
            txtTitle.Text = cls?.Title ?? "";
            txtQuery.Text = cls?.Query ?? "";
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(btnSave);
            buttons.Controls.Add(btnCancel);
            // Controls added later dock first. The buttons take the bottom, the label takes the
            // top, the title box sits below the label, and the query box fills what is left.
            Controls.Add(txtQuery);
            Controls.Add(txtTitle);
            Controls.Add(new Label { Text = "عنوان", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            CancelButton = btnCancel;
            btnSave.Click += BtnSave_Click;
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                _cls.Title = txtTitle.Text;
                _cls.Query = txtQuery.Text;
                var res = await _cls.SaveAsync(_connectionString);
                if (res.HasError)
                {
                    // On an error the result is shown and the form stays open for another try.
                    await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در ذخیره SQLQuery", "BtnSave_Click");
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the form stays open.
                Log.Error(ex, "");
            }
        }
    }
}
