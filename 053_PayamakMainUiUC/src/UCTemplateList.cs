/*
 * Lists SMS templates in a read-only grid bound through SMSTemplateBindingSource1, filters them by
 * title as the user types, and lets the user add or edit a template in an FRMTemplate dialog or
 * delete one after a confirmation. After a dialog returns OK or a delete succeeds, LoadData
 * refetches every template and reapplies the current search text, so the grid matches the stored
 * data and the filter. Exceptions in the constructor and the handlers are passed to WebErrorLog
 * instead of propagating.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using PayamakUi.Forms.FRMOprate;
using System;
using System.Windows.Forms;
using PacketParser;
using PayamakSettings;

namespace PayamakMain.Ui.UC
{
    public partial class UCTemplateList : UserControl, IHasContext
    {
        #region IHasContext

        /// <summary>
        /// Forwarded unchanged to every FRMTemplate this control opens.
        /// </summary>
        public string ContextGuid { get; set; }

        #endregion

        public UCTemplateList()
        {

            try
            {
                InitializeComponent();
                Dgrid.Font = PayamakSettings.Font.FontProgram;
                // Runs after InitializeComponent because LoadData uses the grid, the binding
                // source and TXTSearch, which it creates.
                LoadData();

            }

            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);


            }
        }

        #region baraie ID  CurrentRow jadval
        public int ID
        {
            get
            {
                // An empty grid gives 0, which BtnEdit_Click treats as no selection.
                if (Dgrid.RowCount == 0)
                    return 0;
                // Reads the hidden Id column of the current row, so the value follows the row the
                // user has selected even while a filter is applied.
                return
                    int.Parse(Dgrid[DgId.Index, Dgrid.CurrentRow.Index].Value.ToString());
            }
        }
        #endregion

        #region Btn Add

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            if (BtnAdd.Enabled == false || BtnAdd.Visible == false)
                return;
            // A template built from an empty string opens the dialog for a new entry.
            var frmTemplate = new FRMTemplate(ContextGuid, new SMSTemplate(""));
            if (frmTemplate.ShowDialog(this) == DialogResult.OK)
            {
                LoadData();
            }
        }

        #endregion

        #region Methods

        public  void LoadData()
        {
            try
            {
                Dgrid.Focus();
                SMSTemplateBindingSource1.DataSource = SMSTemplate.GetAll();
                // Applies the filter from TXTSearch to the newly loaded list.
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                
            }
        }

        private void Search()
        {
            var strsearch = PacketParser.Text.FixString(TXTSearch.Text).Trim(); ;
            // Empty or whitespace-only search text clears the filter and shows all templates.
            if (strsearch.Trim() == "")
            {
                SMSTemplateBindingSource1.Filter = "";
                return;
            }
            // Example: the text ab%c becomes the filter Title Like '%ab[%]c%', so the % is matched
            // literally and only the outer pair acts as wildcards.
            SMSTemplateBindingSource1.Filter = "Title Like '%" + EscapeFilterValue(strsearch) + "%'";

        }

        private static string EscapeFilterValue(string value)
        {
            var builder = new System.Text.StringBuilder(value.Length);
            foreach (var c in value)
            {
                // Bracketing these characters makes the filter treat them as plain text, and
                // doubling a quote keeps it inside the string literal: it's becomes it''s.
                if (c == '[' || c == ']' || c == '*' || c == '%')
                    builder.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    builder.Append("''");
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }
        #endregion

        #region Dispose


        /// <summary>
        /// True once this control's Dispose has run, even if the base flag is not yet set.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _IsDisposed;
        bool _IsDisposed;
        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose call returns here, so components is disposed only once.
            if (_IsDisposed)
            {
                return;
            }

            _IsDisposed = true;

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region btn Edit
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnEdit.Enabled == false || BtnEdit.Visible == false)
                    return;
                Dgrid.Focus();

                



                // Skips the dialog when the grid is empty.
                if (ID > 0)
                {
                    var frmTemplate = new FRMTemplate(ContextGuid, new SMSTemplate(ID));
                    if (frmTemplate.ShowDialog(this) == DialogResult.OK)
                    {
                        LoadData();
                       
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                
            }
        }
        #endregion

        #region BtnDelete
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Dgrid.Focus();
                if (BtnAdd.Enabled == false || BtnAdd.Visible == false)
                    return;
                var models = new SMSTemplate(ID);
                // Button2 makes No the default answer, so pressing Enter does not delete.
                if (MessageBox.Show(@"مایل به حذف الگوی انتخاب شده هستید ؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    models.Delete();
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                
            }
        }
        #endregion
    
        private void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on each text change, so the grid narrows while the user types.
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                
            }
        }
       
    }
}
