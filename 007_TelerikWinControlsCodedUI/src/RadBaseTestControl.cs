using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Base of the search wrappers for the Rad controls: a Windows Forms test control searched for inside the
    /// control it is given.
    /// </summary>
    public class RadBaseTestControl : WinControl
    {
        public RadBaseTestControl(UITestControl c)
            : base(c)
        {
        }

        /// <summary>A wrapper located by the control type it searches for.</summary>
        protected RadBaseTestControl(UITestControl c, string controlType)
            : base(c)
        {
            this.SearchProperties.Add(UITestControl.PropertyNames.ControlType, controlType);
        }
    }
}
