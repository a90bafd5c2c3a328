/*
 * Pairs a named Windows Forms UserControl with a display order and a visibility flag; the
 * constructor sets all four values and every property stays writable afterward.
 */
using System;
using System.Windows.Forms;

namespace TimeAttendanceDAL.Dal.User
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class OrderUser
    {
        public string UCName { get; set; } = "";
        public UserControl UC { get; set; } = null;
        public OrderUser(string pUcName, UserControl pUc, short pOrder, bool pVisible)
        {
            UCName = pUcName;
            UC = pUc;
            Order = pOrder;
            Visible = pVisible;
        }

        public short Order { get; set; }
        public bool Visible { get; set; }
    }
}
