using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// The action filter the extension package hands the host. No caller asks more of it than that it is there: it
    /// holds no rule of its own.
    /// </summary>
    public class RadControlsActionFilter : UITestActionFilter
    {
    }
}
