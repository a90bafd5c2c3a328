/*
 * EventArgs subclass carrying one settable Cancel flag, false by default.
 */
using System;
using System.Windows.Forms;
using static System.Windows.Forms.TabControl;

namespace AccountingUi.SiteManagement
{
    public class EnterKeyEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
