/*
 * Turns a click on either the inner product button or the control's own surface into a custom
 * click event carrying the context id, product Guid, unit price and name. Errors are logged with
 * Serilog instead of propagating.
 */
using AccountingUi.Sell_.Classes;
using PacketParser.Entities.Interfaces;
using System;

namespace AccountingUi.Sell_.UC
{
    public partial class UCButton : System.Windows.Forms.UserControl, IHasContext
    {
        public UCButton()
        {
            InitializeComponent();
        }

        private void BtnProduct_Click(object sender, EventArgs e)
        {
            try
            {
                // Properties are read at click time, so values set any time before the click are
                // sent.
                ClickEventArgs args = new ClickEventArgs(this.ContextGuid);
                args.PrdGuid = this.Guid;
                args.UnitPrice = this.UnitPrice;
                args.PrdName = this.PRDName;

                OnClick(args);
            }
            catch (Exception ex)
            {
                // Exceptions thrown by click subscribers also land here, since they run inside
                // this try.
                Serilog.Log.Error(ex, "");
            }
        }

        public string ContextGuid { get; set; }

        private void UCButton_Click(object sender, EventArgs e)
        {
            try
            {
                ClickEventArgs args = new ClickEventArgs(this.ContextGuid);
                args.PrdGuid = this.Guid;
                args.UnitPrice = this.UnitPrice;
                args.PrdName = this.PRDName;

                OnClick(args);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public delegate void ClickEventHandler(object sender, ClickEventArgs e);
        /// <summary>
        /// This is separate from the inherited Click event, and only this event carries the product
        /// data.
        /// </summary>
        public event ClickEventHandler click;

        protected virtual void OnClick(ClickEventArgs e)
        {
            // With no subscribers, nothing happens.
            click?.Invoke(this, e);
        }
    }
}
