using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a command bar's item: it is located by the Diagram control type
    /// (the name the property provider registers it under);
    /// no caller names a property of its own.
    /// </summary>
    public class RadCommandBarItemTestControl : RadBaseTestControl
    {
        public RadCommandBarItemTestControl(UITestControl c)
            : base(c, "Diagram")
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
