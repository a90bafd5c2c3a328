using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a check box: it is located by the CheckBox control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadCheckBoxTestControl : RadBaseTestControl
    {
        public RadCheckBoxTestControl(UITestControl c)
            : base(c, ControlType.CheckBox.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
