/*
 * A borderless, maximized red screen that shows the message passed to its constructor in one
 * docked label. A click on the form or the label closes it. With KeyPreview on, any key closes it
 * as well, whichever control has focus. Closing disposes the form through the same run-once guard
 * as the activation dialog.
 */
namespace FormCustom.Froms.LkManage;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using FormCustom.Cache;

public class FRMAlarm : CacheBaseForm
{
    private bool _isDisposed;
    private Container components;
    internal Label Label1;

    /// <summary>
    /// The text is set after InitializeComponent. If setup throws, the error is logged and the form
    /// is returned partly built.
    /// </summary>
    public FRMAlarm(string contextGuid, string Erro) : base(contextGuid)
    {
        try
        {
            this.InitializeComponent();
            this.Label1.Text = Erro;
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    public void FRMAlarm_Click(object sender, EventArgs e)
    {
        try
        {
            this.Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Any key at all closes the form, not only Escape or Enter.
    /// </summary>
    public void FRMAlarm_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            this.Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    public void Label1_Click(object sender, EventArgs e)
    {
        try
        {
            this.Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    public new bool IsDisposed => base.IsDisposed || this._isDisposed;

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (this._isDisposed)
            {
                return;
            }

            this._isDisposed = true;
            this.components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void FRMAlarm_FormClosed(object sender, FormClosedEventArgs e)
    {
        // There is no try here, because Dispose catches and logs its own errors.
        this.Dispose(true);
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.Label1 = new Label();
        this.SuspendLayout();
        this.Label1.Dock = DockStyle.Fill;
        this.Label1.Font = new System.Drawing.Font("B Titr", 15.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
        this.Label1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 192);
        this.Label1.Location = new System.Drawing.Point(0, 0);
        this.Label1.Name = "Label1";
        this.Label1.Size = new System.Drawing.Size(292, 273);
        this.Label1.TabIndex = 0;
        this.Label1.Text = "Label1";
        this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.Label1.Click += this.Label1_Click;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Red;
        this.ClientSize = new System.Drawing.Size(292, 273);
        this.Controls.Add(this.Label1);
        this.FormBorderStyle = FormBorderStyle.None;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FRMAlarm";
        this.RightToLeft = RightToLeft.Yes;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "FRMAlarm";
        this.WindowState = FormWindowState.Maximized;
        this.FormClosed += this.FRMAlarm_FormClosed;
        this.Click += this.FRMAlarm_Click;
        this.KeyDown += this.FRMAlarm_KeyDown;
        this.ResumeLayout(false);
    }
}
