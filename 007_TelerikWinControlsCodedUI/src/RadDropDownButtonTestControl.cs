using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a drop-down button: it is located by the DropDownButton control type
    /// (the name the property provider registers it under);
    /// no caller names a property of its own.
    /// </summary>
    public class RadDropDownButtonTestControl : RadBaseTestControl
    {
        public RadDropDownButtonTestControl(UITestControl c)
            : base(c, "DropDownButton")
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
