// Stand-in for the Coded UI framework's recorded actions (Microsoft.VisualStudio.TestTools.UITest.Common): the
// host hands a recorded action to a property provider, which asks which property replays it.
namespace Microsoft.VisualStudio.TestTools.UITest.Common
{
    /// <summary>One action the host recorded on a control.</summary>
    public class UITestAction
    {
    }

    /// <summary>A recorded action that set a control's value.</summary>
    public class SetValueAction : UITestAction
    {
    }
}
