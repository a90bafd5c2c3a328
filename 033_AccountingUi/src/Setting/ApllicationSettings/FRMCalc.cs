/*
 * A borderless window that holds a calculator control filling its whole client area. The user can
 * drag the window by pressing on the calculator, and the arrow keys nudge it. It closes when the
 * calculator raises its close click or when Escape is pressed. MouseDown stores the cursor's
 * offset from the form's top-left corner in _Start, and MouseMove keeps that offset while the left
 * button is held. KeyPreview is set, so the form sees key presses before the calculator does.
 */
using Softgroup.NetCalculator;
using System;
using System.Windows.Forms;

namespace AccountingUi.Setting.ApllicationSettings;

public class FRMCalc : FormCustom.Cache.CacheBaseForm
{
    /// <summary>
    /// Holds the cursor's offset inside the form at press time. For example, with Left 100 and the
    /// cursor at X 130 the offset is 30, so moving the cursor to X 200 puts Left at 170.
    /// </summary>
    private System.Drawing.Point _Start;

    private System.ComponentModel.Container components;

    private NetCalculator netCalculator2;

    public FRMCalc(string contextGuid) : base(contextGuid)
    {
        InitializeComponent();
    }

    public void netCalculator2_CloseClick()
    {
        try
        {
            // Cancel lets a caller using ShowDialog treat the calculator's own close button as a
            // cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void netCalculator2_MouseDown(object sender, MouseEventArgs e)
    {
        try
        {
            _Start = new System.Drawing.Point(MousePosition.X - Left, MousePosition.Y - Top);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void netCalculator2_MouseMove(object sender, MouseEventArgs e)
    {
        try
        {
            // Moves without the left button only hover, so the form stays where it is.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            Left = MousePosition.X - _Start.X;
            Top = MousePosition.Y - _Start.Y;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void FRMCalc_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Each arrow press moves the form by 10 pixels.
                Top -= 10;
            }
            else if (e.KeyCode == Keys.Down)
            {
                Top += 10;
            }
            else if (e.KeyCode == Keys.Left)
            {
                Left -= 10;
            }
            else if (e.KeyCode == Keys.Right)
            {
                Left += 10;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            components?.Dispose();
        }
        finally
        {
            // Base disposal sits in finally, so it still runs if disposing components throws.
            base.Dispose(disposing);
        }
    }

    private void InitializeComponent()
    {
        this.netCalculator2 = new Softgroup.NetCalculator.NetCalculator();
        this.netCalculator2.CloseClick += new Softgroup.NetCalculator.NetCalculator.CloseClickEventHandler(this.netCalculator2_CloseClick);
        this.netCalculator2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.netCalculator2_MouseDown);
        this.netCalculator2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.netCalculator2_MouseMove);
        this.SuspendLayout();
        // 
        // netCalculator2
        // 
        this.netCalculator2.BackColor = System.Drawing.SystemColors.ActiveCaption;
        this.netCalculator2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.netCalculator2.ButtonsBackColor = System.Drawing.SystemColors.GradientActiveCaption;
        this.netCalculator2.CancelsForeColor = System.Drawing.Color.Gainsboro;
        this.netCalculator2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.netCalculator2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.netCalculator2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
        this.netCalculator2.Location = new System.Drawing.Point(0, 0);
        this.netCalculator2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
        this.netCalculator2.Name = "netCalculator2";
        this.netCalculator2.OperatorsForeColor = System.Drawing.Color.GhostWhite;
        this.netCalculator2.ResultBackColor = System.Drawing.SystemColors.InactiveCaptionText;
        this.netCalculator2.ResultForeColor = System.Drawing.SystemColors.InactiveCaption;
        this.netCalculator2.Size = new System.Drawing.Size(351, 335);
        this.netCalculator2.TabIndex = 16;
        // 
        // FRMCalc
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(351, 335);
        this.Controls.Add(this.netCalculator2);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.KeyPreview = true;
        this.Name = "FRMCalc";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "ماشین حساب";
        this.ResumeLayout(false);

    }
}
