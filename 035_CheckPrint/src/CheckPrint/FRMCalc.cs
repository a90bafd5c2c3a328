/*
 * Borderless calculator window that the user moves by dragging the calculator control or with the
 * arrow keys, and that closes on Escape or on the control's close button. MouseDown stores the
 * cursor's offset from the form's top-left corner in _Start. MouseMove, while the left button is
 * held, places the form so that this offset is kept. Keys reach FRMCalc_KeyDown because KeyPreview
 * is on and Calc attaches the handler.
 */
using Microsoft.VisualBasic.CompilerServices;
using Serilog;
using Softgroup.NetCalculator;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System;

namespace CheckPrint;
[DesignerGenerated()]
public partial class FRMCalc : FormCustom.Cache.CacheBaseForm
{
    private Point _Start;


    public FRMCalc(string contextGuid) : base(contextGuid)
    {
        // This call is required by the Windows Form Designer.
        InitializeComponent();
    }

    // Form overrides dispose to clean up the component list.
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Example: with the cursor at (500,300) and the form at (400,250), (100,50) is stored. Moving
    /// the cursor to (600,320) then puts the form at (500,270).
    /// </summary>
    public void netCalculator2_MouseDown(object sender, MouseEventArgs e)
    {
        // Mouse Down Event
        _Start = Control.MousePosition - (Size)new Point(base.Left, base.Top);
    }

    public void netCalculator2_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            // Mouse Move Event
            Left = Control.MousePosition.X - _Start.X;
            Top = Control.MousePosition.Y - _Start.Y;
        }
    }

    public void FRMCalc_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Escape:
                {
                    Close();
                    break;
                }

            case Keys.Up:
                {
                    // Each arrow key press shifts the form by 10 pixels.
                    Top -= 10;
                    break;
                }

            case Keys.Down:
                {
                    Top += 10;
                    break;
                }

            case Keys.Left:
                {
                    Left -= 10;
                    break;
                }

            case Keys.Right:
                {
                    Left += 10;
                    break;
                }
        }

    }


    public void netCalculator2_CloseClick()
    {
        // Closing this way reports Cancel as the dialog result.
        this.DialogResult = DialogResult.Cancel;
        Close();
    }
}
