using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using Telerik.WinControls.CodedUI;

namespace TelerikWinControlsCodedUI.Tests
{
    /// <summary>The host's part: it loads the package and hands the extension the elements and controls it found.</summary>
    internal static class Host
    {
        internal static T Service<T>(RadControlsExtensionPackage package) where T : class
        {
            return (T)package.GetService(typeof(T));
        }

        internal static UITechnologyElement MsaaElement(string controlType, string name, string description = null)
        {
            var properties = new Dictionary<string, object> { { "ControlType", controlType }, { "Name", name } };
            if (description != null)
                properties.Add("AccessibleDescription", description);
            return new UITechnologyElement("MSAA", properties);
        }

        /// <summary>A control of the technology at an MSAA element of the control type, named "grid".</summary>
        internal static UITestControl Control(string technologyName, string controlType)
        {
            return new UITestControl
            {
                TechnologyName = technologyName,
                ControlType = ControlType.GetControlType(controlType),
                TechnologyElement = MsaaElement(controlType, "grid")
            };
        }
    }
}
