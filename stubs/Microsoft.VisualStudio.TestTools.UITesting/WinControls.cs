// Stand-in for the Coded UI framework's Windows Forms controls (Microsoft.VisualStudio.TestTools.UITesting.
// WinControls): the base of the extension's test controls and the property names they take over.
namespace Microsoft.VisualStudio.TestTools.UITesting.WinControls
{
    public class WinControl : UITestControl
    {
        public WinControl(UITestControl searchLimitContainer)
            : base(searchLimitContainer)
        {
        }

        public new abstract class PropertyNames : UITestControl.PropertyNames
        {
        }
    }

    public class WinEdit : WinControl
    {
        public WinEdit(UITestControl searchLimitContainer)
            : base(searchLimitContainer)
        {
        }

        public new abstract class PropertyNames : WinControl.PropertyNames
        {
            public static readonly string Text = "Text";
        }
    }
}
