/*
 * Pairs a named user control with a display order and a visibility flag.
 */
using System.Windows.Forms;

namespace AccountingUi.Report
{
    public class UCOrder
    {
        public string UCName { get; set; } = "";

        public UCOrder(string UCName, object UC, short Order, bool Visible)
        {

            this.UCName = UCName;
            // This explicit cast throws InvalidCastException when UC is not a UserControl.
            this.UC = (System.Windows.Forms.UserControl)UC;
            this.Order = Order;
            this.Visible = Visible;
            // The control's own Visible is synced only here, so setting the Visible property later
            // leaves the control unchanged.
            this.UC.Visible = Visible;
        }

        public System.Windows.Forms.UserControl UC { get; set; }

        public short Order { get; set; }

        public bool Visible { get; set; }
    }
}
