using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for the editor a grid's cell opens: it is located by the Edit control type;
    /// it is not registered with the property provider; its Text is the edit box's.
    /// </summary>
    public class RadGridEditTextBoxTestControl : RadBaseTestControl
    {
        public RadGridEditTextBoxTestControl(UITestControl c)
            : base(c, ControlType.Edit.Name)
        {
        }

        public abstract class PropertyNames : WinEdit.PropertyNames
        {
        }
    }
}
