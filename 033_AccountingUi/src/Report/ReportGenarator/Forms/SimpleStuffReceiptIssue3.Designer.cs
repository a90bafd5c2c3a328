using System.Windows.Forms;
namespace AccountingUi.Report.ReportGenarator.Forms
{
    partial class SimpleStuffReceiptIssue3
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleStuffReceiptIssue3));
            this.DatagridviewIssueItems = new System.Windows.Forms.DataGridView();
            this.StuffAccountItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DatagridviewIssueItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StuffAccountItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // DatagridviewIssueItems
            // 
            this.DatagridviewIssueItems.AutoGenerateColumns = true;
            this.DatagridviewIssueItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DatagridviewIssueItems.DataSource = this.StuffAccountItemBindingSource;
            resources.ApplyResources(this.DatagridviewIssueItems, "DatagridviewIssueItems");
            this.DatagridviewIssueItems.Name = "DatagridviewIssueItems";
            this.DatagridviewIssueItems.RowHeadersVisible = false;
            // 
            // StuffAccountItemBindingSource
            // 
            this.StuffAccountItemBindingSource.DataSource = typeof(PacketParser.ResponseObject.DataSetObject.Accounting.StockSum);
            // 
            // SimpleStuffReceiptIssue3
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DatagridviewIssueItems);
            this.Name = "SimpleStuffReceiptIssue3";
            ((System.ComponentModel.ISupportInitialize)(this.DatagridviewIssueItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StuffAccountItemBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DataGridView DatagridviewIssueItems;
        private BindingSource StuffAccountItemBindingSource;
    }
}
