using System;
using System.Windows.Forms;

namespace ScaleUi_CSharp.Forms
{
    public partial class FRMProgress : Form
    {
        /// <summary>
        /// Total step count; the bar shows each level as a percentage of it.
        /// </summary>
        private int _Total;

        public FRMProgress(int Total)
        {
            InitializeComponent();
            _Total = Total;
        }

        public FRMProgress(int Total, string Message)
        {
            InitializeComponent();
            _Total = Total;
            Label2.Text = Message;
        }

        public int Level
        {
            set
            {
                try
                {
                    // Integer percentage, e.g. level 3 of 12 gives 25, capped at the bar's maximum.
                    // A zero total or a negative value throws, and the empty catch ignores it.
                    ProgressBar1.Value = Math.Min(ProgressBar1.Maximum, 100 * value / _Total);
                    // Closes only once the level is above the total, e.g. total 10 closes at level
                    // 11.
                    if (value - 1 >= _Total)
                    {
                        Close();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Any key closes the dialog, because KeyPreview sends key presses to the form first.
        /// </summary>
        private void FRMProgress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Close();
        }
    }
}
