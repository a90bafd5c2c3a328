using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a command bar: it is located by the ToolBar control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadCommandBarTestControl : RadBaseTestControl
    {
        public RadCommandBarTestControl(UITestControl c)
            : base(c, ControlType.ToolBar.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
