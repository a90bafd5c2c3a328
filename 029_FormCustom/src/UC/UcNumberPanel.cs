/*
 * Keypad user control that turns clicks on its keys into asynchronous events. Digit and zero-group
 * keys raise OnButtonClick with a text, the step keys raise OnIncrease or OnDecrease with 1 or
 * 0.1, and the erase key raises OnClear. PanelType switches between the zero-group keys and the
 * 0.1 step keys. Each key is a label filling a rounded panel, and InitializeComponent wires each
 * label's Click to one handler below.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace FormCustom.UC
{
    public partial class UcNumberPanel : UserControl
    {
        /// <summary>
        /// Holds Norm by default, but the keys are only shown or hidden when the setter runs, so
        /// every key stays visible until PanelType is assigned.
        /// </summary>
        private NumberPanelType _type;
        public NumberPanelType PanelType
        {
            get { return _type; }
            set
            {
                _type = value;
                // Norm hides the 00, 000 and 000.000 keys and shows the ±0.1 keys; any other value
                // does the reverse. Each label's panel is toggled with it so its rounded frame is
                // hidden as well.
                if (_type == NumberPanelType.Norm)
                {
                    lblTowZero.Visible = lblThreeZero.Visible = lblSixZero.Visible = false;
                    pnlHeader.Visible = panelEx1.Visible = panelEx2.Visible = false;
                    lblPlus1P.Visible = lblMinus1P.Visible = true;
                    panelEx15.Visible = panelEx14.Visible = true;
                }
                else
                {
                    lblTowZero.Visible = lblThreeZero.Visible = lblSixZero.Visible = true;
                    pnlHeader.Visible = panelEx1.Visible = panelEx2.Visible = true;
                    lblPlus1P.Visible = lblMinus1P.Visible = false;
                    panelEx15.Visible = panelEx14.Visible = false;
                }
            }
        }
        public UcNumberPanel()
        {
            InitializeComponent();
        }

        #region Event
        /// <summary>
        /// Handlers return a Task, but the click methods never await it, so a click returns without
        /// waiting for the handler to finish.
        /// </summary>
        public event Func<string, EventArgs, System.Threading.Tasks.Task> OnButtonClick;
        public event Func<object, EventArgs, System.Threading.Tasks.Task> OnClear;
        public event Func<double, EventArgs, System.Threading.Tasks.Task> OnIncrease;
        public event Func<double, EventArgs, System.Threading.Tasks.Task> OnDecrease;
        private void btnBackSpace_Click(object sender, EventArgs e)
        {
            // Passes the clicked label as the first argument, not a value.
            OnClear?.Invoke(sender, e);
        }
        private void btnMinus1P_Click(object sender, EventArgs e)
        {
            // The first argument is the step size, so the 0.1 and 1 keys share each event.
            OnDecrease?.Invoke(0.1, e);
        }
        private void btnPlus1P_Click(object sender, EventArgs e)
        {
            OnIncrease?.Invoke(0.1, e);
        }
        private void btnMinus1_Click(object sender, EventArgs e)
        {
            OnDecrease?.Invoke(1, e);
        }
        private void btnPlus1_Click(object sender, EventArgs e)
        {
            OnIncrease?.Invoke(1, e);
        }
        private void btn9_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("9", e);
        }
        private void btn8_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("8", e);
        }
        private void btn7_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("7", e);
        }
        private void btn6_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("6", e);
        }
        private void btn5_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("5", e);
        }
        private void btn4_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("4", e);
        }
        private void btn3_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("3", e);
        }
        private void btn2_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("2", e);
        }
        private void btn1_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("1", e);
        }
        private void btnDecimalPoint_Click(object sender, EventArgs e)
        {
            // Sends "/" although the label shows ".", so subscribers get "/" for this key.
            OnButtonClick?.Invoke("/", e);
        }
        private void btn0_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("0", e);
        }
        private void btnTowZero_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("00", e);
        }
        private void btnThreeZero_Click(object sender, EventArgs e)
        {
            OnButtonClick?.Invoke("000", e);
        }
        private void btnSixZero_Click(object sender, EventArgs e)
        {
            // Sends six zeros without the dot that the label "000.000" shows.
            OnButtonClick?.Invoke("000000", e);
        }
        #endregion
    }
    /// <summary>
    /// Norm is 0 and so the default value of the field.
    /// </summary>
    public enum NumberPanelType : short
    {
        Norm,
        Segment
    }

}
