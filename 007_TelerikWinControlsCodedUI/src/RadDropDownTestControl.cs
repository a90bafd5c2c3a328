using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a drop-down list: it is located by the ComboBox control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadDropDownTestControl : RadBaseTestControl
    {
        public RadDropDownTestControl(UITestControl c)
            : base(c, ControlType.ComboBox.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
