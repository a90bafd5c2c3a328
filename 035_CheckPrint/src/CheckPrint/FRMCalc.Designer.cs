using System.Windows.Forms;
using Softgroup.NetCalculator;
using System;

namespace CheckPrint;
public partial class FRMCalc
{

    // Required by the Windows Form Designer
    private System.ComponentModel.Container components;

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    private Softgroup.NetCalculator.NetCalculator netCalculator2;

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        this.netCalculator2 = new Softgroup.NetCalculator.NetCalculator();
        this.SuspendLayout();
        this.netCalculator2.ButtonsBackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.netCalculator2.ResultForeColor = System.Drawing.SystemColors.InactiveCaption;
        this.netCalculator2.OperatorsForeColor = System.Drawing.Color.GhostWhite;
        this.netCalculator2.CancelsForeColor = System.Drawing.Color.Gainsboro;
        this.netCalculator2.ResultBackColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.netCalculator2.BackColor = System.Drawing.SystemColors.ActiveCaption;
        this.netCalculator2.BorderStyle = BorderStyle.FixedSingle;
        this.netCalculator2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.netCalculator2.Font = new System.Drawing.Font("Verdana", (float)8.25, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
        this.netCalculator2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.netCalculator2.Location = new System.Drawing.Point(0, 0);
        this.netCalculator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.netCalculator2.Name = "netCalculator2";
        this.netCalculator2.Size = new System.Drawing.Size(351, 335);
        this.netCalculator2.TabIndex = 16;
        this.netCalculator2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.netCalculator2_MouseDown);
        this.netCalculator2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.netCalculator2_MouseMove);
        this.netCalculator2.CloseClick += new Softgroup.NetCalculator.NetCalculator.CloseClickEventHandler(this.netCalculator2_CloseClick);
        // 
        // FRMCalc
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF((float)6.0, (float)13.0);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(351, 335);
        this.Controls.Add(this.netCalculator2);
        this.FormBorderStyle = FormBorderStyle.None;
        this.KeyPreview = true;
        this.Name = "FRMCalc";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "ماشین حساب";
        this.ResumeLayout(false);
    }
}
