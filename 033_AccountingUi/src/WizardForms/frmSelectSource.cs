/*
 * Shows a borderless modal chooser where clicking a product's label or picture stores the matching
 * ENSource in Source and closes the form with DialogResult.OK. Pressing Escape asks for
 * confirmation and closes with DialogResult.Cancel instead. Each clickable label turns red on
 * hover and back to black when the pointer leaves.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.WizardForms;

public partial class frmSelectSource : Form
{
    /// <summary>
    /// Only a click handler assigns this, so after a Cancel it still holds its initial value;
    /// callers should read it only when the dialog returned OK.
    /// </summary>
    public ENSource Source { get; set; }

    private void SetSource(ENSource source)
    {
        try
        {
            // Stored before closing so the value is already set when the caller's ShowDialog
            // returns.
            Source = source;
            // Setting the result before Close lets a ShowDialog caller tell a real choice from an
            // Escape cancel.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }
    public frmSelectSource() => InitializeComponent();

    private void lblAccounting_MouseEnter(object sender, EventArgs e)
    {
        lblAccounting.ForeColor = System.Drawing.Color.Red;
    }

    private void lblAccounting_MouseLeave(object sender, EventArgs e)
    {
        lblAccounting.ForeColor = System.Drawing.Color.Black;
    }

    private void lblBaje_MouseEnter(object sender, EventArgs e)
    {
        lblBaje.ForeColor = System.Drawing.Color.Red;
    }

    private void lblBaje_MouseLeave(object sender, EventArgs e)
    {
        lblBaje.ForeColor = System.Drawing.Color.Black;
    }

    private void lblAccounting_Click(object sender, EventArgs e)
    {
        SetSource(ENSource.Accounting);
    }

    private void picAccounting_Click(object sender, EventArgs e)
    {
        SetSource(ENSource.Accounting);
    }

    private void picBaje_Click(object sender, EventArgs e)
    {
        SetSource(ENSource.Baje);
    }

    private void lblBaje_Click(object sender, EventArgs e)
    {
        SetSource(ENSource.Baje);
    }

    private void frmSelectSource_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Every key other than Escape is ignored here.
            if (e.KeyCode != Keys.Escape) return;
            // Answering No returns early, leaving the form open and its result unchanged.
            if (MessageBox.Show(this, "آیا مایلید از برنامه خارج شوید؟", "پیغام سیستم", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) != DialogResult.Yes) return;
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void lblHotel_MouseEnter(object sender, EventArgs e)
    {
        lblHotel.ForeColor = System.Drawing.Color.Red;

    }

    private void lblHotel_MouseLeave(object sender, EventArgs e)
    {
        lblHotel.ForeColor = System.Drawing.Color.Black;

    }

    private void lblHotel_Click(object sender, EventArgs e)
    {
        // The hotel picture is wired to this same handler, so both select Hotel.
        SetSource(ENSource.Hotel);

    }
}
