/*
 * A collapsible header panel. A click on the picture box flips Expand, swaps the icon, resizes the
 * control and raises the matching event. Title passes straight through to the inner group box. The
 * host must set ExpandeHeight beforehand, because expanding copies it into Height.
 */
using System;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Report.UC.NewUserControls;

public partial class UcFilterPanelNew : UserControl
{
    public event Action OnExpandEvent;
    public event Action OnCollapseEvent;
    public string Title
    {
        get
        {
            return this.ucGroupBox1.Title;
        }
        set
        {
            this.ucGroupBox1.Title = value;
        }
    }
    public bool Expand { get; set; }

    public int ExpandeHeight { get; set; }
    public UcFilterPanelNew()
    {
        this.InitializeComponent();
    }



    private void pictureBox1_Click(object sender, EventArgs e)
    {
        try
        {
            this.Expand = !this.Expand;
            if (this.Expand)
            {
                this.pictureBox1.Image = Properties.Resources.Expandd;
                this.Height = this.ExpandeHeight;
                this.OnExpandEvent?.Invoke();
            }
            else
            {
                this.pictureBox1.Image = Properties.Resources.Collaps;
                // Collapsing always uses a fixed 42 pixels. This still shows the 37-pixel-high
                // picture box, and UcKolNew uses the same figure for its own height.
                this.Height = 42;
                this.OnCollapseEvent?.Invoke();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

}
