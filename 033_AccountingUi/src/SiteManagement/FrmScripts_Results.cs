/*
 * Lists the results of run scripts in a grid and shows the selected script's text in a read-only
 * box below it. The same list bound to the grid is kept in _DGridLists, so that ShowFooter can
 * look a script up by the ID that the ID property reads from the current row. Escape closes the
 * form with OK.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace AccountingUi.SiteManagement
{
   
    public partial class FrmScripts_Results : FormCustom.AccountingBaseForm
    {
        List<Classess.ClsScripts> _DGridLists;

        
        /// <summary>
        /// The list is used both as the grid's data source and for the footer lookup, so both refer
        /// to the same objects.
        /// </summary>
        public FrmScripts_Results(string contextGuid, List<Classess.ClsScripts> plst) :base(contextGuid) 
        {
            try
            {
                InitializeComponent();
                DGrid.Focus();
                this.Text = "وضعیت اسکریپت های اجرا شده".GetTranslate();
                _DGridLists = plst;
                clsScriptsBindingSource.DataSource= plst;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Returns 0 when there is no current row, no rows, or a DGID cell that does not parse as
        /// Int16. For example, a cell holding "7" gives 7, and an empty cell gives 0.
        /// </summary>
        public Int16 ID
        {
            get
            {
                try
                {
                    if (DGrid.CurrentRow == null) return 0;
                    if (DGrid.Rows.Count == 0) return 0;
                    return Int16.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    return 0;
                }
            }
        }     

        private void FrmViewMessage_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set on the form, so Escape reaches this handler even while the
                // grid has focus.
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void DGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                ShowFooter();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                ShowFooter();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs on both row enter and cell enter. Ids are compared with the current ID, and the
        /// first match's Script is shown. When nothing matches, FirstOrDefault gives null.
        /// </summary>
        void ShowFooter()
        {
            try
            {
                if (DGrid.RowCount == 0)
                {
                    TXTScript.Text = "";
                    return;
                }
                
                TXTScript.Text = _DGridLists.Where(e1 => e1.Id == ID).Select(e1 => e1.Script).FirstOrDefault();
                
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void FrmScripts_Results_Load(object sender, EventArgs e)
        {

        }
    }
}
