using AccountingUi.Report.UC;

namespace AccountingUi.Report.Customers.Reports;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
public partial class FRMFilterBGeneration : FormCustom.AccountingBaseForm
{
    //Form overrides dispose to clean up the component list.
    [global::System.Diagnostics.DebuggerNonUserCode()]
    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (components is not null)
                components.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    //Required by the Windows Form Designer

    private System.ComponentModel.Container? components;

    internal UCDate UcDate1;
    internal System.Windows.Forms.Button BTNGozaresh;
    internal UCPercent UcPercent1;
    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    [global::System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
            BTNGozaresh = new System.Windows.Forms.Button();
            UcPercent1 = new UCPercent();
            UcDate1 = new UCDate();
            SuspendLayout();
            // 
            // BTNGozaresh
            // 
            BTNGozaresh.Location = new System.Drawing.Point(10, 289);
            BTNGozaresh.Name = "BTNGozaresh";
            BTNGozaresh.Size = new System.Drawing.Size(600, 40);
            BTNGozaresh.TabIndex = 7;
            BTNGozaresh.Text = "[تهیه گزارش]";
            BTNGozaresh.UseVisualStyleBackColor = true;
            BTNGozaresh.Click += new System.EventHandler(BTNGozaresh_Click);
            // 
            // UcPercent1
            // 
            UcPercent1.ContextGuid = null;
            UcPercent1.Enable = true;
            UcPercent1.HeaderText = "[سود مشارکت]";
            UcPercent1.Location = new System.Drawing.Point(10, 213);
            UcPercent1.Name = "UcPercent1";
            UcPercent1.Percent = 0D;
            UcPercent1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcPercent1.Size = new System.Drawing.Size(598, 66);
            UcPercent1.TabIndex = 8;
            // 
            // UcDate1
            // 
            UcDate1.AllowCollapse = true;
            UcDate1.ContextGuid = null;
            UcDate1.Date1 = new System.DateTime(2024, 2, 17, 0, 0, 0, 0);
            UcDate1.Date2 = new System.DateTime(2024, 2, 17, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableDate = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new System.Drawing.Point(12, 12);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcDate1.SanadType = 0;
            UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.Month;
            UcDate1.Size = new System.Drawing.Size(598, 195);
            UcDate1.TabIndex = 6;
            // 
            // FRMFilterBGeneration
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(622, 343);
            Controls.Add(UcPercent1);
            Controls.Add(BTNGozaresh);
            Controls.Add(UcDate1);
            Font = new System.Drawing.Font("Tahoma", 9F);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterBGeneration";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "[گزارش سن بدهی]";
            KeyDown += FRMFilterBGeneration_KeyDown;
            ResumeLayout(false);
        }
}
